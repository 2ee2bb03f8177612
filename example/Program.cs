// Plays the host's part, with the stand-ins in stubs/: the mod loader starts the plug-in, the game
// starts up, the mod menu shows the plug-in's page, and the game plays two arena rounds.
using System;
using System.Collections.Generic;
using Menu.Remix;
using Menu.Remix.MixedUI;
using RenneVan;
using RWCustom;

new Plugin().OnEnable();
RainWorld rainWorld = new RainWorld();
rainWorld.OnModsInit();

OptionInterface page = MachineConnector.GetRegisteredOI("velrario.visiblearenatweaks");
page.Initialize();
Console.WriteLine("Options page, tab \"" + page.Tabs[0].name + "\":");
for (int i = 0; i < page.Tabs[0].items.Count; i += 2)
    Console.WriteLine("  " + ((OpLabel)page.Tabs[0].items[i + 1]).text + ": " + ((UIconfig)page.Tabs[0].items[i]).value);

// Two rounds of one sitting, with the expansion on: a Hunter, who dies, and a Survivor, who goes
// into an exit.
ModManager.MSC = true;
ArenaSitting sitting = new ArenaSitting();
sitting.players.Add(new ArenaSitting.ArenaPlayer(0, SlugcatStats.Name.Red));
sitting.players.Add(new ArenaSitting.ArenaPlayer(1, SlugcatStats.Name.White));
Room room = new Room(new IntVector2(1, 1), new IntVector2(9, 1));
for (int round = 1; round <= 2; round++)
{
    ArenaGameSession session = new RainWorldGame(rainWorld, sitting).GetArenaGameSession;
    session.SpawnPlayers(room, new List<int> { 0, 1 });
    session.Initiate();
    Console.WriteLine("Round " + round + ", the Hunter's likes at the start:");
    foreach (CreatureCommunities.CommunityID community in Enum.GetValues(typeof(CreatureCommunities.CommunityID)))
        Console.WriteLine("  " + community + ": " + session.creatureCommunities.playerOpinions[(int)community, 0]);

    HUD.TextPrompt prompt = session.game.cameras[0].hud.textPrompt;
    bool pressed = false;
    int update = 0;
    while (session.sessionEnded == false)
    {
        update++;
        if (update == 20)
            session.exitManager.PlayerTryingToEnterDen(new ShortcutHandler.ShortCutVessel(room.exitAndDenIndex[0], session.Players[1].realizedCreature, room.abstractRoom));
        // As a kill of a lizard would.
        if (update == 30 && round == 1)
            session.creatureCommunities.SetLikeOfPlayer(CreatureCommunities.CommunityID.Lizards, 0, 0.25f);
        if (update == 40)
            session.Players[0].realizedCreature.dead = true;
        // Jump is pressed for one update once the game-over prompt takes input.
        rainWorld.options.controls[0].pressed[0] = prompt.gameOverMode == true && prompt.restartNotAllowed == 0 && pressed == false;
        if (rainWorld.options.controls[0].pressed[0] == true)
        {
            pressed = true;
            Console.WriteLine("  update " + update + ": jump pressed");
        }

        bool wasOpen = prompt.gameOverMode;
        session.Update();
        prompt.Update();
        if (prompt.gameOverMode == true && wasOpen == false)
            Console.WriteLine("  update " + update + ": game-over prompt opens");
    }
    Console.WriteLine("  update " + update + ": session ended");
}
