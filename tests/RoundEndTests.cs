/*
 * Tests of holding a round on the game-over prompt until a button is pressed and then ending it
 * after the configured delay: cancelling by a second press or a revival, which buttons may
 * confirm, the text and sound options, and the game's own ending when the option is off. The
 * constructor restores the defaults each test starts from.
 */
using RenneVan;
using Xunit;

[Collection("plug-in")]
public class RoundEndTests
{
    public RoundEndTests()
    {
        ModOptions.endsessiononinput.Value = true;
        ModOptions.endsessiononinputallowcancel.Value = true;
        ModOptions.endsessiononinputnojump.Value = false;
        ModOptions.gameoverdelay.Value = 1.5f;
    }

    [Theory]
    [InlineData(1.5f, 45)]
    [InlineData(0f, 1)]
    public void ARoundIsHeldUntilAPressThenEndsAfterTheDelay(float delay, int countdown)
    {
        // A delay of 1.5 gives a countdown of 45 updates, 30 per second; a delay of 0 still gives
        // 1.
        ModOptions.gameoverdelay.Value = delay;
        Round round = new Round();
        round.KillAll();
        // 200 updates is far past the 31 after which the game would end the round on its own.
        round.Step(200);
        Assert.False(round.session.sessionEnded);
        Assert.True(round.Prompt.gameOverMode);
        // Opening the prompt again would have restarted its countdown.
        Assert.Equal(0, round.Prompt.restartNotAllowed);

        round.Press(0);
        Assert.Equal(countdown, round.session.endSessionCounter);
        // The session ends on exactly the countdown-th update after the press, not one before.
        round.Step(countdown - 1);
        Assert.False(round.session.sessionEnded);
        round.Step();
        Assert.True(round.session.sessionEnded);
    }

    [Fact]
    public void ASecondPressOrARevivalCancelsThePendingEnd()
    {
        Round round = new Round().UntilPromptTakesInput();
        // The second press cancels the first; once cancelling is turned off, the same two presses
        // start the end and the second is ignored.
        round.Press(0);
        round.Press(0);
        round.Step(100);
        Assert.False(round.session.sessionEnded);

        ModOptions.endsessiononinputallowcancel.Value = false;
        round.Press(0);
        round.Press(0);
        round.Step(100);
        Assert.True(round.session.sessionEnded);

        // Reviving during the countdown closes the prompt, and dying again reopens it without the
        // earlier press, so the round stays open.
        round = new Round().UntilPromptTakesInput();
        round.Press(0);
        round.Player(0).dead = false;
        round.Step();
        Assert.False(round.Prompt.gameOverMode);
        round.Player(0).dead = true;
        round.Step(100);
        Assert.True(round.Prompt.gameOverMode);
        Assert.False(round.session.sessionEnded);
    }

    [Fact]
    public void OnlyTheAllowedButtonsConfirmAndAHeldOneCountsOnce()
    {
        // With both options on, jump (0) and pause (5) are ignored, and only map (11) confirms.
        ModOptions.endsessiononinputnojump.Value = true;
        ModOptions.endsessiononinputnopause.Value = true;
        Round round = new Round().UntilPromptTakesInput();
        round.Press(0);
        round.Press(5);
        round.Step(100);
        Assert.False(round.session.sessionEnded);
        round.Press(11);
        round.Step(100);
        Assert.True(round.session.sessionEnded);

        // Counted on every update, a held jump would cancel its own confirmation.
        ModOptions.endsessiononinputnojump.Value = false;
        round = new Round().UntilPromptTakesInput();
        // The jump stays held for all 100 updates without being released.
        round.rainWorld.options.controls[0].pressed[0] = true;
        round.Step(100);
        Assert.True(round.session.sessionEnded);
    }

    [Theory]
    [InlineData(false, false, true, 1)]
    [InlineData(false, true, true, 0)]
    [InlineData(true, false, false, 0)]
    public void TheGameOverTextAndSoundFollowTheirOptions(bool noText, bool noSound, bool textShown, int soundsPlayed)
    {
        ModOptions.disablegameovertext.Value = noText;
        ModOptions.disablegameoversound.Value = noSound;
        Round round = new Round().UntilPromptTakesInput();
        round.Step(60);

        // Text counts as shown only when the label holds the game-over string and that string is
        // not empty.
        Assert.Equal(textShown, round.Prompt.label.text == round.Prompt.gameOverString && round.Prompt.label.text != "");
        Assert.Equal(soundsPlayed, round.session.game.cameras[0].hud.playedSounds.Count);
    }

    [Fact]
    public void WithTheOptionOffTheGameEndsTheRoundItself()
    {
        // The prompt never opens, and the round ends on the 31st update after the deaths.
        ModOptions.endsessiononinput.Value = false;
        Round round = new Round();
        round.KillAll();
        round.Step(30);
        Assert.False(round.session.sessionEnded);
        round.Step();
        Assert.True(round.session.sessionEnded);
        Assert.False(round.Prompt.gameOverMode);
    }
}
