/*
 * Drives the grown-up screens through Session and checks three things: the printed screen tree,
 * the prefs file and the saved XML files. The gate test uses a Live player, because it must read
 * the number words on screen before typing the answer. The other tests run the player in batches
 * and read what each batch saved, to check what the next start restores.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The parental gate, visible modes, tracing options, teach mode, report card and summary.
public class SettingsTests
{
    /// <summary>
    /// Indexed by digit, so `Array.IndexOf` turns a shown word back into its digit, and -1 means
    /// the word is not in the table.
    /// </summary>
    static readonly string[] English = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
    static readonly string[] Hindi = { "शून्य", "एक", "दो", "तीन", "चार", "पाँच", "छह", "सात", "आठ", "नौ" };
    /// <summary>
    /// The path prefix of the parental gate's elements.
    /// </summary>
    const string Gate = "Canvas/GrownUPScreen/MainContent/Container/";

    /// <summary>
    /// Opens the gate and reads the `text` of `txt_Number`, split at ", ". Example: "Four, One,
    /// Nine, Two" becomes [4, 1, 9, 2].
    /// </summary>
    static int[] OpenGate(Session.Live live, string[] words)
    {
        string shown = live.Do("tap Canvas/MainBack/Setting-Button", "wait 1", "show " + Gate + "txt_Number");
        // `[^)]*` skips the printed position in parentheses. If nothing matches, the empty group
        // splits into one -1, which the callers' checks reject.
        string text = Regex.Match(shown, "txt_Number \\([^)]*\\) text=\"([^\"]*)\"").Groups[1].Value;
        return text.Split(", ").Select(w => System.Array.IndexOf(words, w)).ToArray();
    }

    [Fact]
    public void TheGateOpensSettingsOnlyForTheDigitsItSpells()
    {
        using (var live = new Session().Start())
        {
            // Gives the intro time to end, since StartTests shows the boards ignore taps before
            // that.
            live.Do("wait 10");
            var digits = OpenGate(live, English);
            Assert.Equal(4, digits.Length);
            Assert.DoesNotContain(-1, digits);
            // Each key is the spelled digit plus one, mod 10, so every key differs from the
            // spelled digit. For [4, 1, 9, 2] the keys are Alpha5, Alpha2, Alpha0 and Alpha3, and
            // the input shows "5203".
            string wrong = live.Do(digits.Select(d => "key Alpha" + (d + 1) % 10).Append("wait 1").Append("show Canvas").ToArray());
            Assert.Contains("InputText (0, 0) text=\"" + string.Concat(digits.Select(d => (d + 1) % 10)) + "\"", wrong);
            Assert.DoesNotContain("Setting_Screen", wrong);
            // One Backspace per typed digit should leave the input empty.
            string erased = live.Do("key Backspace", "key Backspace", "key Backspace", "key Backspace", "show " + Gate + "InputBg");
            Assert.Contains("InputText (0, 0) text=\"\"", erased);
            // Tapping the on-screen buttons in the spelled order must open `Setting_Screen`. The
            // two-space indent matches a direct child of Canvas in the printed tree.
            string opened = live.Do(digits.Select(d => "tap " + Gate + "Btn" + d).Append("wait 1").Append("show Canvas").ToArray());
            Assert.Contains("  Setting_Screen", opened);
            // Checking only the part after the last `show` keeps the gate from earlier output out
            // of the check.
            Assert.DoesNotContain("GrownUPScreen", Session.After(opened, "show Canvas"));
        }
        var hindi = new Session();
        // Prefs in the same "type Key=value" form the player saves, so this run starts in the
        // Hindi locale.
        hindi.SetPrefs("string Locale=HI", "int LanguageSelection=1", "string CountryCode=US");
        using (var live = hindi.Start())
        {
            live.Do("wait 10");
            Assert.DoesNotContain(-1, OpenGate(live, Hindi));
            // Close leaves the gate without opening settings. The dark backdrop must be gone and
            // the main boards shown again.
            string closed = live.Do("tap " + Gate + "Close", "wait 1", "show Canvas");
            Assert.DoesNotContain("GrownUPScreen", Session.After(closed, "show Canvas"));
            Assert.DoesNotContain("Black-bg", closed);
            Assert.Contains("box4", closed);
        }
    }

    [Fact]
    public void VisibleModesKeepOneModeOnAndAreSaved()
    {
        var s = new Session();
        const string modes = "Canvas/VisibleMode/MainContent/";
        // A short first run lets the player create `reportcardsetting.xml`, which is then edited
        // so that only tracing, touch-number and fill-the-blank are on.
        s.Play("wait 1");
        s.Write("reportcardsetting.xml", s.File("reportcardsetting.xml").Replace("<IsCountingMode>on", "<IsCountingMode>off"));
        // Tracing and TouchNumber are switched off in turn. FillTheBlank is then toggled while it
        // is the last mode on.
        string output = s.Play("wait 10", "spawn UIPrefeb/VisibleMode", "wait 1", "show Canvas/VisibleMode",
            "toggle " + modes + "Tracing", "toggle " + modes + "TouchNumber", "show Canvas/VisibleMode", "toggle " + modes + "FillTheBlank",
            "tap " + modes + "Close", "wait 1", "show Canvas");
        string first = Session.Until(output, "toggle " + modes + "Tracing");
        Assert.Contains("Tracing (0, 0) isOn=true", first);
        Assert.Contains("Counting (0, 0) isOn=false", first);
        // With only FillTheBlank on, its toggle is locked, so the later toggle has no effect and
        // the mode stays on, as the saved XML confirms.
        Assert.Contains("FillTheBlank (0, 0) isOn=true interactable=false", output);
        Assert.Contains("  Setting_Screen", Session.After(output, "show Canvas"));
        Assert.DoesNotContain("VisibleMode", Session.After(output, "show Canvas"));
        string saved = s.File("reportcardsetting.xml");
        Assert.Contains("<IsTracingMode>off", saved);
        Assert.Contains("<IsTouchNumMode>off", saved);
        Assert.Contains("<IsFillBlankMode>on", saved);

        // The next start builds one board from the saved modes and shifts the board parent, as
        // StartTests shows for other counts.
        output = s.Play("wait 10", "show Canvas/MainScreenParent");
        Assert.Contains("MainScreenParent (131, 0)", output);
        Assert.Contains("box1 (-130, 0) sprite=04", output);
        Assert.DoesNotContain("box2", Session.After(output, "show Canvas/MainScreenParent"));
    }

    [Fact]
    public void TracingOptionsAreKeptAndShownAgain()
    {
        var s = new Session();
        const string contain = "Canvas/TraceMode/MainContent/BackGround/Contain/";
        // Both checkmarks are toggled and Button3 sets the repeat count. The screen is then closed
        // and spawned again, to see whether it shows the stored choices.
        string output = s.Play("wait 10", "spawn UIPrefeb/TraceMode", "wait 1", "toggle " + contain + "ShowModel_Parent/CheckMark-Toggle",
            "toggle " + contain + "AllowStopBtwnPoints_Parent/CheckMark-Toggle", "tap " + contain + "RepeatTracing_Parent/BtnContainer/Button3",
            "get ConstantData.IsShowModel", "get ConstantData.StopBtwn", "tap Canvas/TraceMode/MainContent/Back", "wait 1",
            "spawn UIPrefeb/TraceMode", "wait 1", "show Canvas/TraceMode");
        Assert.Equal("False", Session.Value(output, "ConstantData.IsShowModel"));
        Assert.Equal("False", Session.Value(output, "ConstantData.StopBtwn"));
        var prefs = s.Prefs();
        // The pref key is `IsShowMode`, while the runtime field is `ConstantData.IsShowModel`.
        Assert.Equal("0", prefs["IsShowMode"]);
        Assert.Equal("0", prefs["StopBtwn"]);
        Assert.Equal("3", prefs["RepeatNumber"]);
        string shown = Session.After(output, "show Canvas/TraceMode");
        // Both toggles come back off, and the chosen repeat button keeps its selected sprite.
        Assert.Equal(2, Regex.Matches(shown, "CheckMark-Toggle \\(0, 0\\) isOn=false").Count);
        Assert.Contains("Button3 (0, 0) sprite=greenSelectionBox", shown);

        // A fresh start must load the option from prefs, not keep a runtime value.
        output = s.Play("wait 10", "get ConstantData.IsShowModel", "get ConstantData.StopBtwn");
        Assert.Equal("False", Session.Value(output, "ConstantData.IsShowModel"));
    }

    [Fact]
    public void TeachModeSavesTheSortedPicksAndRestoresThem()
    {
        var s = new Session();
        const string screen = "Canvas/TeachMode/MainContent/BackGround/";
        const string pick = "tap " + screen + "LetterContainer/btn";
        // Picks 7, 2 and 5, then taps 5 twice. The first extra tap clears 5 and the second picks
        // it again. Shows around the toggle record the Start button's state.
        string output = s.Play("wait 10", "spawn UIPrefeb/TeachMode", "wait 1", pick + "7", "wait 0.1", pick + "2", "wait 0.1", pick + "5", "wait 0.1",
            pick + "5", "wait 0.1", "show " + screen + "LetterContainer/btn5", pick + "5", "wait 0.1", "show " + screen + "Bottom-transparentBox",
            "toggle " + screen + "Bottom-transparentBox/Toggle", "show " + screen + "Bottom-transparentBox",
            "tap " + screen + "Bottom-transparentBox/Start-Button", "wait 2", "show Canvas");
        // Only the output of the `show` for btn5, cut at the next tap, is checked, so 5 must be
        // unselected at that moment.
        Assert.DoesNotContain("SelectedLetter", Session.Until(Session.After(output, "show " + screen + "LetterContainer/btn5"), "tap"));
        // Both states of Start-Button appear across the shows taken around the toggle.
        Assert.Contains("Start-Button (0, 0) interactable=false", output);
        Assert.Contains("Start-Button (0, 0) interactable=true", output);
        // Saved in ascending order with a trailing '/', whatever order they were picked in.
        Assert.Equal("2/5/7/", s.Prefs()["SelectedNumber"]);
        Assert.Equal("1", s.Prefs()["teachmode"]);
        string after = Session.After(output, "wait 2");
        Assert.Contains("  LetterSelection", after);
        Assert.DoesNotContain("TeachMode", after);

        // A new run must show the three saved picks, and toggling again turns the stored flag back
        // to "0".
        output = s.Play("wait 10", "spawn UIPrefeb/TeachMode", "wait 1", "show Canvas/TeachMode", "toggle " + screen + "Bottom-transparentBox/Toggle",
            "tap Canvas/TeachMode/MainContent/Back", "wait 1");
        Assert.Equal(3, Regex.Matches(Session.Until(Session.After(output, "show Canvas/TeachMode"), "toggle"), "SelectedLetter").Count);
        Assert.Equal("0", s.Prefs()["teachmode"]);
    }

    /// <summary>
    /// Four records in file order 5, 7, 3, 8, each with a later date. Record 5 holds two strokes of
    /// three and two points, and record 8 holds one stroke of one point.
    /// </summary>
    const string Records = @"<Resources>
  <Character Name=""5"" date=""10-12-2026"" time=""10:00:00 AM"" mode=""tracing"">
    <LineID><Point X=""1"" Y=""2"" Z=""0"" /><Point X=""1.5"" Y=""2.5"" Z=""0"" /><Point X=""2"" Y=""3"" Z=""0"" /></LineID>
    <LineID><Point X=""4"" Y=""4"" Z=""0"" /><Point X=""5"" Y=""5"" Z=""0"" /></LineID>
  </Character>
  <Character Name=""7"" date=""11-12-2026"" time=""11:00:00 AM"" mode=""FillBlank"" />
  <Character Name=""3"" date=""12-12-2026"" time=""12:00:00 PM"" mode=""TouchNumber"" />
  <Character Name=""8"" date=""13-12-2026"" time=""09:00:00 AM"" mode=""tracing""><LineID><Point X=""8"" Y=""8"" Z=""0"" /></LineID></Character>
</Resources>";

    [Fact]
    public void ReportCardListsTheRecordsNewestFirstAndDeletesThemAll()
    {
        var s = new Session();
        s.SetPrefs("string Locale=HI", "int LanguageSelection=1", "string CountryCode=US");
        // No records have been written yet, so the card shows its empty notice.
        string output = s.Play("wait 10", "spawn UIPrefeb/ReportCard", "wait 1", "show Canvas/ReportCard");
        Assert.Contains("NoReportFound", output);

        s.Write("Tracing_Data.xml", Records);
        output = s.Play("wait 10", "spawn UIPrefeb/ReportCard", "wait 1", "show Canvas/ReportCard/MainContent/ListOfTracedNumber",
            "tap Canvas/ReportCard/MainContent/BackGround/Delete-Button", "tap Canvas/ReportCard/DeleteAllPopUP/Yes", "wait 1", "show Canvas/ReportCard");
        // Each row prints its mode, number and date on consecutive lines, and one match captures
        // all three. `Until` "tap" limits the search to the list shown before deleting.
        var rows = Regex.Matches(Session.Until(Session.After(output, "show Canvas/ReportCard/MainContent/ListOfTracedNumber"), "tap"),
            @"mode \(0, 0\) text=""([^""]*)""\n\s+TracedNumber \(0, 0\) text=""(\d+)""\n\s+Date \(0, 0\) text=""([^""]*)""");
        // Newest first, which is the reverse of file order here.
        Assert.Equal(new[] { "8", "3", "7", "5" }, rows.Select(m => m.Groups[2].Value));
        Assert.Equal(new[] { "ट्रेसिंग", "नंबर छुओ", "खाली जगह भरो", "ट्रेसिंग" }, rows.Select(m => m.Groups[1].Value));
        // The third row is record 7, and its date and time are joined by a literal backslash and
        // "n", not a line break.
        Assert.Equal("11-12-2026 \\n 11:00:00 AM", rows[2].Groups[3].Value);
        string deleted = Session.After(output, "show Canvas/ReportCard");
        Assert.Contains("NoReportFound", deleted);
        Assert.DoesNotContain("TracedNumber (0, 0) text=", deleted);
        // Delete-all keeps the file but removes every record from it.
        Assert.DoesNotContain("<Character", s.File("Tracing_Data.xml"));
    }

    [Fact]
    public void SummaryReplaysTheStrokesStepsThroughTracingsAndDeletes()
    {
        var s = new Session();
        // The first run creates the data folder and files before the records are written in.
        s.Play("wait 1");
        // Records of other modes under the same names stand before each tracing one.
        s.Write("Tracing_Data.xml", Records.Replace("Name=\"7\"", "Name=\"8\"").Replace("<Resources>", "<Resources><Character Name=\"5\" date=\"09-12-2026\" time=\"09:00:00 AM\" mode=\"FillBlank\" />"));
        // Reads the points of the first `a` line, so only the first stroke of a record is
        // compared.
        const string points = "get Canvas/ReportCardSummary/LetterSelected1/a LineRenderer.positions";
        // Opens record 5. Prev reaches tracing record 8 and Next returns to 5, passing over the
        // records of other modes that share those names. Delete then removes the record being
        // shown.
        string output = s.Play("wait 10", "spawn UIPrefeb/ReportCard", "wait 1", "tap Canvas/ReportCard/MainContent/ListOfTracedNumber/TracedContent/5",
            "wait 4", "show Canvas/ReportCardSummary", points,
            "tap Canvas/ReportCardSummary/PrevButton", "wait 2", points, "tap Canvas/ReportCardSummary/NextButton", "wait 4", points,
            "tap Canvas/ReportCardSummary/Delete", "tap Canvas/ReportCardSummary/QuitPopUP/Yes", "wait 1", "show Canvas");
        // Two `a` entries at four-space indent, one for each stroke of record 5.
        Assert.Equal(2, Regex.Matches(Session.Until(Session.After(output, "show Canvas/ReportCardSummary"), "get"), "    a ").Count);
        // Each `get` prints "LineRenderer.positions = [...]", and the part after " = " is kept.
        var replays = output.Split('\n').Where(l => l.StartsWith("LineRenderer.positions")).Select(l => l.Split(" = ")[1]).ToList();
        Assert.Equal(new[] { "[(1, 2, 0), (1.5, 2.5, 0), (2, 3, 0)]", "[(8, 8, 0)]", "[(1, 2, 0), (1.5, 2.5, 0), (2, 3, 0)]" }, replays);
        string back = Session.After(output, "show Canvas");
        Assert.Contains("  ReportCard", back);
        Assert.DoesNotContain("ReportCardSummary", back);
        string file = s.File("Tracing_Data.xml");
        // Only the tracing record for 5 is removed. The fill-blank record with the same name and
        // the records named 8 stay.
        Assert.DoesNotContain("Name=\"5\" date=\"10-12-2026\"", file);
        Assert.Contains("Name=\"5\" date=\"09-12-2026\"", file);
        Assert.Contains("Name=\"8\"", file);
        Session.NoError(output);
    }
}
