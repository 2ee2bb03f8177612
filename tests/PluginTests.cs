/*
 * Tests of the plug-in as loaded by the collection fixture: its options page is registered and
 * lists every option, its hooks run once per round even after a second load, and the Hunter's
 * reputation carries into the next round or resets by option.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Menu.Remix;
using Menu.Remix.MixedUI;
using RenneVan;
using Xunit;

[Collection("plug-in")]
public class PluginTests
{
    [Fact]
    public void LoadingRegistersTheOptionsPageAndJoinsEachHookOnce()
    {
        Assert.Same(ModOptions.instance, MachineConnector.GetRegisteredOI("velrario.visiblearenatweaks"));
        // A second load before the round shows that loading again does not join the hooks twice:
        // the start-up message must still appear exactly once.
        new RainWorld().OnModsInit();
        ModOptions.endsessiononinput.Value = true;

        // Console output is captured to count the message, and restored in the finally block so a
        // failing round cannot leave it redirected.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            new Round();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Single(Regex.Matches(log.ToString(), "VAT: INIT"));
    }

    [Fact]
    public void TheOptionsPageShowsEachOptionWithItsLabelAndDescription()
    {
        OptionInterface page = MachineConnector.GetRegisteredOI("velrario.visiblearenatweaks");
        page.Initialize();

        OpTab tab = Assert.Single(page.Tabs);
        Assert.Equal("Options", tab.name);
        UIconfig[] boxes = tab.items.OfType<UIconfig>().ToArray();
        Assert.Equal(10, boxes.OfType<OpCheckBox>().Count());
        Assert.Single(boxes.OfType<OpTextBox>());
        // Eleven distinct keys mean each of the ten check boxes and the one text box is bound to
        // its own entry.
        Assert.Equal(11, boxes.Select(b => b.cfgEntry.key).Distinct().Count());
        // Items alternate box then label, so stepping by two pairs them; the label shows the
        // entry's first tag and both carry its description.
        for (int i = 0; i < tab.items.Count; i += 2)
        {
            UIconfig box = (UIconfig)tab.items[i];
            OpLabel label = (OpLabel)tab.items[i + 1];
            Assert.Equal(box.cfgEntry.info.Tags[0], label.text);
            Assert.Equal(box.cfgEntry.info.description, box.description);
            Assert.Equal(box.cfgEntry.info.description, label.description);
        }
    }

    /// <summary>
    /// The Hunter's like of lizards, -0.75 as the game sets it, changes during the first round.
    /// </summary>
    [Theory]
    [InlineData(true, false, -0.75f, 0.2f)]
    [InlineData(false, false, -0.75f, -0.75f)]
    [InlineData(false, true, 0f, 0f)]
    public void TheHuntersReputationIsKeptOrResetInTheNextRound(bool keep, bool reset, float firstRoundLike, float nextRoundLike)
    {
        ModManager.MSC = true;
        ModOptions.endsessiononinput.Value = false;
        ModOptions.keepreputation.Value = keep;
        ModOptions.defaultreputation.Value = reset;
        // Red is first, so player 0 is the Hunter whose entry is read at [0, 0].
        ArenaSitting sitting = Round.Sitting(SlugcatStats.Name.Red, SlugcatStats.Name.White);

        Round round = new Round(sitting);
        Assert.Equal(firstRoundLike, round.session.creatureCommunities.playerOpinions[0, 0]);
        round.session.creatureCommunities.SetLikeOfPlayer(CreatureCommunities.CommunityID.Lizards, 0, 0.2f);
        round.KillAll();
        // With the input option off, 31 updates after the deaths let the game end the round
        // itself, as the last round-end test also shows.
        round.Step(31);
        Assert.True(round.session.sessionEnded);

        // Reusing the sitting makes this the next round; with keep on the 0.2 set above survives,
        // otherwise the game's -0.75 returns, and reset gives 0.
        Round next = new Round(sitting);
        Assert.Equal(nextRoundLike, next.session.creatureCommunities.playerOpinions[0, 0]);
        Assert.Equal(reset ? 0f : 0.5f, next.session.creatureCommunities.playerOpinions[1, 0]);
    }
}
