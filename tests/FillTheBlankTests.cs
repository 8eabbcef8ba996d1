/*
 * Drives the fill-the-blank number game through a Session, which runs scripted commands (wait,
 * tap, key, show, get, set, call, active) and returns what they print as text. Most tests open the
 * mode by tapping box4 on the main screen. They read the board and the balloon numbers out of a
 * show listing with regular expressions, work out the missing number and tap balloons by their
 * path. Assertions then check that printed state, the animation names read off the lion and the
 * bee, and the XML files the game writes into the session's data folder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Fill the blank, its rewards, the gift box and the lion.
public class FillTheBlankTests
{
    /// <summary>
    /// Path of the mode's root object, from which the balloon paths and the show commands are
    /// built.
    /// </summary>
    const string Game = "Canvas/FillTheBlankMode";
    /// <summary>
    /// Command that taps the Next button on the gameplay close bar; several tests read or set
    /// CloseAnim.CanNext before using it.
    /// </summary>
    const string Next = "tap Canvas/GameplayClose/NextButton";

    /// <summary>
    /// Waits through start-up, opens the mode from box4 on the main screen and gives it 5 s to lay
    /// out its first round; callers dispose the returned Live with using.
    /// </summary>
    static Session.Live StartGame(Session s)
    {
        var live = s.Start();
        live.Do("wait 10", "tap Canvas/MainScreenParent/MainScreen/box4", "wait 5");
        return live;
    }

    // The four board slots and the number on each balloon.
    static (List<string> board, Dictionary<string, int> balloons) Read(Session.Live live)
    {
        string shown = live.Do("show " + Game);
        // Takes the text of each BlankSpace entry in listing order, so the list reads like 5, 6,
        // ?, 8.
        var board = Regex.Matches(shown, @"BlankSpace\d \([^)]*\) text=""([^""]*)""").Select(m => m.Groups[1].Value).ToList();
        // A balloon's number sits on its NumberOnBaloon child, printed on the line after the
        // Balloon line, so the pattern spans the newline; the result maps a name such as Balloon2
        // to its number, such as 7.
        var balloons = Regex.Matches(shown, @"(Balloon\d) .*\n\s+NumberOnBaloon \([^)]*\) text=""(\d+)""").ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
        return (board, balloons);
    }

    /// <summary>
    /// Works from the first slot, or from the second when the hole comes first: 5, 6, ?, 8 has its
    /// hole at 2, so the answer is 5 + 2 = 7; ?, 4, 5, 6 gives 4 − 1 = 3, so the answer is 3 + 0 =
    /// 3. It expects exactly one ? among consecutive numbers.
    /// </summary>
    static int Answer(List<string> board)
    {
        int hole = board.IndexOf("?");
        int first = hole == 0 ? int.Parse(board[1]) - 1 : int.Parse(board[0]);
        return first + hole;
    }

    /// <summary>
    /// Each balloon sits in its own parent under BloonContainer, so Tap("Balloon2") gives tap
    /// Canvas/FillTheBlankMode/BloonContainer/Balloon2Parent/Balloon2.
    /// </summary>
    static string Tap(string balloon) { return "tap " + Game + "/BloonContainer/" + balloon + "Parent/" + balloon; }

    /// <summary>
    /// Taps the balloon that carries the right number, checks the output for errors and returns the
    /// number as text, for tests that look for it in the record file; First throws if no balloon
    /// carries that number.
    /// </summary>
    static string AnswerRound(Session.Live live)
    {
        var (board, balloons) = Read(live);
        int answer = Answer(board);
        Session.NoError(live.Do(Tap(balloons.First(b => b.Value == answer).Key), "wait 10"));
        return answer.ToString();
    }

    [Fact]
    public void ARoundIsFilledOnlyByTheRightBalloonAndThenRecorded()
    {
        var s = new Session();
        using var live = StartGame(s);
        var (board, balloons) = Read(live);
        Assert.Equal(1, board.Count(b => b == "?"));
        int answer = Answer(board);
        // Rebuilds the four numbers from the answer and the hole's place: answer 7 with its hole
        // at index 2 gives 5, 6, 7, 8, which must equal the board once the hole is filled.
        var run = Enumerable.Range(answer - board.IndexOf("?"), 4).ToList();
        // The run starts between 1 and 17, so its last number is at most 20.
        Assert.InRange(run[0], 1, 17);
        Assert.Equal(run.Select(n => n.ToString()), board.Select((b, i) => b == "?" ? run[i].ToString() : b));
        Assert.Equal(4, balloons.Values.Distinct().Count());
        Assert.Contains(answer, balloons.Values);
        // The balloons are either all single-digit or all two-digit, matching the answer.
        Assert.All(balloons.Values, n => Assert.Equal(answer < 10, n < 10));

        // A wrong balloon makes the lion say no for about a second and then go back to Idle; the
        // hole stays and no record file appears.
        string wrong = live.Do(Tap(balloons.First(b => b.Value != answer).Key), "wait 0.5", "get Canvas/Lion SkeletonAnimation.AnimationName",
            "wait 1", "get Canvas/Lion SkeletonAnimation.AnimationName");
        Assert.Equal("Saying_No", Session.Value(Session.Until(wrong, "wait 1"), "SkeletonAnimation.AnimationName"));
        Assert.Equal("Idle", Session.Value(wrong, "SkeletonAnimation.AnimationName"));
        Assert.Contains("?", Read(live).board);
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(s.Data, "Tracing_Data.xml")));

        // The right balloon fills the board and adds a FillBlank record named by the number and
        // dated day-month-year.
        live.Do(Tap(balloons.First(b => b.Value == answer).Key), "wait 6");
        Assert.Equal(run.Select(n => n.ToString()), Read(live).board);
        var record = Regex.Match(s.File("Tracing_Data.xml"), @"<Character Name=""(\d+)"" date=""\d\d-\d\d-\d{4}"" time=""[^""]+"" mode=""FillBlank"" />");
        Assert.Equal(answer.ToString(), record.Groups[1].Value);
        // Four seconds later Next may be used, and the button sits at (-65.5, -4).
        string next = live.Do("wait 4", "get Canvas/GameplayClose CloseAnim.CanNext", "show Canvas/GameplayClose");
        Assert.Equal("True", Session.Value(next, "CloseAnim.CanNext"));
        Assert.Contains("NextButton (-65.5, -4)", next);
    }

    [Fact]
    public void NextLeadsToGoodJobStickerAndGiftBoxByTheRoundCount()
    {
        // Rewards follow the round count: the first and third rounds show GoodJob inside the mode,
        // the second shows the sticker screen in place of the mode, and the fourth shows the gift
        // box, after which the count is back at 0.
        var s = new Session();
        using var live = StartGame(s);
        var firstBoard = Read(live).board;
        AnswerRound(live);
        string goodJob = live.Do(Next, "wait 2", "show Canvas");
        Assert.Contains("GoodJob", goodJob);
        Assert.DoesNotContain("SmallBoard", goodJob);
        Assert.DoesNotContain("BloonContainer", goodJob);

        // From GoodJob, Next brings in a new board only once CanNext is true again, and that board
        // must differ from the first.
        string again = live.Do("wait 2", "get Canvas/GameplayClose CloseAnim.CanNext", Next, "wait 8");
        Assert.Equal("True", Session.Value(again, "CloseAnim.CanNext"));
        var secondBoard = Read(live).board;
        Assert.Contains("?", secondBoard);
        Assert.NotEqual(firstBoard, secondBoard);

        AnswerRound(live);
        string sticker = live.Do(Next, "wait 1", "show Canvas");
        Assert.Contains("  StickerCollect", sticker);
        Assert.DoesNotContain("FillTheBlankMode", sticker);
        // The sticker screen's own script would bring the Next button back.
        string fourth = live.Do("wait 1", "set Canvas/GameplayClose CloseAnim.CanNext true", Next, "wait 8", "show Canvas", "get FillTheBlankNum.filledNumCount");
        Assert.DoesNotContain("StickerCollect", fourth);
        Assert.Equal("4", Session.Value(fourth, "FillTheBlankNum.filledNumCount"));
        Assert.Contains("?", Read(live).board);

        AnswerRound(live);
        // The show taken between the two Next taps must list GoodJob, and the count reads 6 once
        // the next board is in.
        string fifth = live.Do(Next, "wait 2", "show Canvas/FillTheBlankMode", "wait 2", Next, "wait 8", "get FillTheBlankNum.filledNumCount");
        Assert.Contains("  GoodJob", Session.Of(fifth, "show Canvas/FillTheBlankMode"));
        Assert.Equal("6", Session.Value(fifth, "FillTheBlankNum.filledNumCount"));
        AnswerRound(live);
        string gift = live.Do(Next, "wait 1", "show Canvas");
        Assert.Contains("  GiftBox", gift);
        Assert.DoesNotContain("FillTheBlankMode", gift);
        // Not tapped: the box opens by itself after 5 s.
        string opened = live.Do("wait 5.5", "get Canvas/GameplayClose CloseAnim.CanNext", "get Canvas/GiftBox/balloon-test GameObject.activeSelf",
            "wait 9", "get ParticleSpawner/balloon-test GameObject.activeSelf", "get Canvas/GiftBox/balloon GameObject.activeSelf");
        Assert.Contains("sound: TapGift", opened);
        Assert.Equal("True", Session.Value(opened, "CloseAnim.CanNext"));
        // Keeps the three activeSelf readings in order: the GiftBox balloon-test at 5.5 s, then 9
        // s later the ParticleSpawner copy inactive and the GiftBox balloon active.
        var pooled = opened.Split('\n').Where(l => l.StartsWith("GameObject.activeSelf")).ToList();
        Assert.Equal(new[] { "GameObject.activeSelf = True", "GameObject.activeSelf = False", "GameObject.activeSelf = True" }, pooled);

        string after = live.Do(Next, "wait 6", "show Canvas", "get FillTheBlankNum.filledNumCount", "get ParticleSpawner/balloon GameObject.activeSelf");
        Assert.DoesNotContain("GiftBox", after);
        Assert.Equal("0", Session.Value(after, "FillTheBlankNum.filledNumCount"));
        Assert.Equal("False", Session.Value(after, "GameObject.activeSelf"));
        // Opening the gift stores a toy numbered 1 to 24 in GiftCollection.xml.
        var toy = Regex.Match(s.File("GiftCollection.xml"), @"<Toy name=""(\d+)"" />");
        Assert.InRange(int.Parse(toy.Groups[1].Value), 1, 24);
        Assert.Contains("?", Read(live).board);
        // The error check runs once over all the gathered output.
        Session.NoError(goodJob + again + sticker + fourth + fifth + gift + opened + after);
    }

    [Fact]
    public void BackTwiceOnARewardClosesTheGameAndStepsTheCount()
    {
        using var live = StartGame(new Session());
        // A count of 2 puts Next on the sticker reward; two Escapes 0.3 s apart leave it for the
        // main screen, and the count reads 4.
        string sticker = live.Do("set FillTheBlankNum.filledNumCount 2", "set Canvas/GameplayClose CloseAnim.CanNext true", Next, "wait 2",
            "key Escape", "wait 0.3", "key Escape", "wait 2", "show Canvas", "get FillTheBlankNum.filledNumCount");
        Assert.Equal("4", Session.Value(sticker, "FillTheBlankNum.filledNumCount"));
        Assert.DoesNotContain("StickerCollect", Session.After(sticker, "show Canvas"));
        Assert.Contains("box4", sticker);

        // Reopens the game and sets the count to 6 so that Next shows the gift box, taps the gift,
        // then leaves with two Escapes; the count goes back to 0.
        string gift = live.Do("tap Canvas/MainScreenParent/MainScreen/box4", "wait 5", "set FillTheBlankNum.filledNumCount 6",
            "set Canvas/GameplayClose CloseAnim.CanNext true", Next, "wait 1.5", "tap Canvas/GiftBox/GiftBox/gift_box_anim_rect", "wait 3.5",
            "key Escape", "wait 0.3", "key Escape", "wait 2", "show Canvas", "get FillTheBlankNum.filledNumCount");
        Assert.Contains("sound: TapGift", Session.Of(gift, "tap Canvas/GiftBox/GiftBox/gift_box_anim_rect"));
        Assert.Equal("0", Session.Value(gift, "FillTheBlankNum.filledNumCount"));
        Assert.DoesNotContain("GiftBox", Session.After(gift, "show Canvas"));
        Assert.Contains("box4", gift);
        Session.NoError(sticker + gift);
    }

    [Fact]
    public void RecordsAreKeptToFiftyAndOnlyWhenTheReportCardIsOn()
    {
        var s = new Session();
        s.Play("wait 1");
        // Seeds the record file with 50 older TouchNumber entries; after one round it still holds
        // 50, with old1 dropped and the new number added.
        s.Write("Tracing_Data.xml", "<Resources>" + string.Concat(Enumerable.Range(1, 50).Select(i => "<Character Name=\"old" + i + "\" date=\"01-01-2026\" time=\"10:00:00 AM\" mode=\"TouchNumber\" />")) + "</Resources>");
        using (var live = StartGame(s))
        {
            string answer = AnswerRound(live);
            string file = s.File("Tracing_Data.xml");
            Assert.Equal(50, Regex.Matches(file, "<Character").Count);
            Assert.DoesNotContain("\"old1\"", file);
            Assert.Contains("Name=\"" + answer + "\"", file);
        }

        var off = new Session();
        off.Play("wait 1");
        // Turns report cards off in the settings file the first run left behind, so a right answer
        // must write no record file.
        off.Write("reportcardsetting.xml", off.File("reportcardsetting.xml").Replace("<GenerateReportcard>on", "<GenerateReportcard>off"));
        using (var live = StartGame(off))
        {
            AnswerRound(live);
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(off.Data, "Tracing_Data.xml")));
        }
    }

    [Fact]
    public void CloseButtonOrBackTwiceReturnsToTheMainScreen()
    {
        var s = new Session();
        using var live = StartGame(s);
        // Tries the Close_Right button, then two Escapes 0.3 s apart; each must bring back the
        // main screen with box4 and an idle lion, and the game is reopened for the next try.
        foreach (var close in new[] { new[] { "tap Canvas/GameplayClose/Close_Right" }, new[] { "key Escape", "wait 0.3", "key Escape" } })
        {
            string shown = Session.After(live.Do(close.Concat(new[] { "wait 2", "show Canvas", "get Canvas/Lion SkeletonAnimation.AnimationName" }).ToArray()), "wait 2");
            Assert.DoesNotContain("FillTheBlankMode", shown);
            Assert.DoesNotContain("GameplayClose", shown);
            Assert.Contains("box4 (650, 0) sprite=04", shown);
            Assert.Equal("Idle", Session.Value(shown, "SkeletonAnimation.AnimationName"));
            Session.NoError(shown);
            live.Do("tap Canvas/MainScreenParent/MainScreen/box4", "wait 5");
        }
    }

    [Fact]
    public void TheLionsAnimationsChainAsWritten()
    {
        using var live = new Session().Start();
        const string name = "get Canvas/Lion SkeletonAnimation.AnimationName";
        // Gathers the value after " = " from each AnimationName reading, joined by commas, so a
        // chain reads like Idle,Idle_EB.
        string Names(params string[] commands) => string.Join(",", live.Do(commands).Split('\n').Where(l => l.StartsWith("SkeletonAnimation.AnimationName")).Select(l => l.Split(" = ")[1]));

        // Makes the lion active before any of its methods is called.
        live.Do("active Canvas/Lion on", "wait 0.1");
        // Each expected string lists the lion's animation at each reading, in order; for
        // IdolOnBack that is Idle at 0.5 s and at 4.5 s, then Idle_EB, Idle_New and Idle one
        // second apart.
        Assert.Equal("Idle,Idle,Idle_EB,Idle_New,Idle", Names("call Canvas/Lion LionScriptGamePlay.IdolOnBack", "wait 0.5", name, "wait 4", name, "wait 1", name, "wait 1", name, "wait 1", name));
        Assert.Equal("Blowing_Whistle,Dance_Pose,Dance_Loop,Dance_Loop,Dance_Loop_EB", Names("call Canvas/Lion LionScriptGamePlay.OnCompleteAnimation", "wait 0.5", name, "wait 1", name, "wait 1", name, "wait 1", name, "wait 1", name));
        Assert.Equal("Happy_Jumping,Dance_Pose", Names("call Canvas/Lion LionScriptGamePlay.TouchHappyJumping", "wait 0.5", name, "wait 1", name));
        // CountingSound 1 2 gives Clapping and then Idle 1.2 s later; CountingSound 2 2 gives
        // Dance_Step.
        Assert.Equal("Clapping,Idle,Dance_Step", Names("call Canvas/Lion LionScriptGamePlay.IdolOnBack", "wait 0.5", "call Canvas/Lion LionScriptGamePlay.CountingSound 1 2", name,
            "wait 1.2", name, "call Canvas/Lion LionScriptGamePlay.CountingSound 2 2", name));
        Assert.Equal("Running_Animation,Showing_Alphabets,Idle", Names("call Canvas/Lion LionScriptGamePlay.TrasactionScreen", "wait 0.7", name, "wait 3.5", name, "wait 1", name));

        const string bee = "get Canvas/MainBack/Bee SkeletonAnimation.AnimationName";
        // The bee shows each call's animation, then Idle a second later.
        Assert.Equal("Saying_No,Idle,Happy,Idle", Names("call Canvas/MainBack/Bee BeeSpineAnimation.SayNo", "wait 0.5", bee, "wait 1", bee,
            "call Canvas/MainBack/Bee BeeSpineAnimation.Happy", "wait 0.5", bee, "wait 1", bee));
    }
}
