/*
 * Builds a Remix options menu for arena tweaks: the static constructor creates one shared instance
 * and binds each setting to its config with a key, a default value and a ConfigurableInfo. That
 * info's description becomes hover text and its first tag becomes the on-screen label. Initialize
 * gives the menu one tab and stacks each control at x 30, stepping y down by 40 from 500 to 100.
 * It places them through two helpers that pair a control with a label. The helpers write into
 * Tabs[0], so the tab must exist before they run.
 */
using UnityEngine;
using Menu.Remix.MixedUI;
using BepInEx;

namespace RenneVan
{
    public class ModOptions : OptionInterface
    {
        public static readonly Configurable<bool> endsessiononinput;
        public static readonly Configurable<bool> endsessiononinputnopause;
        public static readonly Configurable<bool> entersameshortcuts;
        public static readonly Configurable<bool> disablegameoversound;
        public static readonly Configurable<bool> pupscangotoshortcuts;
        public static readonly Configurable<bool> keepreputation;
        public static readonly Configurable<bool> disablegameovertext;
        public static readonly Configurable<bool> endsessiononinputnojump;
        public static readonly Configurable<float> gameoverdelay;

        /// <summary>
        /// Every static Configurable is bound to this object's config, and Initialize and both
        /// helpers act on it rather than on the instance the method is called on.
        /// </summary>
        public static ModOptions instance;

        public static readonly Configurable<bool> defaultreputation;

        public static readonly Configurable<bool> endsessiononinputallowcancel;

        public ModOptions()
        {
        }

        /// <summary>
        /// A static constructor runs before any static member is first used, so the fields are
        /// bound as soon as instance is read. The instance must be assigned first because each Bind
        /// call reads instance.config.
        /// </summary>
        static ModOptions()
        {
            instance = new ModOptions();
            // The fourth ConfigurableInfo argument is read back as Tags[0] by the helpers and
            // becomes the visible label, while the first argument is the hover description.
            endsessiononinput = instance.config.Bind("endsessiononinput", true, new ConfigurableInfo("Arena session won't end until player will press either map, jump or pause button", null, "", "Enable arena visibility after arena round is over"));
            endsessiononinputallowcancel = instance.config.Bind("endsessiononinputallowcancel", true, new ConfigurableInfo("Arena game over countdown will be reset after game over button is pressed again", null, "", "Allow cancelling game over countdown on input"));
            // A float rather than a bool, so it gets a text box instead of a checkbox, with 1.5 as
            // its default.
            gameoverdelay = instance.config.Bind("gameoverdelay", 1.5f, new ConfigurableInfo("Amount of (approximate) seconds before round will end on input ( if you don't want to cancel game over countdown, set it to 0 ) \nDefault: 1.5 seconds", null, "", "Amount of seconds before round will end after input"));
            endsessiononinputnopause = instance.config.Bind("endsessiononinputnopause", true, new ConfigurableInfo("Pausing won't activate arena game over", null, "", "Disable pause input for arena game over"));
            endsessiononinputnojump = instance.config.Bind("endsessiononinputnojump", false, new ConfigurableInfo("Pressing jump button won't activate arena game over", null, "", "Disable jump input for arena game over"));
            disablegameoversound = instance.config.Bind("disablegameoversound", true, new ConfigurableInfo("Disables arena game over sound \n( Recommended )", null, "", "Disable arena game over sound"));
            disablegameovertext = instance.config.Bind("disablegameovertext", false, new ConfigurableInfo("Disables arena game over screen text \n( Also disables game over sound, due to HUD shenanigans )", null, "", "Disable arena game over screen text"));
            // The config key differs from the field name, and the stored value is tied to the key
            // given to Bind, not to the C# field.
            keepreputation = instance.config.Bind("saverepforspecificslugcats", true, new ConfigurableInfo("Hunter, Monk, and Artificer will keep their creature reputation, instead of it resetting every round \nOnly needed if you have Downpour enabled \n( Might conflict with mods that modify arena mode player spawning )", null, "", "Keep arena creature reputation for Hunter, Monk, and Artificer"));
            defaultreputation = instance.config.Bind("defaultreputation", false, new ConfigurableInfo("All slugcats will have default (0) reputation with creatures in arena \n( Might conflict with mods that modify arena mode player spawning )", null, "", "Arena mode default reputation for everyone"));
            entersameshortcuts = instance.config.Bind("entersameshortcuts", true, new ConfigurableInfo("Players can exit through same exits, even if other players already exited through them", null, "", "Allow exiting through same arena exits"));
            pupscangotoshortcuts = instance.config.Bind("pupscangotoshortcuts", true, new ConfigurableInfo("Slugpups can exit through arena exits, so they won't get left behind to drown under rain \n( Throw them into exits or drag them in, since they most likely won't go by themselves )", null, "", "Allow slugpups to exit through arena exits"));
        }

        public override void Initialize()
        {
            base.Initialize();
            // Each call replaces the tab array with a single tab, so controls from an earlier call
            // are not carried over.
            instance.Tabs = new OpTab[]
            {
                new OpTab(instance, "Options")
            };

            // Session Shenanigans
            instance.AddCheckbox(endsessiononinput, 30, 500);
            instance.AddCheckbox(endsessiononinputallowcancel, 30, 460);
            // The box is 85 wide (size.x), and passing 85 as sizeX puts its label at 85 + 45 =
            // 130, clear of the box's right edge at 30 + 85 = 115.
            instance.AddTextbox(gameoverdelay, 30, 420, new Vector2(85,20), 85);
            instance.AddCheckbox(endsessiononinputnopause, 30, 380);
            instance.AddCheckbox(endsessiononinputnojump, 30, 340);
            instance.AddCheckbox(disablegameoversound, 30, 300);
            instance.AddCheckbox(disablegameovertext, 30, 260);

            // Shortcuts 
            instance.AddCheckbox(keepreputation, 30, 220);
            instance.AddCheckbox(defaultreputation, 30, 180);
            instance.AddCheckbox(entersameshortcuts, 30, 140);
            instance.AddCheckbox(pupscangotoshortcuts, 30, 100);
        }

        private void AddCheckbox(Configurable<bool> option, float x, float y)
        {
            // The label sits at a fixed x of 70 regardless of x, just right of a checkbox placed
            // at 30. It is raised by 2 to line up with the box.
            instance.Tabs[0].AddItems(new UIelement[]
            {
            new OpCheckBox(option, new Vector2(x, y))
            {
                // The same description goes on both the control and its label, so hovering over
                // either shows the same hint.
                description = option.info.description
            },
            new OpLabel(70f, y+2, option.info.Tags[0] as string)
            {
                description = option.info.description
            }
            });
        }

        private void AddTextbox(Configurable<float> option, float x, float y, Vector2 size, float sizeX)
        {
            // Unlike AddCheckbox, the label's x comes from sizeX, so a wider text box can push its
            // label further right.
            instance.Tabs[0].AddItems(new UIelement[]
            {
            new OpTextBox(option, new Vector2(x, y), size.x)
            {
                description = option.info.description
            },
            new OpLabel(sizeX + 45f, y + 2, option.info.Tags[0] as string)
            {
                description = option.info.description
            }
            });
        }
    }
}
