using System.Collections.Generic;
using RenneVan;
using RWCustom;
using Xunit;

/// <summary>
/// Loads the plug-in once for all tests, as the mod loader and then the game do at start-up: the
/// hook events and the options are static.
/// </summary>
public class LoadedPlugin
{
    public LoadedPlugin()
    {
        new Plugin().OnEnable();
        new RainWorld().OnModsInit();
    }
}

[CollectionDefinition("plug-in")]
public class PluginCollection : ICollectionFixture<LoadedPlugin>
{
}

/// <summary>
/// One arena round as the game starts and runs it, with a room of two exits.
/// </summary>
public class Round
{
    public readonly RainWorld rainWorld = new RainWorld();
    public readonly Room room = new Room(new IntVector2(1, 1), new IntVector2(9, 1));
    public readonly ArenaGameSession session;

    public Round(ArenaSitting sitting = null)
    {
        session = new RainWorldGame(rainWorld, sitting ?? Sitting(SlugcatStats.Name.White, SlugcatStats.Name.White)).GetArenaGameSession;
        session.SpawnPlayers(room, new List<int> { 0, 1 });
        session.Initiate();
    }

    public static ArenaSitting Sitting(params SlugcatStats.Name[] classes)
    {
        ArenaSitting sitting = new ArenaSitting();
        for (int i = 0; i < classes.Length; i++)
            sitting.players.Add(new ArenaSitting.ArenaPlayer(i, classes[i]));
        return sitting;
    }

    public HUD.TextPrompt Prompt => session.game.cameras[0].hud.textPrompt;

    public Player Player(int i) => session.Players[i].realizedCreature as Player;

    public Player Pup() => new Player(new AbstractCreature(), 2) { isNPC = true };

    public bool Enter(Creature creature, int exit) => session.exitManager.PlayerTryingToEnterDen(new ShortcutHandler.ShortCutVessel(room.exitAndDenIndex[exit], creature, room.abstractRoom));

    public void KillAll()
    {
        foreach (AbstractCreature player in session.Players)
            player.realizedCreature.dead = true;
    }

    /// <summary>
    /// Runs updates as the game does: the session, then its HUD's text prompt.
    /// </summary>
    public void Step(int updates = 1)
    {
        for (int i = 0; i < updates; i++)
        {
            session.Update();
            Prompt.Update();
        }
    }

    /// <summary>
    /// Kills all players and runs the 40 updates before the game-over prompt takes input.
    /// </summary>
    public Round UntilPromptTakesInput()
    {
        KillAll();
        Step(40);
        return this;
    }

    /// <summary>
    /// Player 1 presses a button (0 jump, 5 pause, 11 map) for one update, then lets go for one.
    /// </summary>
    public void Press(int button)
    {
        rainWorld.options.controls[0].pressed[button] = true;
        Step();
        rainWorld.options.controls[0].pressed[button] = false;
        Step();
    }
}
