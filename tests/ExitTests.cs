/*
 * Tests of which creatures the arena exit manager lets into an exit: two players sharing one, a
 * pup not counting against sharing, a player holding or carrying a pup being refused once while
 * the pup is let go, and the game's own rule deciding when one condition is off. Each test runs in
 * the plug-in collection, so the hooks and static options are set up once and shared by every
 * test.
 */
using RenneVan;
using Xunit;

[Collection("plug-in")]
public class ExitTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this puts back the expansion flag and both
    /// options that earlier tests may have changed.
    /// </summary>
    public ExitTests()
    {
        ModManager.MSC = true;
        ModOptions.pupscangotoshortcuts.Value = true;
        ModOptions.entersameshortcuts.Value = true;
    }

    [Fact]
    public void AnExitIsSharedOnlyWhenAllowedOrWhenItHoldsOnlyPups()
    {
        Round round = new Round();
        Assert.True(round.Enter(round.Player(0), 0));
        Assert.True(round.Enter(round.Player(1), 0));

        // With sharing off, a pup already in exit 0 does not keep player 0 out, but player 0 then
        // keeps player 1 out of exit 0, while exit 1 stays open to it.
        ModOptions.entersameshortcuts.Value = false;
        round = new Round();
        Assert.True(round.Enter(round.Pup(), 0));
        Assert.True(round.Enter(round.Player(0), 0));
        Assert.False(round.Enter(round.Player(1), 0));
        Assert.True(round.Enter(round.Player(1), 1));
    }

    [Theory]
    [InlineData("held")]
    [InlineData("held, link reversed")]
    [InlineData("on its back")]
    public void APlayerWithAPupIsRefusedOnceWhileThePupIsLetGo(string how)
    {
        Round round = new Round();
        Player player = round.Player(0);
        Player pup = round.Pup();
        AbstractPhysicalObject.AbstractObjectStick link = null;
        if (how == "on its back")
        {
            player.slugOnBack = new Player.SlugOnBack { slugcat = pup };
        }
        else
        {
            // The grasps are set from both sides and the stick joins the abstract creatures in the
            // direction each case names, so the asserts below can show that every tie is cut.
            new Creature.Grasp(player, pup, 0);
            new Creature.Grasp(pup, player, 1);
            link = how == "held" ? new AbstractPhysicalObject.AbstractObjectStick(player.abstractCreature, pup.abstractCreature) : new AbstractPhysicalObject.AbstractObjectStick(pup.abstractCreature, player.abstractCreature);
        }

        // The first try is refused and clears the grasps, the stick's A end and the back slot;
        // with the pup let go, the second try is let in.
        Assert.False(round.Enter(player, 0));
        Assert.Null(player.grasps[0]);
        Assert.Null(pup.grasps[1]);
        Assert.Null(link?.A);
        Assert.Null(player.slugOnBack?.slugcat);
        Assert.True(round.Enter(player, 0));
    }

    [Theory]
    [InlineData(false, true, true)]
    [InlineData(true, false, true)]
    [InlineData(true, true, false)]
    public void WithoutThePupOptionTheExpansionOrAPlayerTheGamesRuleDecides(bool pupOption, bool expansion, bool isPlayer)
    {
        ModOptions.pupscangotoshortcuts.Value = pupOption;
        ModManager.MSC = expansion;
        Round round = new Round();
        // Each row turns off one condition; a bare creature stands for a non-player, and the stick
        // to a pup must survive entry.
        Creature creature = isPlayer ? round.Player(0) : new Creature(new AbstractCreature());
        AbstractPhysicalObject.AbstractObjectStick link = new AbstractPhysicalObject.AbstractObjectStick(creature.abstractCreature, round.Pup().abstractCreature);

        Assert.True(round.Enter(creature, 0));
        Assert.NotNull(link.A);
    }
}
