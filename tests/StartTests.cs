/*
 * Checks the first start: the files and prefs the player creates, the intro's end and the mode
 * boards laid out from the saved modes. Each test uses a fresh Session, so each start is a first
 * start unless a test runs the player more than once.
 */
using Xunit;

// The start of the game and the mode boards.
public class StartTests
{
    /// <summary>
    /// The path prefix of the mode board buttons.
    /// </summary>
    const string Boards = "Canvas/MainScreenParent/MainScreen/";

    [Fact]
    public void FirstStartCopiesTheSettingsChoosesEnglishAndEndsTheIntro()
    {
        var s = new Session();
        string output = s.Play("wait 10", "show Canvas/MainScreenParent", "get gameInputController gameInputController.canInput");
        Session.NoError(output);
        // The first start must copy these four files into the data folder.
        foreach (var file in new[] { "reportcardsetting.xml", "StickerCollection.xml", "GiftCollection.xml", "TracingXml.xml" })
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(s.Data, file)), file);
        Assert.Equal("1", s.Prefs()["LanguageSelection"]);
        Assert.Equal("EN", s.Prefs()["Locale"]);
        // "box" + i + " (" needs the position after the name, so a longer name such as box10
        // cannot match.
        for (int i = 1; i <= 4; i++) Assert.Contains("box" + i + " (" , output);
        Assert.Contains("sprite=04", output);
        Assert.Contains("MainScreenParent (0, 0)", output);
        // At the intro's end: input on, the logo's sound, the music and the lion's greeting.
        Assert.Equal("True", Session.Value(output, "gameInputController.canInput"));
        // The intro's sounds must have played within this first wait.
        string intro = Session.After(output, "wait 10");
        Assert.Contains("sound: logo", intro);
        Assert.Contains("sound: Bg", intro);
        Assert.Contains("sound: GladURHere", intro);
    }

    [Fact]
    public void TheBoardsFollowTheModesThatAreOn()
    {
        var s = new Session();
        s.Play("wait 1");
        // Edits the file made by the first run, so that every mode except touch-number stays on.
        s.Write("reportcardsetting.xml", s.File("reportcardsetting.xml").Replace("<IsTouchNumMode>on", "<IsTouchNumMode>off"));
        string output = s.Play("wait 10", "show Canvas/MainScreenParent");
        // Three boards sit 260 apart (-130, 130, 390), and the parent moves to x = 49.
        Assert.Contains("MainScreenParent (49, 0)", output);
        Assert.Contains("box1 (-130, 0) sprite=01", output);
        Assert.Contains("box2 (130, 0) sprite=02", output);
        Assert.Contains("box3 (390, 0) sprite=04", output);
        Assert.DoesNotContain("box4", Session.After(output, "show Canvas/MainScreenParent"));

        // The edits add to the earlier one, so only one mode stays on and its board, sprite 04, is
        // the only one left.
        s.Write("reportcardsetting.xml", s.File("reportcardsetting.xml").Replace("<IsTracingMode>on", "<IsTracingMode>off").Replace("<IsCountingMode>on", "<IsCountingMode>off"));
        output = s.Play("wait 10", "show Canvas/MainScreenParent");
        Assert.Contains("MainScreenParent (131, 0)", output);
        Assert.Contains("box1 (-130, 0) sprite=04", output);
    }

    [Fact]
    public void ATapShortensTheIntro()
    {
        const string input = "get gameInputController gameInputController.canInput";
        // Two fresh sessions, so neither run sees data saved by the other. After 3.5 s without
        // input, input is still off.
        string waited = new Session().Play("wait 1", "wait 2.5", input);
        // A click ends the intro early. Input is on by the same time, and the logo animation speed
        // is raised.
        string tapped = new Session().Play("wait 1", "click", "wait 2.5", input, "get Canvas/Logo_animation Animator.speed");
        Assert.Equal("False", Session.Value(waited, "gameInputController.canInput"));
        Assert.Equal("True", Session.Value(tapped, "gameInputController.canInput"));
        Assert.Equal("75", Session.Value(tapped, "Animator.speed"));
    }

    [Fact]
    public void BoardsAnswerOnlyAfterTheIntro()
    {
        var s = new Session();
        // The first tap falls inside the intro and must open nothing. The same tap after the extra
        // eight seconds opens the letter selection.
        string output = s.Play("tap " + Boards + "box1", "wait 2", "show Canvas", "wait 8", "tap " + Boards + "box1", "wait 2", "show Canvas");
        Assert.DoesNotContain("LetterSelection", Session.Until(output, "wait 8"));
        Assert.Contains("  LetterSelection", Session.After(output, "wait 8"));
    }
}
