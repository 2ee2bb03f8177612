// Stand-in for the game's mod menu (Remix): option pages, their bound settings, tabs and the items on
// them, and the registry of pages by mod id. It is not the menu: nothing is drawn or saved, items
// only keep what they were made with.
using System.Collections.Generic;
using Menu.Remix.MixedUI;
using UnityEngine;

/// <summary>
/// A mod's page in the mod menu.
/// </summary>
public class OptionInterface
{
    public OptionConfig config;
    public OpTab[] Tabs;

    public OptionInterface()
    {
        config = new OptionConfig();
    }

    public virtual void Initialize()
    {
    }
}

public class OptionConfig
{
    public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info)
    {
        return new Configurable<T>(key, defaultValue, info);
    }
}

public class ConfigurableInfo
{
    public string description;
    public object[] Tags;

    public ConfigurableInfo(string description, object acceptable, string autoTab, params object[] tags)
    {
        this.description = description;
        Tags = tags;
    }
}

public abstract class ConfigurableBase
{
    public string key;
    public ConfigurableInfo info;
}

/// <summary>
/// A setting bound under a key; its value starts at the default.
/// </summary>
public class Configurable<T> : ConfigurableBase
{
    public T Value;

    public Configurable(string key, T defaultValue, ConfigurableInfo info)
    {
        this.key = key;
        Value = defaultValue;
        this.info = info;
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}

namespace Menu.Remix
{
    public static class MachineConnector
    {
        private static readonly Dictionary<string, OptionInterface> registeredOIs = new Dictionary<string, OptionInterface>();

        public static void SetRegisteredOI(string modID, OptionInterface oi)
        {
            registeredOIs[modID] = oi;
        }

        public static OptionInterface GetRegisteredOI(string modID)
        {
            OptionInterface oi;
            return registeredOIs.TryGetValue(modID, out oi) ? oi : null;
        }
    }
}

namespace Menu.Remix.MixedUI
{
    public class OpTab
    {
        public string name;
        public List<UIelement> items = new List<UIelement>();

        public OpTab(OptionInterface owner, string name)
        {
            this.name = name;
        }

        public void AddItems(params UIelement[] elements)
        {
            items.AddRange(elements);
        }
    }

    public class UIelement
    {
        public string description;
    }

    /// <summary>
    /// An item that shows and edits a setting.
    /// </summary>
    public class UIconfig : UIelement
    {
        public ConfigurableBase cfgEntry;

        public UIconfig(ConfigurableBase cfgEntry, Vector2 pos)
        {
            this.cfgEntry = cfgEntry;
        }

        public string value => cfgEntry.ToString();
    }

    public class OpCheckBox : UIconfig
    {
        public OpCheckBox(Configurable<bool> config, Vector2 pos) : base(config, pos)
        {
        }
    }

    public class OpTextBox : UIconfig
    {
        public OpTextBox(Configurable<float> config, Vector2 pos, float sizeX) : base(config, pos)
        {
        }
    }

    public class OpLabel : UIelement
    {
        public string text;

        public OpLabel(float posX, float posY, string text)
        {
            this.text = text;
        }
    }
}
