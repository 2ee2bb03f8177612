// Stand-in for the game: only the classes and members that the plug-in, its example and its tests
// use, as plain fields, with the little behaviour that those jobs need from the host (the arena's
// end-of-round countdown, its exits, the game-over prompt, input, and creature reputation). It is
// not the game: nothing is simulated, drawn or heard.
using System;
using System.Collections.Generic;
using RWCustom;
using UnityEngine;

public class RainWorld
{
    public Options options = new Options();
    public ProcessManager processManager = new ProcessManager();
    public InGameTranslator inGameTranslator = new InGameTranslator();

    public RainWorld()
    {
        Custom.rainWorld = this;
    }

    public void OnModsInit()
    {
        On.RainWorld.RunOnModsInit(self => { }, this);
    }
}

public class ProcessManager
{
    public MainLoopProcess currentMainLoop;
}

public class MainLoopProcess
{
}

public class InGameTranslator
{
    public string Translate(string s)
    {
        return s;
    }
}

public static class ModManager
{
    /// <summary>
    /// Whether the game's expansion is on.
    /// </summary>
    public static bool MSC;
}

/// <summary>
/// The controls of each player. Buttons are pressed by setting them: the stand-in for the keyboard
/// and the gamepads.
/// </summary>
public class Options
{
    public ControlSetup[] controls = { new ControlSetup(), new ControlSetup(), new ControlSetup(), new ControlSetup() };

    public class ControlSetup
    {
        public bool gamePad;
        /// <summary>
        /// Buttons held now, by number: 0 jump, 5 pause, 11 map.
        /// </summary>
        public bool[] pressed = new bool[12];

        public bool GetButton(int button)
        {
            return pressed[button];
        }

        public Preset GetActivePreset()
        {
            return gamePad == true ? Preset.Gamepad : Preset.Keyboard;
        }

        public class Preset
        {
            public static readonly Preset Keyboard = new Preset("keyboard");
            public static readonly Preset Gamepad = new Preset("gamepad");
            public readonly string value;

            public Preset(string value)
            {
                this.value = value;
            }

            public override string ToString()
            {
                return value;
            }
        }
    }
}

public static class RWInput
{
    public static Player.InputPackage PlayerInput(int playerNumber)
    {
        return new Player.InputPackage { jmp = Custom.rainWorld.options.controls[playerNumber].GetButton(0) };
    }

    public static bool CheckPauseButton(int playerNumber)
    {
        return Custom.rainWorld.options.controls[playerNumber].GetButton(5);
    }
}

public enum SoundID
{
    HUD_Game_Over_Prompt
}

public class SlugcatStats
{
    public class Name
    {
        public static readonly Name White = new Name();
        public static readonly Name Yellow = new Name();
        public static readonly Name Red = new Name();
    }
}

/// <summary>
/// Each player's like of each community of creatures, from -1 to 1.
/// </summary>
public class CreatureCommunities
{
    public enum CommunityID
    {
        Lizards,
        Scavengers,
        Cicadas
    }

    /// <summary>
    /// Indexed [community, player number].
    /// </summary>
    public float[,] playerOpinions = new float[3, 4];

    public void SetLikeOfPlayer(CommunityID community, int playerNumber, float like)
    {
        playerOpinions[(int)community, playerNumber] = like;
    }
}

public class GameSession
{
    public RainWorldGame game;
    public CreatureCommunities creatureCommunities;
    public List<AbstractCreature> Players = new List<AbstractCreature>();
}

/// <summary>
/// The players seated for a series of arena rounds.
/// </summary>
public class ArenaSitting
{
    public List<ArenaPlayer> players = new List<ArenaPlayer>();
    /// <summary>
    /// The communities of the last round that ended; null until one has.
    /// </summary>
    public CreatureCommunities savCommunities;

    public class ArenaPlayer
    {
        public int playerNumber;
        public SlugcatStats.Name playerClass;
        public int score;

        public ArenaPlayer(int playerNumber, SlugcatStats.Name playerClass)
        {
            this.playerNumber = playerNumber;
            this.playerClass = playerClass;
        }
    }
}

public class ArenaSetup
{
    public class GameTypeSetup
    {
        public DenEntryRule denEntryRule = DenEntryRule.Standard;
        public int ScoreToEnterDen;

        public class DenEntryRule
        {
            public static readonly DenEntryRule Standard = new DenEntryRule();
            public static readonly DenEntryRule Score = new DenEntryRule();
        }
    }
}

/// <summary>
/// One arena round. Each round is a new game with a new session, on the same sitting.
/// </summary>
public class RainWorldGame : MainLoopProcess
{
    public GameSession session;
    public RoomCamera[] cameras;
    public object pauseMenu;

