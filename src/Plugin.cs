/*
 * Changes how Rain World arena rounds end and how NPC companion slugcats behave at exit dens,
 * running as a BepInEx plugin. Once the game's mods have initialized, it registers the options
 * interface and hooks arena session start and update, player spawning, den entry, exit occupancy
 * and the HUD text prompt. With the end-on-input option on, the session update holds the end
 * counter at -1 while a round should end, and the text prompt shows game over and waits for a
 * confirm press. That press sets a shared flag, which the next session update turns into a delayed
 * end counter. Three instance flags carry this state between the session hook and the HUD hook,
 * and they are reset when a session starts or when the round stops qualifying for an end.
 */
using System;
using System.Security.Permissions;
using System.Security;
using BepInEx;
using UnityEngine;
using RWCustom;
using HUD;
using Menu;
using Menu.Remix;
using Menu.Remix.MixedUI;
using BepInEx.Logging;
using MoreSlugcats;
using System.Runtime.CompilerServices;
using DevInterface;

#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable CS0067 // Event is never used
#pragma warning disable CS0169 // Field is never used

namespace RenneVan
{
    [BepInPlugin("velrario.visiblearenatweaks", "Visible Arena", "1.0.0")]
    public partial class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Set during init to the same ID string given in the BepInPlugin attribute.
        /// </summary>
        public string GUID;
        /// <summary>
        /// Guards the init hook so the registration below runs once even if OnModsInit is called
        /// again; it stays false if an exception is thrown before the end of the try block.
        /// </summary>
        private bool IsInit;

        public ModOptions options;

        /// <summary>
        /// Set by VATHud on a confirm press, or by VATUpdate when the session has no player list.
        /// VATUpdate reads it to choose between holding the end counter at -1 and starting the
        /// delay. A second press clears it if cancelling is allowed.
        /// </summary>
        public bool arenaRoundOver;
        /// <summary>
        /// True once VATGameOver has switched the HUD text prompt into game-over mode for this
        /// round, so that switch happens only once; cleared when the round stops qualifying for an
        /// end.
        /// </summary>
        public bool textPromptInitiate;
        /// <summary>
        /// Records that the delayed end counter was already written for the current confirmation,
        /// so VATUpdate sets it once instead of restarting the delay every frame.
        /// </summary>
        public bool arenaRoundOverDelayIsSet;

        public void OnEnable()
        {
            // Only OnModsInit is hooked here; every other hook is installed from inside that
            // handler, after the game's own mod initialization has run.
            On.RainWorld.OnModsInit += RainWorld_OnModsInitHook;
        }

        public Plugin()
        { }

