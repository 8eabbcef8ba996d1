/*
 * Drives the game through Session command scripts and checks the transcripts that come back: shown
 * screens, played sounds, read values, saved preferences and files. Each test builds a Session and
 * may seed preferences or files before Play. It then cuts the output around the echoed commands
 * with After, Until and Of, and compares Value readings. Several tests call Play more than once on
 * one Session, so saved settings must carry into the next run.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

// The main screen, its back key, sound and language settings, resets, screen shape and small
// behaviours.
public class MainScreenTests
{
    /// <summary>
    /// Path prefix of the board buttons; box1 to box4 are appended to it.
    /// </summary>
    const string Boards = "Canvas/MainScreenParent/MainScreen/";

    [Fact]
    public void TracingAndCountingBoardsOpenLetterSelectionWithThePromptOfTheLanguage()
    {
        var s = new Session();
        // box1 must turn on tracing mode only. The prompt is expected from the EN audio folder
        // because no language has been seeded in this session.
        string output = s.Play("wait 10", "tap " + Boards + "box1", "wait 2", "show Canvas", "get ConstantData.isTracingMode", "get ConstantData.isCountLearningMode");
        Assert.Contains("  LetterSelection", Session.After(output, "wait 2"));
        Assert.Contains("sound: choose the number You Want to trace (Audio/EN/", output);
        Assert.Equal("True", Session.Value(output, "ConstantData.isTracingMode"));
        Assert.Equal("False", Session.Value(output, "ConstantData.isCountLearningMode"));

        // Seeding Locale=HI before the second run moves the prompt to the HI audio folder, and
        // box2 sets the two mode flags the other way round.
        s.SetPrefs("string Locale=HI", "int LanguageSelection=1", "string CountryCode=US");
        output = s.Play("wait 10", "tap " + Boards + "box2", "wait 2.5", "show Canvas", "get ConstantData.isTracingMode", "get ConstantData.isCountLearningMode");
        Assert.Contains("  LetterSelection", Session.After(output, "wait 2.5"));
        Assert.Contains("sound: select Number (Audio/HI/select Number)", output);
        Assert.Equal("False", Session.Value(output, "ConstantData.isTracingMode"));
        Assert.Equal("True", Session.Value(output, "ConstantData.isCountLearningMode"));
    }

    [Fact]
    public void TouchNumberClosesOnBackPressedTwiceOrOnTheCloseButton()
    {
        var s = new Session();
        string output = s.Play("wait 10", "tap " + Boards + "box3", "wait 2.5", "show Canvas",
            "key Escape", "wait 0.5", "show Canvas/BackPressWarning", "key Escape", "wait 2", "show Canvas",
            "tap " + Boards + "box3", "wait 2.5", "tap Canvas/GameplayClose/Close_Right", "wait 2", "show Canvas");
        // The game screen is the slice after the 2.5 s wait and before the first Escape, so it
        // shows TouchNumberMode before any back press.
        string game = Session.After(Session.Until(output, "key Escape"), "wait 2.5");
        Assert.Contains("  TouchNumberMode", game);
        Assert.Contains("  GameplayClose", game);
        Assert.DoesNotContain("MainBack", game);
        // The trailing space keeps MainScreenParent, or any other name starting with MainScreen,
        // from matching.
        Assert.DoesNotContain("MainScreen ", game);
        // One Escape only raises the warning; the game closes on the second one.
        Assert.Contains("BackPressWarningText", Session.After(output, "show Canvas/BackPressWarning"));
        // Both exit paths must land on the same main screen. One is the slice after the second
        // Escape, up to the reopening of box3. The other is the slice after the close button.
        foreach (var back in new[] { Session.Until(Session.After(output, "key Escape"), "tap " + Boards + "box3"), Session.After(output, "tap Canvas/GameplayClose/Close_Right") })
        {
            string shown = Session.After(back, "show Canvas");
            Assert.DoesNotContain("TouchNumberMode", shown);
            Assert.DoesNotContain("GameplayClose", shown);
            Assert.Contains("MainBack", shown);
            Assert.Contains("box4 (650, 0) sprite=04", shown);
        }
        Session.NoError(output);
    }

    [Fact]
    public void BackKeyClosesAPopupThenQuitsFromTheMainScreen()
    {
        var s = new Session();
        // The first Escape must close the settings popup opened by the button. Only the second,
        // with no popup left, quits.
        string output = s.Play("wait 10", "tap Canvas/MainBack/Setting-Button", "wait 1", "key Escape", "wait 1", "show Canvas", "key Escape", "wait 1");
        string closed = Session.After(output, "show Canvas");
        Assert.DoesNotContain("GrownUPScreen", Session.Until(closed, "key Escape"));
        Assert.DoesNotContain("quit", Session.Until(output, "show Canvas"));
        // Anchoring on the whole three-command run selects the Escape that follows the show. The
        // check above already forbids a quit before it.
        Assert.Contains("quit", Session.After(output, "key Escape\n> wait 1\n> show Canvas"));
    }

    [Fact]
    public void SoundSettingsStopMusicPlaneAndEffectsAndSurviveARestart()
    {
        var s = new Session();
        // Reads whether the plane's AudioSource on the main screen is playing; it is reused in all
        // three runs.
        const string plane = "get " + Boards + "plane AudioSource.isPlaying";
        string output = s.Play("wait 10", "call AudioManager.SetBGMusicStatus false", plane, "get Canvas/BGMusic AudioSource.isPlaying",
            "call AudioManager.SetBtnSoundStatus false", "tap Canvas/MainBack/Setting-Button", "wait 1");
        // Cut before the BGMusic read, this is the plane's value, taken right after music was
        // switched off.
        Assert.Equal("False", Session.Value(Session.Until(output, "get Canvas/BGMusic"), "AudioSource.isPlaying"));
        Assert.Equal("False", Session.Value(output, "AudioSource.isPlaying"));
        // Button sounds were switched off before the settings tap, so that tap must make no click.
        Assert.DoesNotContain("sound: btnClick", output);

        // A second Play on the same Session with nothing re-enabled: plane, logo, background music
        // and clicks must all stay silent.
        output = s.Play("wait 10", plane, "tap Canvas/MainBack/Setting-Button", "wait 1");
        Assert.DoesNotContain("sound: plane", output);
        Assert.DoesNotContain("sound: logo", output);
        Assert.DoesNotContain("sound: Bg", output);
        Assert.DoesNotContain("sound: btnClick", output);
        Assert.Equal("False", Session.Value(output, "AudioSource.isPlaying"));

        // Re-enabling both settings brings the background music back. The plane must stay silent
        // while LionPopUp is active and play again once it is switched off.
        output = s.Play("wait 10", "call AudioManager.SetBGMusicStatus true", "call AudioManager.SetBtnSoundStatus true", "wait 1",
            "active Canvas/LionPopUp on", plane, "active Canvas/LionPopUp off", plane);
        Assert.Contains("sound: Bg", Session.Of(output, "call AudioManager.SetBGMusicStatus true"));
        Assert.Equal("False", Session.Value(Session.Until(output, "active Canvas/LionPopUp off"), "AudioSource.isPlaying"));
        Assert.Equal("True", Session.Value(output, "AudioSource.isPlaying"));
    }

    [Fact]
    public void LanguageButtonSwitchesTextAndVoicesAndIsKept()
    {
        var s = new Session();
        string output = s.Play("wait 10", "tap Canvas/MainBack/Language-Button", "show Canvas/MainBack/Language-Button",
            "get Canvas/MainScreenParent/MainScreen MainScreen.ChooseNumberSoundsPool");
        Assert.Contains("text=\"HI\"", output);
        Assert.Equal("ChooseNumberSounds-HI", Session.Value(output, "MainScreen.ChooseNumberSoundsPool"));

        // This run starts in HI, so the choice was kept. The fill-the-blank screen takes its
        // mode-name sound from the current locale and follows ChangeLocale while open.
        output = s.Play("wait 10", "show Canvas/MainBack/Language-Button", "tap " + Boards + "box4", "wait 2",
            "get Canvas/FillTheBlankMode FillTheBlankNum.ChooseModenameSound", "call LocaleManager LocaleManager.ChangeLocale EN",
            "get Canvas/FillTheBlankMode FillTheBlankNum.ChooseModenameSound", "call LocaleManager LocaleManager.ChangeLocale HI");
        Assert.Contains("text=\"HI\"", output);
        Assert.Equal("ModeName-HI", Session.Value(Session.Until(output, "call LocaleManager LocaleManager.ChangeLocale EN"), "FillTheBlankNum.ChooseModenameSound"));
        Assert.Equal("ModeName-EN", Session.Value(output, "FillTheBlankNum.ChooseModenameSound"));

        // The previous run ended in HI, so one more tap toggles back to EN and stores it under
        // Locale.
        output = s.Play("wait 10", "tap Canvas/MainBack/Language-Button", "show Canvas/MainBack/Language-Button");
        Assert.Contains("text=\"EN\"", output);
        Assert.Equal("EN", s.Prefs()["Locale"]);
    }

    [Fact]
    public void RewardsResetAfterADayBadgesAfterAWeekAndOldStickerListsAreCut()
    {
        var s = new Session();
        // Formats a past time in the invariant culture, the form in which FirstTime and
        // LastOpenedDay are seeded.
        string Ago(TimeSpan t) => (DateTime.Now - t).ToString(CultureInfo.InvariantCulture);
        // FirstTime is 25 hours old, past one day, so the stored gifts and stickers must be
        // emptied. LastOpenedDay is 8 days old, past a week, so MoreAppKidsClicked is removed and
        // WeekCount becomes 1.
        s.SetPrefs("string FirstTime=" + Ago(TimeSpan.FromHours(25)), "int IsNewDay=1", "string LastOpenedDay=" + Ago(TimeSpan.FromDays(8)),
            "int MoreAppKidsClicked=1", "int PastryPop=1", "int LanguageSelection=1", "string CountryCode=US");
        s.Write("GiftCollection.xml", "<ToyData><Toy name=\"5\" /></ToyData>");
        s.Write("StickerCollection.xml", "<StickerData><sticker name=\"1\" /></StickerData>");
        s.Play("wait 1");
        Assert.DoesNotContain("<Toy ", s.File("GiftCollection.xml"));
        Assert.DoesNotContain("<sticker", s.File("StickerCollection.xml"));
        Assert.False(s.Prefs().ContainsKey("MoreAppKidsClicked"));
        Assert.Equal("1", s.Prefs()["WeekCount"]);

        var fresh = new Session();
        // A new Session starts with 30 stickers named 1 to 30. After start 24 remain, so 30 − 24 =
        // 6 are dropped. Name 6 being gone while 7 stays shows they are cut from the front.
        fresh.Write("StickerCollection.xml", "<StickerData>" + string.Concat(Enumerable.Range(1, 30).Select(i => "<sticker name=\"" + i + "\" />")) + "</StickerData>");
        fresh.Play("wait 1");
        string stickers = fresh.File("StickerCollection.xml");
        // Splitting on the tag gives one more piece than there are stickers.
        Assert.Equal(24, stickers.Split("<sticker").Length - 1);
        Assert.DoesNotContain("name=\"6\"", stickers);
        Assert.Contains("name=\"7\"", stickers);
    }

    [Fact]
    public void ANarrowScreenAdaptsTheCanvas()
    {
        var s = new Session();
        // PlayWith passes launch options. On a 1024x768 screen the canvas match must be 0.7 and
        // the aspect result must start with 0.915.
        string narrow = s.PlayWith("--screen 1024x768", "get Canvas CanvasScaler.matchWidthOrHeight", "call AspectManager AspectManager.ChangeMainScreeAspect");
        Assert.Equal("0.7", Session.Value(narrow, "CanvasScaler.matchWidthOrHeight"));
        // 31 is the length of "ChangeMainScreeAspect returned " (21 letters plus 10), so what is
        // left is the returned number.
        Assert.StartsWith("0.915", narrow.Split('\n').First(l => l.StartsWith("ChangeMainScreeAspect returned ")).Substring(31));
        // Without the screen option the match is 0, the aspect method returns exactly 1 and the
        // lion scale factor starts with 1.18.
        string wide = s.Play("get Canvas CanvasScaler.matchWidthOrHeight", "call AspectManager AspectManager.ChangeMainScreeAspect", "get newLionScript.scaleFactor");
        Assert.Equal("0", Session.Value(wide, "CanvasScaler.matchWidthOrHeight"));
        Assert.Contains("ChangeMainScreeAspect returned 1\n", wide);
        Assert.StartsWith("1.18", Session.Value(wide, "newLionScript.scaleFactor"));
    }

    [Fact]
    public void SkyScrollsLeavesGoAndTheTweenSamplesMove()
    {
        var s = new Session();
        string output = s.Play("wait 10", "get Canvas/MainBack/sky RawImage.uvRect", "wait 1", "get Canvas/MainBack/sky RawImage.uvRect",
            "call Canvas Stack123.LeafAnimation", "wait 1.5", "show Canvas", "wait 1.3", "show Canvas",
            "active DOTweenSamples on", "wait 0.5", "get DOTweenSamples/CubeA Transform.position", "get DOTweenSamples/Cube Transform.position",
            "get XMLParser.xmlPath");
        // Takes the x offset from each uvRect reading. The one read a second later must be larger,
        // so the sky texture scrolls.
        var sky = output.Split('\n').Where(l => l.StartsWith("RawImage.uvRect")).Select(l => float.Parse(l.Split("x:")[1].Split(',')[0], CultureInfo.InvariantCulture)).ToList();
        Assert.True(sky[1] > sky[0]);
        // The leaves play their close and open sounds. They are shown 1.5 s after the call and
        // gone by 2.8 s.
        string leaves = Session.After(output, "call Canvas Stack123.LeafAnimation");
        Assert.Contains("sound: clip_close", leaves);
        Assert.Contains("sound: clip_open", leaves);
        Assert.Contains("  Leaves", Session.Until(leaves, "wait 1.3"));
        Assert.DoesNotContain("Leaves", Session.After(leaves, "wait 1.3"));
        // Half a second after the samples are activated, both cubes must have moved off the
        // origin.
        Assert.NotEqual("(0, 0, 0)", Session.Value(Session.Until(output, "get DOTweenSamples/Cube "), "Transform.position"));
        Assert.NotEqual("(0, 0, 0)", Session.Value(output, "Transform.position"));
        Assert.Equal("<LetterData />", Session.Value(output, "XMLParser.xmlPath").Trim());
    }
}