    public RainWorldGame(RainWorld rainWorld, ArenaSitting arenaSitting)
    {
        ArenaGameSession arenaSession = new ArenaGameSession(this, arenaSitting);
        session = arenaSession;
        cameras = new RoomCamera[] { new RoomCamera { hud = new HUD.HUD(arenaSession, rainWorld) } };
        rainWorld.processManager.currentMainLoop = this;
    }

    public bool IsArenaSession => session is ArenaGameSession;

    public ArenaGameSession GetArenaGameSession => session as ArenaGameSession;

    public List<AbstractCreature> Players => session.Players;
}

public class RoomCamera
{
    public HUD.HUD hud;
}

public class ArenaGameSession : GameSession, HUD.IOwnAHUD
{
    public ArenaSitting arenaSitting;
    public ArenaSetup.GameTypeSetup GameTypeSetup = new ArenaSetup.GameTypeSetup();
    public ArenaBehaviors.ExitManager exitManager;
    /// <summary>
    /// -1 while no countdown runs; the session ends when it reaches 0.
    /// </summary>
    public int endSessionCounter = -1;
    public bool sessionEnded;

    public ArenaGameSession(RainWorldGame game, ArenaSitting arenaSitting)
    {
        this.game = game;
        this.arenaSitting = arenaSitting;
        // A round goes on from the reputation that the last round of the sitting ended with.
        creatureCommunities = arenaSitting.savCommunities ?? new CreatureCommunities();
        exitManager = new ArenaBehaviors.ExitManager(this);
    }

    public bool RevealMap => false;

    public void Initiate()
    {
        On.ArenaGameSession.RunInitiate(self => { }, this);
    }

    public void SpawnPlayers(Room room, List<int> suggestedDens)
    {
        On.ArenaGameSession.RunSpawnPlayers((self, r, d) => self.SpawnSeatedPlayers(), this, room, suggestedDens);
    }

    public void Update()
    {
        On.ArenaGameSession.RunUpdate(self => self.CountDownToEnd(), this);
    }

    /// <summary>
    /// True once no player is left alive outside an exit.
    /// </summary>
    public bool ShouldSessionEnd()
    {
        foreach (AbstractCreature player in Players)
        {
            if (player.realizedCreature.dead == false && exitManager.playersInDens.Exists(v => v.creature == player.realizedCreature) == false)
                return false;
        }
        return true;
    }

    public int ScoreOfPlayer(Player player, bool inHands)
    {
        return arenaSitting.players.Find(p => p.playerNumber == player.playerNumber).score;
    }

    private void SpawnSeatedPlayers()
    {
        foreach (ArenaSitting.ArenaPlayer seated in arenaSitting.players)
        {
            AbstractCreature abstractPlayer = new AbstractCreature();
            new Player(abstractPlayer, seated.playerNumber);
            Players.Add(abstractPlayer);

            // With the expansion on, these classes' likes are hard-set every round.
            if (ModManager.MSC == false) continue;
            if (seated.playerClass == SlugcatStats.Name.Red) SetLikes(seated.playerNumber, -0.75f, 0.5f);
            if (seated.playerClass == SlugcatStats.Name.Yellow) SetLikes(seated.playerNumber, 0.75f, 0.3f);
            if (seated.playerClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Artificer) SetLikes(seated.playerNumber, -0.5f, -1f);
        }
    }

    private void SetLikes(int playerNumber, float like, float scavengersLike)
    {
        foreach (CreatureCommunities.CommunityID community in Enum.GetValues(typeof(CreatureCommunities.CommunityID)))
            creatureCommunities.SetLikeOfPlayer(community, playerNumber, community == CreatureCommunities.CommunityID.Scavengers ? scavengersLike : like);
    }

    /// <summary>
    /// While the round should end, a counter of -1 starts a countdown of 30 updates, and the
    /// session ends when a running countdown reaches 0.
    /// </summary>
    private void CountDownToEnd()
    {
        if (sessionEnded == true) return;
        if (ShouldSessionEnd() == false)
        {
            endSessionCounter = -1;
            return;
        }
        if (endSessionCounter == -1)
        {
            endSessionCounter = 30;
        }
        else if (endSessionCounter > 0)
        {
            endSessionCounter--;
            if (endSessionCounter == 0)
            {
                sessionEnded = true;
                arenaSitting.savCommunities = creatureCommunities;
            }
        }
    }
}

public class AbstractPhysicalObject
{
    public List<AbstractObjectStick> stuckObjects = new List<AbstractObjectStick>();