        private void RainWorld_OnModsInitHook(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            // The original runs first, so the game's own initialization is complete before any
            // options or hooks are set up.
            orig.Invoke(self);

            try
            {
                // Later calls return here after a successful first run, so hooks are not added
                // twice.
                if (IsInit) return;

                GUID = "velrario.visiblearenatweaks";

                // Options
                MachineConnector.SetRegisteredOI("velrario.visiblearenatweaks", ModOptions.instance); //setup options thing

                // Each handler checks the options itself and either changes the behaviour or
                // passes straight through to the original.
                On.ArenaGameSession.Initiate += VATArenaInitiate;
                On.ArenaGameSession.Update += VATUpdate;
                On.ArenaGameSession.SpawnPlayers += VATSpawnPlayersBecauseUglyHardcodedMoment;
                On.ArenaBehaviors.ExitManager.PlayerTryingToEnterDen += VATPlayerTryingToEnterDen;
                On.ArenaBehaviors.ExitManager.ExitOccupied += VATExitOccupied;
                On.HUD.TextPrompt.Update += VATHud;

                // Reached only after all six hooks were added.
                IsInit = true;
            }
            catch (Exception ex)
            {
                Debug.LogError("Error while loading Visible Arena Tweaks");
                Logger.LogError(ex);

                // Rethrown after logging, so the failure still reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Runs after the original session update and overrides the end countdown while
        /// end-on-input is enabled. While the round should end, it either pins endSessionCounter at
        /// -1 (no confirmation yet) or writes the configured delay once (confirmed). If the round
        /// stops qualifying, it clears all shared flags.
        /// </summary>
        public void VATUpdate(On.ArenaGameSession.orig_Update orig, ArenaGameSession self)
        {
            orig.Invoke(self);

            // With the option off, the original update's handling of the end counter is left
            // untouched.
            if (ModOptions.endsessiononinput.Value == false) return;
            if (self == null || self.sessionEnded == true) return;

            // Evaluated after the original update, so this reflects the state of the current
            // frame.
            if (self.ShouldSessionEnd())
            {
                if (self.Players == null)
                {
                    Debug.LogError("VAT ERROR: NO PLAYERS, ENDING SESSION");

                    // With no player list there is nobody to confirm, so the round is marked as
                    // over without writing a delay.
                    arenaRoundOver = true;
                    return;
                }

                if (arenaRoundOver == false)
                {         
                    // Written every frame while unconfirmed, which undoes whatever value the
                    // original update left in the counter. Clearing the delay flag means that a
                    // later confirmation starts a fresh delay.
                    self.endSessionCounter = -1;
                    if (arenaRoundOverDelayIsSet == true) arenaRoundOverDelayIsSet = false;
                }
                else if (arenaRoundOverDelayIsSet == false)
                {
                    // The configured delay is multiplied by 30 and truncated; for example, 2.5
                    // gives 75 and 0.01 gives 0, which the next line raises to 1 so the counter is
                    // never left at 0 or below.
                    int tmr = (int)(ModOptions.gameoverdelay.Value * 30);
                    if (tmr <= 0) tmr = 1;
                    self.endSessionCounter = tmr ; 
                    arenaRoundOverDelayIsSet = true;
                }

                // Called every frame while the round should end; VATGameOver returns at once after
                // its first successful call, because of textPromptInitiate.
                VATGameOver(self.game, null);
            }
            else
            {
                // The round no longer qualifies for an end, so any pending countdown is cancelled
                // and every flag returns to its start state.
                if (self.endSessionCounter != -1) self.endSessionCounter = -1; //Was game ending ?
                if (arenaRoundOver == true) //were we closing the round ?
                {
                    Debug.Log("VAT: Round ending is cancelled by arena!");
                    arenaRoundOver = false;
                }
                if (arenaRoundOverDelayIsSet == true) arenaRoundOverDelayIsSet = false;
                if (textPromptInitiate == true) textPromptInitiate = false;
                return;
            }
        }

        /// <summary>
        /// Replaces den entry for real players when companions may use shortcuts under More
        /// Slugcats. Any NPC slugcat stuck to the player, carried on their back or carrying them is
        /// detached first, and that attempt is refused. On a later attempt with nothing attached,
        /// the player is recorded in playersInDens without calling the original.
        /// </summary>
        public bool VATPlayerTryingToEnterDen(On.ArenaBehaviors.ExitManager.orig_PlayerTryingToEnterDen orig, ArenaBehaviors.ExitManager self, ShortcutHandler.ShortCutVessel shortcutVessel)
        {
            // Non-player creatures, a disabled option or an inactive More Slugcats all fall back
            // to the original behaviour.
            if (ModOptions.pupscangotoshortcuts.Value == false || ModManager.MSC == false || self == null || shortcutVessel == null || shortcutVessel.creature == null || !(shortcutVessel.creature is Player))
                return orig.Invoke(self, shortcutVessel);

            // Under the Score den rule, a player below ScoreToEnterDen is handed to the original,
            // which then decides the outcome.
            if (self.gameSession != null && self.gameSession.GameTypeSetup != null && self.gameSession.GameTypeSetup.denEntryRule != null && self.gameSession.GameTypeSetup.denEntryRule == ArenaSetup.GameTypeSetup.DenEntryRule.Score && self.gameSession.ScoreOfPlayer(shortcutVessel.creature as Player, true) < self.gameSession.GameTypeSetup.ScoreToEnterDen)
                return orig.Invoke(self, shortcutVessel);

            // Without a realized room the exit index cannot be looked up, so the original handles
            // the call.
            if (shortcutVessel.room == null || shortcutVessel.room.realizedRoom == null) return orig.Invoke(self, shortcutVessel);
            // Stays -1 if the vessel position matches none of the room's exit and den positions;
            // that -1 is still passed to ExitOccupied and stored as entranceNode.
            int exit = -1;
            for (int i = 0; i < shortcutVessel.room.realizedRoom.exitAndDenIndex.Length; i++)
            {
                if (shortcutVessel.pos == shortcutVessel.room.realizedRoom.exitAndDenIndex[i])
                {
                    exit = i;
                    break;
                }
            }
            // The && binds tighter than ||, so this refuses entry when exits are closed, or when
            // same-shortcut entry is off and the exit is occupied. ExitOccupied is itself hooked
            // by VATExitOccupied, so NPC-only exits count as free.
            if (self.ExitsOpen() == false || ModOptions.entersameshortcuts.Value == false && self.ExitOccupied(exit) == true)
                return false;

            // Becomes true if any companion link is broken; that makes this attempt return false,
            // so the player can enter on a later attempt.
            bool somethingreleased = false;
            if (shortcutVessel.creature.abstractCreature != null && shortcutVessel.creature.abstractCreature.stuckObjects != null)
            {
                // The list is read by index on each pass, and Deactivate is called on entries
                // during the loop.
                for (int i = 0; i < shortcutVessel.creature.abstractCreature.stuckObjects.Count; i++)
                {
                    // First case: this player is side A of the stick and side B is a realized NPC
                    // Player.
                    if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].A != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].A == shortcutVessel.creature.abstractCreature && shortcutVessel.creature.abstractCreature.stuckObjects[i].B != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].B is AbstractCreature && (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature is Player && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player).isNPC)
                    {
                        // Drops the NPC if this player is carrying it on their back.
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i].B != null && (shortcutVessel.creature as Player).slugOnBack != null && (shortcutVessel.creature as Player).slugOnBack.slugcat != null && (shortcutVessel.creature as Player).slugOnBack.slugcat == ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player))
                            (shortcutVessel.creature as Player).slugOnBack.DropSlug();

                        // Drops this player if the NPC is carrying them on its back.
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player).slugOnBack != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player).slugOnBack.slugcat != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player).slugOnBack.slugcat == (shortcutVessel.creature as Player))
                            ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature as Player).slugOnBack.DropSlug();

                        //Release grapples if any we have
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && shortcutVessel.creature.grasps != null)
                        {
                            for (int g = 0; g < shortcutVessel.creature.grasps.Length; g++)
                            {
                                if (shortcutVessel.creature.grasps[g] != null && shortcutVessel.creature.grasps[g].grabbed != null && shortcutVessel.creature.grasps[g].grabbed == (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature)
                                    shortcutVessel.creature.grasps[g].Release();
                            }
                        }
                        //Release grapples if NPC has any
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.grasps != null)
                        {
                            for (int g = 0; g < (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.grasps.Length; g++)
                            {
                                if ((shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.grasps[g] != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.grasps[g].grabbed != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.grasps[g].grabbed == shortcutVessel.creature)
                                    (shortcutVessel.creature.abstractCreature.stuckObjects[i].B as AbstractCreature).realizedCreature.ReleaseGrasp(g);
                            }
                        }

                        // The stick itself is ended after the grasps on both sides have been
                        // released.
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null)
                            shortcutVessel.creature.abstractCreature.stuckObjects[i].Deactivate();

                        if (somethingreleased == false) somethingreleased = true;
                    }

                    // Mirror case: the NPC is side A and this player is side B. Both blocks can
                    // run for the same index, with one check after the other.
                    if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].A != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].A is AbstractCreature && (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature is Player && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player).isNPC && shortcutVessel.creature.abstractCreature.stuckObjects[i].B != null && shortcutVessel.creature.abstractCreature.stuckObjects[i].B == shortcutVessel.creature.abstractCreature)
                    {
                        //Same as above, but with the NPC as A and us as B
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && (shortcutVessel.creature as Player).slugOnBack != null && (shortcutVessel.creature as Player).slugOnBack.slugcat != null && (shortcutVessel.creature as Player).slugOnBack.slugcat == ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player))
                            (shortcutVessel.creature as Player).slugOnBack.DropSlug();

                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player).slugOnBack != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player).slugOnBack.slugcat != null && ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player).slugOnBack.slugcat == (shortcutVessel.creature as Player))
                            ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature as Player).slugOnBack.DropSlug();

                        //Release grapples if any we have
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && shortcutVessel.creature.grasps != null)
                        {
                            for (int g = 0; g < shortcutVessel.creature.grasps.Length; g++)
                            {
                                if (shortcutVessel.creature.grasps[g] != null && shortcutVessel.creature.grasps[g].grabbed != null && shortcutVessel.creature.grasps[g].grabbed == (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature)
                                    shortcutVessel.creature.ReleaseGrasp(g);
                            }
                        }
                        //Release grapples if NPC has any
                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.grasps != null)
                        {
                            for (int g = 0; g < (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.grasps.Length; g++)
                            {
                                if ((shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.grasps[g] != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.grasps[g].grabbed != null && (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.grasps[g].grabbed == shortcutVessel.creature)
                                    (shortcutVessel.creature.abstractCreature.stuckObjects[i].A as AbstractCreature).realizedCreature.ReleaseGrasp(g);
                            }
                        }

                        if (shortcutVessel.creature.abstractCreature.stuckObjects[i] != null)
                            shortcutVessel.creature.abstractCreature.stuckObjects[i].Deactivate();

                        if (somethingreleased == false) somethingreleased = true;
                    }
                }
            }

            // An NPC on the player's back is dropped even when no stick linked them, and it also
            // counts as a release.
            if ((shortcutVessel.creature as Player).slugOnBack != null && (shortcutVessel.creature as Player).slugOnBack.slugcat != null && (shortcutVessel.creature as Player).slugOnBack.slugcat.isNPC == true)
            {
                (shortcutVessel.creature as Player).slugOnBack.DropSlug();
                if (somethingreleased == false) somethingreleased = true;
            }

            // Entry is refused on this attempt so that the detached companion does not go into the
            // den with the player.
            if (somethingreleased == true) return false;

            // The exit index is stored on the vessel; VATExitOccupied compares this entranceNode
            // against later exits.
            shortcutVessel.entranceNode = exit;
            self.playersInDens.Add(shortcutVessel);
            return true;
        }

        /// <summary>
        /// Clears the three shared flags at session start, so state left by a previous round cannot
        /// end or hide the game over of a new one.
        /// </summary>
        public void VATArenaInitiate(On.ArenaGameSession.orig_Initiate orig, ArenaGameSession self)
        {
            orig.Invoke(self);
            if (ModOptions.endsessiononinput.Value == true)
            {
                arenaRoundOver = false;
                textPromptInitiate = false;
                arenaRoundOverDelayIsSet = false;
                Debug.Log("VAT: INIT");
            }
        }

        /// <summary>
        /// Switches the first camera's HUD text prompt into game-over mode once per round, and only
        /// while the arena session exists, has not ended and should end. Called each frame from
        /// VATUpdate.
        /// </summary>
        public void VATGameOver(RainWorldGame self, Creature.Grasp dependentOnGrasp)
        {
            // Already entered for this round; VATUpdate clears this flag when the round stops
            // qualifying.
            if (textPromptInitiate == true) return;
            if (self != null && self.session != null && self.IsArenaSession == true)
            {
                if (self.GetArenaGameSession == null || self.GetArenaGameSession.sessionEnded == true || self.GetArenaGameSession.ShouldSessionEnd() == false || self.Players == null)
                    return;

                // Only the first camera's HUD is used, and only when its owner is an arena
                // session, which is the condition under which VATHud takes over that prompt's
                // update.
                if (self.cameras != null && self.cameras[0] != null && self.cameras[0].hud != null && self.cameras[0].hud.owner != null && self.cameras[0].hud.owner is ArenaGameSession && self.cameras[0].hud.textPrompt != null)
                {
                    self.cameras[0].hud.textPrompt.EnterGameOverMode(null, 0, 0, new Vector2(0, 0));
                    // Clearing playGameOverSound here stops VATHud from playing the prompt sound,
                    // since it checks this flag.
                    if (ModOptions.disablegameoversound.Value == true) self.cameras[0].hud.textPrompt.playGameOverSound = false;
                    // Set only when game-over mode was actually entered; if the HUD checks fail,
                    // the next frame tries again.
                    textPromptInitiate = true;
                    Debug.Log("VAT: Entering game over mode");
                }
            }
        }

        /// <summary>
        /// Replaces TextPrompt.Update for arena HUDs while end-on-input is enabled; the original is
        /// not called on that path. In game-over mode it watches for a confirm press and toggles
        /// arenaRoundOver. The pause and message handling and the label fading are done here as
        /// well.
        /// </summary>
        public void VATHud(On.HUD.TextPrompt.orig_Update orig, TextPrompt self)
        {
            // Story-mode HUDs and a disabled option use the game's own update.
            if (ModOptions.endsessiononinput.Value == false || self == null || self.hud == null || self.hud.owner == null || !(self.hud.owner is ArenaGameSession))
            {
                orig.Invoke(self);
                return;
            }

            self.lastShow = self.show;
            self.lastPauseModeHeight = self.pauseModeHeight;
            // Moves pauseModeHeight toward 1 while paused or while a symbols message is first in
            // the queue, and toward 0 otherwise.
            self.pauseModeHeight = Custom.LerpAndTick(self.pauseModeHeight, self.pausedMode || (self.messages.Count > 0 && self.messages[0] is TextPrompt.SymbolsMessage) ? 1f : 0f, 0.01f, 0.033333335f);
            self.lastSin = self.sin;
            self.sin = 0f;
            self.lastFoodVisibleMode = self.foodVisibleMode;
            bool showFood = false;
            for (int i = 0; i < self.symbols.Count; i++)
            {
                self.symbols[i].Update();
            }

            TextPrompt.InfoID nextShowing = TextPrompt.InfoID.Nothing;
            // Game-over mode is left on its own once the session has ended, has no player list or
            // should no longer end; returning early skips the fade and label updates for that
            // frame.
            if (self.gameOverMode)
            {
                if ((self.hud.owner as ArenaGameSession).sessionEnded == true)
                {
                    self.gameOverMode = false;
                    return;
                }
                if ((self.hud.owner as ArenaGameSession).Players == null)
                {
                    self.gameOverMode = false;
                    return;
                }
                if ((self.hud.owner as ArenaGameSession).ShouldSessionEnd() == false)
                {
                    self.gameOverMode = false;
                    return;
                }

                // Leaving nextShowing as Nothing hides the game-over text while the round still
                // waits for input.
                if (ModOptions.disablegameovertext.Value == false)
                    nextShowing = TextPrompt.InfoID.GameOver;

                // The sound plays only after the game-over text has fully faded in as the current
                // text, and only while restartNotAllowed is below 20. Clearing the flag keeps it
                // to a single play.
                if (ModOptions.disablegameoversound.Value == false && self.currentlyShowing == TextPrompt.InfoID.GameOver && self.playGameOverSound && self.restartNotAllowed < 20)
                {
                    self.hud.PlaySound(SoundID.HUD_Game_Over_Prompt);
                    self.playGameOverSound = false;
                }
                // OR-ed over every control setup and every player in the sitting, so a press by
                // any player counts. A disabled jump or pause option removes that source entirely.
                bool confirmPressed = false;
                for (int j = 0; j < self.hud.rainWorld.options.controls.Length; j++)
                {
                    if ((self.hud.owner as ArenaGameSession).arenaSitting != null && (self.hud.owner as ArenaGameSession).arenaSitting.players != null)
                        if ((self.hud.owner as ArenaGameSession).arenaSitting.players.Count > 0)
                        {
                            // For each control setup j, every sitting player k is checked. The
                            // jump and pause checks use the player's playerNumber, not j.
                            for (int k = 0; k < (self.hud.owner as ArenaGameSession).arenaSitting.players.Count; k++)
                            {
                                confirmPressed = confirmPressed || (!self.hud.rainWorld.options.controls[j].gamePad && self.defaultMapControls[j] && self.hud.rainWorld.options.controls[j].GetButton(11)) || (ModOptions.endsessiononinputnojump.Value == false && RWInput.PlayerInput((self.hud.owner as ArenaGameSession).arenaSitting.players[k].playerNumber).jmp) || (ModOptions.endsessiononinputnopause.Value == false && (self.hud.rainWorld.options.controls[j].GetButton(5) == true || RWInput.CheckPauseButton((self.hud.owner as ArenaGameSession).arenaSitting.players[k].playerNumber) == true));
                            }
                        }
                        else
                        {
                            // With an empty player list, only the keyboard button and the
                            // control's pause button are checked, with no jump check.
                            confirmPressed = confirmPressed || (!self.hud.rainWorld.options.controls[j].gamePad && self.defaultMapControls[j] && self.hud.rainWorld.options.controls[j].GetButton(11)) || (ModOptions.endsessiononinputnopause.Value == false && self.hud.rainWorld.options.controls[j].GetButton(5) == true);
                        }
                    else
                    {
                        // Without a sitting or player list, input is read for player number 0.
                        confirmPressed = confirmPressed || (!self.hud.rainWorld.options.controls[j].gamePad && self.defaultMapControls[j] && self.hud.rainWorld.options.controls[j].GetButton(11)) || (ModOptions.endsessiononinputnojump.Value == false && RWInput.PlayerInput(0).jmp) || (ModOptions.endsessiononinputnopause.Value == false && (self.hud.rainWorld.options.controls[j].GetButton(5) == true || RWInput.CheckPauseButton(0) == true));
                    }
                }
                // While restartNotAllowed counts down, presses are ignored and lastAnyKey is not
                // updated, so a button still held when the countdown ends counts as a new press.
                if (self.restartNotAllowed > 0)
                {
                    self.restartNotAllowed--;
                }
                else
                {
                    // Acts only on the frame the press begins. The first press sets
                    // arenaRoundOver; on the next frame VATUpdate writes the delay, for example 75
                    // frames for a setting of 2.5.
                    if(confirmPressed == true && self.lastAnyKey == false)
                    {
                        if (arenaRoundOver == false)
                        {
                            arenaRoundOver = true;
                            Debug.Log("VAT: Round is ending...");
                        }
                        else
                        {
                            // When cancelling is allowed, a second press clears the flag.
                            // VATUpdate then pins the counter at -1 again and clears
                            // arenaRoundOverDelayIsSet, so a third press starts the full delay
                            // anew.
                            if (ModOptions.endsessiononinputallowcancel.Value == true)
                            {
                                arenaRoundOver = false;
                                Debug.Log("VAT: Round ending is cancelled!");
                            }
                        }
                    }
                    self.lastAnyKey = confirmPressed;
                }
            }
            else if (self.cycleTick > -1)
            {
                // A running cycle tick display is stopped at once rather than shown in the arena.
                self.cycleTick = -1;
            }
            else
            {
                if (self.pausedMode)
                {
                    // Pause text is dropped when the game has no pause menu open; otherwise Paused
                    // is shown.
                    if (self.hud.rainWorld.processManager.currentMainLoop is RainWorldGame && (self.hud.rainWorld.processManager.currentMainLoop as RainWorldGame).pauseMenu == null)
                    {
                        self.pausedMode = false;
                    }
                    else
                    {
                        nextShowing = TextPrompt.InfoID.Paused;
                    }
                }
                else
                {
                    if (self.subregionTracker != null)
                    {
                        self.subregionTracker.Update();
                    }
                    // A message is shown only once its wait has run out and it has not started
                    // fading out.
                    if (self.messages.Count > 0 && !self.messages[0].fadeOut && self.messages[0].wait <= 0)
                    {
                        nextShowing = TextPrompt.InfoID.Message;
                    }
                    else
                    {
                        nextShowing = TextPrompt.InfoID.Nothing;
                    }
                    if (self.messages.Count > 0)
                    {
                        if (!self.messages[0].hideHud && self.hud.foodMeter != null && self.hud.foodMeter.fade > 0f)
                        {
                            showFood = true;
                        }
                        // A queued message after the first one cancels the remaining wait of the
                        // first.
                        if (self.messages[0].wait > 0)
                        {
                            self.messages[0].wait--;
                            if (self.messages.Count > 1)
                            {
                                self.messages[0].wait = 0;
                            }
                        }
                        else if (self.show == 1f)
                        {
                            // Time runs only while the label is fully shown. With RevealMap set,
                            // time drops by 4 more and is clamped to 0–20, so for example 100
                            // becomes 20 on the first frame. A queued follow-up message takes one
                            // more off each frame.
                            self.messages[0].time--;
                            if (self.hud.owner.RevealMap)
                            {
                                self.messages[0].time = Custom.IntClamp(self.messages[0].time - 4, 0, 20);
                            }
                            if (self.messages.Count > 1)
                            {
                                self.messages[0].time--;
                            }
                            if (self.messages[0].time < 1)
                            {
                                self.messages[0].fadeOut = true;
                            }
                        }
                        else if (self.messages[0].fadeOut && self.show == 0f)
                        {
                            // The finished message is removed only after it has fully faded out,
                            // and the next one is prepared.
                            self.messages.RemoveAt(0);
                            if (self.messages.Count > 0)
                            {
                                self.InitNextMessage();
                            }
                        }
                    }
                }
            }
            // Rebuilds the game-over text only when the first control setup's active preset
            // changes, for example when switching between keyboard and gamepad.
            if (self.currentlyShowing == TextPrompt.InfoID.GameOver)
            {
                Options.ControlSetup.Preset preset = self.hud.rainWorld.options.controls[0].GetActivePreset();
                if (preset != self.lastControllerType)
                {
                    self.UpdateGameOverString(preset);
                    self.lastControllerType = preset;
                    self.label.text = self.hud.rainWorld.inGameTranslator.Translate(self.gameOverString);
                }
            }
            // When the wanted text is already current, the label fades in by 1/30 per frame,
            // reaching full after about 30 frames. Nothing snaps the value to 0.
            if (nextShowing == self.currentlyShowing)
            {
                if (self.currentlyShowing == TextPrompt.InfoID.Nothing)
                {
                    self.show = 0f;
                }
                else
                {
                    self.show = Mathf.Min(1f, self.show + 0.033333335f);
                }
            }
            else
            {
                // When a different text is wanted, the current one first fades out. The swap
                // happens only when both show and lastShow are 0, so the new label starts fading
                // in on the frame after that.
                self.show = Mathf.Max(0f, self.show - 0.033333335f);
                if (self.show == 0f && self.lastShow == 0f)
                {
                    self.currentlyShowing = nextShowing;
                    if (self.currentlyShowing == TextPrompt.InfoID.Message)
                    {
                        self.label.text = self.messageString;
                    }
                    else if (self.currentlyShowing == TextPrompt.InfoID.Paused)
                    {
                        // pausedWarningText replaces the translated Paused label with a warning.
                        if (self.pausedWarningText == true)
                            self.label.text = "VAT: There is something wrong with your pause menu! ( possible mod conflict )";
                        else
                            self.label.text = self.hud.rainWorld.inGameTranslator.Translate("Paused");
                    }
                    else if (self.currentlyShowing == TextPrompt.InfoID.GameOver)
                    {
                        self.label.text = self.hud.rainWorld.inGameTranslator.Translate(self.gameOverString);
                    }
                    else if (self.currentlyShowing != TextPrompt.InfoID.CyclesTickUp)
                    {
                        // CyclesTickUp keeps its existing label text; every other remaining case
                        // clears the label.
                        self.label.text = "";
                    }
                }
            }
            // The food meter fades toward visible only when the first message allows the HUD and
            // the meter is already fading in.
            self.foodVisibleMode = Custom.LerpAndTick(self.foodVisibleMode, showFood ? 1f : 0f, 0.05f, 0.05f);

        }

        /// <summary>
        /// With same-shortcut entry on, every exit counts as free. With companion shortcuts on
        /// under More Slugcats, an exit holding only NPC companions counts as free. In every other
        /// case the original check is used.
        /// </summary>
        public bool VATExitOccupied(On.ArenaBehaviors.ExitManager.orig_ExitOccupied orig, ArenaBehaviors.ExitManager self, int exit)
        {
            // The original handles the check when same-shortcut entry is off and either More
            // Slugcats is inactive or the companion option is off.
            if (self == null || self.playersInDens == null || (ModOptions.entersameshortcuts.Value == false && (ModManager.MSC == false || ModOptions.pupscangotoshortcuts.Value == false)))
                return orig.Invoke(self, exit);

            // Checked before the loop, so enabling same-shortcut entry makes every exit free,
            // whatever the companion option is set to.
            if (ModOptions.entersameshortcuts.Value == true) return false;

            // An exit is occupied as soon as anyone but an NPC companion went in by it; one holding
            // only companions is free.
            for (int i = 0; i < self.playersInDens.Count; i++)
                if (self.playersInDens[i].entranceNode == exit && self.playersInDens[i].creature != null && (self.playersInDens[i].creature is Player == false || (self.playersInDens[i].creature as Player).isNPC == false)) return true;

            // No matching non-NPC entry was found, which includes an empty playersInDens list.
            return false;
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning restore CS0067 // Event is never used
#pragma warning restore CS0169
