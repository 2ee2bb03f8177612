// Stand-in for the mod loader's generated hook events (On.*), for the game methods that the plug-in
// hooks. A handler added to an event wraps the game method of that name: the newest handler runs
// outermost, each orig calls the next, and the last one calls the method's own body.
using System;
using System.Collections.Generic;

namespace On
{
    /// <summary>
    /// Handlers run only when a stub method passes its body through here, unlike the mod loader's
    /// generated hooks, which patch the game method itself so that any call to it runs them.
    /// </summary>
    internal static class HookChain
    {
        /// <summary>
        /// Wraps the body in each handler of the event, oldest first, so the newest ends outermost.
        /// </summary>
        internal static TOrig Wrap<THook, TOrig>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> bind) where THook : Delegate
        {
            if (hooks != null)
            {
                foreach (THook hook in hooks.GetInvocationList())
                    body = bind(hook, body);
            }
            return body;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;

        internal static void RunOnModsInit(orig_OnModsInit body, global::RainWorld self)
        {
            HookChain.Wrap(OnModsInit, body, (hook, next) => s => hook(next, s))(self);
        }
    }

    public static class ArenaGameSession
    {
        public delegate void orig_Initiate(global::ArenaGameSession self);
        public delegate void hook_Initiate(orig_Initiate orig, global::ArenaGameSession self);
        public static event hook_Initiate Initiate;

        public delegate void orig_Update(global::ArenaGameSession self);
        public delegate void hook_Update(orig_Update orig, global::ArenaGameSession self);
        public static event hook_Update Update;

        public delegate void orig_SpawnPlayers(global::ArenaGameSession self, global::Room room, List<int> suggestedDens);
        public delegate void hook_SpawnPlayers(orig_SpawnPlayers orig, global::ArenaGameSession self, global::Room room, List<int> suggestedDens);
        public static event hook_SpawnPlayers SpawnPlayers;

        internal static void RunInitiate(orig_Initiate body, global::ArenaGameSession self)
        {
            HookChain.Wrap(Initiate, body, (hook, next) => s => hook(next, s))(self);
        }

        internal static void RunUpdate(orig_Update body, global::ArenaGameSession self)
        {
            HookChain.Wrap(Update, body, (hook, next) => s => hook(next, s))(self);
        }

        internal static void RunSpawnPlayers(orig_SpawnPlayers body, global::ArenaGameSession self, global::Room room, List<int> suggestedDens)
        {
            HookChain.Wrap(SpawnPlayers, body, (hook, next) => (s, r, d) => hook(next, s, r, d))(self, room, suggestedDens);
        }
    }
}

namespace On.ArenaBehaviors
{
    public static class ExitManager
    {
        public delegate bool orig_PlayerTryingToEnterDen(global::ArenaBehaviors.ExitManager self, global::ShortcutHandler.ShortCutVessel shortcutVessel);
        public delegate bool hook_PlayerTryingToEnterDen(orig_PlayerTryingToEnterDen orig, global::ArenaBehaviors.ExitManager self, global::ShortcutHandler.ShortCutVessel shortcutVessel);
        public static event hook_PlayerTryingToEnterDen PlayerTryingToEnterDen;

        public delegate bool orig_ExitOccupied(global::ArenaBehaviors.ExitManager self, int exit);
        public delegate bool hook_ExitOccupied(orig_ExitOccupied orig, global::ArenaBehaviors.ExitManager self, int exit);
        public static event hook_ExitOccupied ExitOccupied;

        internal static bool RunPlayerTryingToEnterDen(orig_PlayerTryingToEnterDen body, global::ArenaBehaviors.ExitManager self, global::ShortcutHandler.ShortCutVessel shortcutVessel)
        {
            return HookChain.Wrap(PlayerTryingToEnterDen, body, (hook, next) => (s, v) => hook(next, s, v))(self, shortcutVessel);
        }

        internal static bool RunExitOccupied(orig_ExitOccupied body, global::ArenaBehaviors.ExitManager self, int exit)
        {
            return HookChain.Wrap(ExitOccupied, body, (hook, next) => (s, e) => hook(next, s, e))(self, exit);
        }
    }
}

namespace On.HUD
{
    public static class TextPrompt
    {
        public delegate void orig_Update(global::HUD.TextPrompt self);
        public delegate void hook_Update(orig_Update orig, global::HUD.TextPrompt self);
        public static event hook_Update Update;

        internal static void RunUpdate(orig_Update body, global::HUD.TextPrompt self)
        {
            HookChain.Wrap(Update, body, (hook, next) => s => hook(next, s))(self);
        }
    }
}