    /// <summary>
    /// A link between two objects, such as a grab, kept in both objects' lists.
    /// </summary>
    public class AbstractObjectStick
    {
        public AbstractPhysicalObject A;
        public AbstractPhysicalObject B;

        public AbstractObjectStick(AbstractPhysicalObject A, AbstractPhysicalObject B)
        {
            this.A = A;
            this.B = B;
            A.stuckObjects.Add(this);
            B.stuckObjects.Add(this);
        }

        /// <summary>
        /// Ends the link but leaves it in the lists, as they may be looped over right now.
        /// </summary>
        public void Deactivate()
        {
            A = null;
            B = null;
        }
    }
}

public class AbstractCreature : AbstractPhysicalObject
{
    public Creature realizedCreature;
}

public class PhysicalObject
{
}

public class Creature : PhysicalObject
{
    public AbstractCreature abstractCreature;
    public Grasp[] grasps = new Grasp[2];
    public bool dead;

    public Creature(AbstractCreature abstractCreature)
    {
        this.abstractCreature = abstractCreature;
        abstractCreature.realizedCreature = this;
    }

    public void ReleaseGrasp(int grasp)
    {
        if (grasps[grasp] != null) grasps[grasp].Release();
    }

    public class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;
        public int graspUsed;

        public Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed)
        {
            this.grabber = grabber;
            this.grabbed = grabbed;
            this.graspUsed = graspUsed;
            grabber.grasps[graspUsed] = this;
        }

        public void Release()
        {
            grabber.grasps[graspUsed] = null;
        }
    }
}

public class Player : Creature
{
    public int playerNumber;
    /// <summary>
    /// True for a companion slugpup.
    /// </summary>
    public bool isNPC;
    public SlugOnBack slugOnBack;

    public Player(AbstractCreature abstractCreature, int playerNumber) : base(abstractCreature)
    {
        this.playerNumber = playerNumber;
    }

    public struct InputPackage
    {
        public bool jmp;
    }

    public class SlugOnBack
    {
        public Player slugcat;

        public void DropSlug()
        {
            slugcat = null;
        }
    }
}

public class AbstractRoom
{
    public Room realizedRoom;
}

public class Room
{
    public AbstractRoom abstractRoom;
    /// <summary>
    /// The tile of each exit and den of the room, by exit number.
    /// </summary>
    public IntVector2[] exitAndDenIndex;

    public Room(params IntVector2[] exitAndDenIndex)
    {
        this.exitAndDenIndex = exitAndDenIndex;
        abstractRoom = new AbstractRoom { realizedRoom = this };
    }
}

public class ShortcutHandler
{
    /// <summary>
    /// A creature travelling into a shortcut, such as an exit.
    /// </summary>
    public class ShortCutVessel
    {
        public IntVector2 pos;
        public Creature creature;
        public AbstractRoom room;
        public int entranceNode = -1;

        public ShortCutVessel(IntVector2 pos, Creature creature, AbstractRoom room)
        {
            this.pos = pos;
            this.creature = creature;
            this.room = room;
        }
    }
}

namespace ArenaBehaviors
{
    public class ExitManager
    {
        public ArenaGameSession gameSession;
        public List<ShortcutHandler.ShortCutVessel> playersInDens = new List<ShortcutHandler.ShortCutVessel>();
        public bool exitsOpen = true;

        public ExitManager(ArenaGameSession gameSession)
        {
            this.gameSession = gameSession;
        }

        public bool ExitsOpen()
        {
            return exitsOpen;
        }

        public bool ExitOccupied(int exit)
        {
            return On.ArenaBehaviors.ExitManager.RunExitOccupied((self, e) => self.playersInDens.Exists(v => v.entranceNode == e), this, exit);
        }

        public bool PlayerTryingToEnterDen(ShortcutHandler.ShortCutVessel shortcutVessel)
        {
            return On.ArenaBehaviors.ExitManager.RunPlayerTryingToEnterDen((self, v) => self.Admit(v), this, shortcutVessel);
        }

        /// <summary>
        /// Admits a creature into the exit it stands at, unless exits are closed, a player's score
        /// is short under the Score rule, or the exit is occupied.
        /// </summary>
        private bool Admit(ShortcutHandler.ShortCutVessel shortcutVessel)
        {
            int exit = Array.IndexOf(shortcutVessel.room.realizedRoom.exitAndDenIndex, shortcutVessel.pos);
            Player player = shortcutVessel.creature as Player;
            if (ExitsOpen() == false) return false;
            if (player != null && gameSession.GameTypeSetup.denEntryRule == ArenaSetup.GameTypeSetup.DenEntryRule.Score && gameSession.ScoreOfPlayer(player, true) < gameSession.GameTypeSetup.ScoreToEnterDen) return false;
            if (ExitOccupied(exit) == true) return false;
            shortcutVessel.entranceNode = exit;
            playersInDens.Add(shortcutVessel);
            return true;
        }
    }
}

namespace HUD
{
    public interface IOwnAHUD
    {
        bool RevealMap { get; }
    }

    public class HUD
    {
        public IOwnAHUD owner;
        public RainWorld rainWorld;
        public TextPrompt textPrompt;
        public FoodMeter foodMeter;
        /// <summary>
        /// Every sound played, in order.
        /// </summary>
        public List<SoundID> playedSounds = new List<SoundID>();

        public HUD(IOwnAHUD owner, RainWorld rainWorld)
        {
            this.owner = owner;
            this.rainWorld = rainWorld;
            textPrompt = new TextPrompt(this);
        }

        public void PlaySound(SoundID soundID)
        {
            playedSounds.Add(soundID);
        }
    }

    public class FoodMeter
    {
        public float fade;
    }

    public class SubregionTracker
    {
        public void Update()
        {
        }
    }

    /// <summary>
    /// The line of text across the screen: messages, pause, and the game-over prompt.
    /// </summary>
    public class TextPrompt
    {
        public enum InfoID
        {
            Nothing,
            Message,
            Paused,
            GameOver,
            CyclesTickUp
        }

        public class Message
        {
            public bool fadeOut;
            public bool hideHud;
            public int wait;
            public int time;
        }

        public class SymbolsMessage : Message
        {
        }

        public class Symbol
        {
            public void Update()
            {
            }
        }

        public HUD hud;
        public FLabel label = new FLabel();
        public List<Message> messages = new List<Message>();
        public List<Symbol> symbols = new List<Symbol>();
        public SubregionTracker subregionTracker;
        public float show;
        public float lastShow;
        public float pauseModeHeight;
        public float lastPauseModeHeight;
        public float sin;
        public float lastSin;
        public float foodVisibleMode;
        public float lastFoodVisibleMode;
        public bool pausedMode;
        public bool pausedWarningText;
        public bool gameOverMode;
        public bool playGameOverSound;
        public bool lastAnyKey;
        /// <summary>
        /// Per control set, whether its map button is the default one.
        /// </summary>
        public bool[] defaultMapControls;
        /// <summary>
        /// Updates left before the game-over prompt takes input.
        /// </summary>
        public int restartNotAllowed;
        public int cycleTick;
        public InfoID currentlyShowing = InfoID.Nothing;
        public string messageString = "";
        public string gameOverString = "";
        public Options.ControlSetup.Preset lastControllerType;

        public TextPrompt(HUD hud)
        {
            this.hud = hud;
            defaultMapControls = new bool[hud.rainWorld.options.controls.Length];
            for (int i = 0; i < defaultMapControls.Length; i++)
                defaultMapControls[i] = true;
        }

        public void Update()
        {
            On.HUD.TextPrompt.RunUpdate(self => { }, this);
        }

        public void EnterGameOverMode(Creature.Grasp dependentOnGrasp, int deathRoom, int food, Vector2 deathPos)
        {
            gameOverMode = true;
            playGameOverSound = true;
            restartNotAllowed = 40;
        }

        public void UpdateGameOverString(Options.ControlSetup.Preset preset)
        {
            gameOverString = "Game over - press jump, pause or map on the " + preset;
        }

        public void InitNextMessage()
        {
        }
    }
}

namespace RWCustom
{
    public struct IntVector2
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static bool operator ==(IntVector2 a, IntVector2 b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(IntVector2 a, IntVector2 b)
        {
            return (a == b) == false;
        }

        public override bool Equals(object obj)
        {
            return obj is IntVector2 && this == (IntVector2)obj;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }
    }

    public static class Custom
    {
        /// <summary>
        /// The running game, which input is read from.
        /// </summary>
        public static RainWorld rainWorld;

        /// <summary>
        /// Moves a value part of the way to its target, then by at most a fixed step more, without
        /// passing it.
        /// </summary>
        public static float LerpAndTick(float from, float to, float lerp, float tick)
        {
            float value = from + (to - from) * lerp;
            return value < to ? Math.Min(to, value + tick) : Math.Max(to, value - tick);
        }

        public static int IntClamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class SlugcatStatsName
        {
            public static readonly SlugcatStats.Name Artificer = new SlugcatStats.Name();
        }
    }
}

namespace DevInterface
{
    /// <summary>
    /// The game's developer tools; imported by the plug-in but not used.
    /// </summary>
    public class DevUI
    {
    }
}
