/*
 * Checks the more-apps screen, which opens only when its button is held long enough. Live sessions
 * keep running between Do calls, so one test can step through holds, tabs, previews and closing in
 * order. Launch options mark packages as installed or the device as offline. The tests read store
 * links and share requests from the url: and share: lines of the transcript.
 */
using System.Linq;
using Xunit;

// More apps, its game previews, "why it's free", and sharing.
public class MoreAppsTests
{
    /// <summary>
    /// Hold and Release call the main screen's pointer handlers directly, so each hold lasts as
    /// long as the wait between them.
    /// </summary>
    const string Hold = "call Canvas/MainScreenParent/MainScreen MainScreen.OnMoreAppBtnPointerDown";
    const string Release = "call Canvas/MainScreenParent/MainScreen MainScreen.OnMoreAppBtnPointerUp";
    const string Screen = "Canvas/MoreApps/MainContent/BackGround/";
    /// <summary>
    /// The game's own store page, expected at the end of the shared texts.
    /// </summary>
    const string Link = "https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing";

    [Fact]
    public void HoldingTheButtonOpensMoreAppsAndItsTabs()
    {
        var s = new Session();
        // The session ends when live is disposed. The listed package counts as installed for the
        // store buttons.
        using var live = s.Start("--installed com.lannolin.tap.blast.match3.puzzle");
        live.Do("wait 10");
        // A 1 s hold is too short: MoreApps and Loading1 stay hidden and Loading2's fill stays at
        // 0.
        string early = live.Do(Hold, "wait 1", Release, "wait 3", "show Canvas", "get Canvas/MainBack/MoreApps/Loading2 Image.fillAmount");
        Assert.DoesNotContain("\n  MoreApps (", early);
        Assert.DoesNotContain("Loading1 (", early);
        Assert.Equal("0", Session.Value(early, "Image.fillAmount"));
        // Pressed again right after a release: the new hold has its own 3 s.
        string repressed = live.Do(Hold, "wait 1", Release, "wait 0.1", Hold, "wait 2.5", "get Stack123.Stack", Release, "wait 1");
        // The two holds add up to 3.5 s, but neither reaches 3 s, so the stack still holds only
        // the main screen.
        Assert.Equal("[MainScreen]", Session.Value(repressed, "Stack123.Stack"));

        // 3.2 s passes the hold time, and the kids tab is the one shown first.
        string opened = live.Do(Hold, "wait 3.2", Release, "wait 1", "show Canvas/MoreApps");
        Assert.Contains("KidsGames", opened);
        Assert.DoesNotContain("ParentGames", opened);
        string parents = live.Do("tap " + Screen + "ParentTab", "wait 1", "show " + Screen + "ParentGames", "show Canvas/MainBack/MoreApps",
            "tap " + Screen + "ParentGames/FruitCubeBlast/PlayNow", "wait 1");
        // Only the installed package's button reads Play Now; the other two offer Install Now.
        Assert.Equal(new[] { "Install Now", "Play Now", "Install Now" },
            parents.Split('\n').Where(l => l.Contains("Text (0, 0) text=")).Select(l => l.Split('"')[1]));
        Assert.DoesNotContain("AlertMoreApps", Session.After(parents, "show Canvas/MainBack/MoreApps"));
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.lannolin.tap.blast.match3.puzzle", parents);
        // Both clicked flags must be saved by this point.
        Assert.Equal("1", s.Prefs()["MoreAppParentClicked"]);
        Assert.Equal("1", s.Prefs()["MoreAppKidsClicked"]);

        // Five Next taps bring the preview back to MathKids. Two Prev taps from there land on
        // AbcSpelling, and Download opens that game's store page.
        string preview = live.Do("tap " + Screen + "KidsTab", "wait 1", "tap " + Screen + "KidsGames/MathKids", "wait 1",
            "tap Canvas/MoreAppsInstall/Next", "wait 1", "tap Canvas/MoreAppsInstall/Next", "wait 1", "tap Canvas/MoreAppsInstall/Next", "wait 1",
            "tap Canvas/MoreAppsInstall/Next", "wait 1", "tap Canvas/MoreAppsInstall/Next", "wait 1", "show Canvas/MoreAppsInstall/MaskContainer",
            "tap Canvas/MoreAppsInstall/Prev", "wait 1", "tap Canvas/MoreAppsInstall/Prev", "wait 1", "show Canvas/MoreAppsInstall/MaskContainer",
            "tap Canvas/MoreAppsInstall/Download", "wait 1");
        Assert.Equal("MaskContainer (0, 0)\n  MathKids (0, 0)", Session.Of(Session.Until(preview, "tap Canvas/MoreAppsInstall/Prev"), "show Canvas/MoreAppsInstall/MaskContainer"));
        Assert.Equal("MaskContainer (0, 0)\n  AbcSpelling (0, 0)", Session.Of(preview, "show Canvas/MoreAppsInstall/MaskContainer"));
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.lannolin.abc.spelling.toddler.spell.phonics", preview);

        // The first Escape closes only the preview and leaves MoreApps. The second closes MoreApps
        // and its dark backdrop, showing the boards again.
        string closed = live.Do("key Escape", "wait 1", "show Canvas", "key Escape", "wait 1", "show Canvas");
        // Index 1 is the text after the first show.
        string first = closed.Split("> show Canvas\n")[1];
        Assert.Contains("\n  MoreApps (", first);
        Assert.DoesNotContain("MoreAppsInstall", first);
        string last = Session.After(closed, "show Canvas");
        Assert.DoesNotContain("\n  MoreApps (", last);
        Assert.DoesNotContain("BgBlackMoreApps", last);
        Assert.Contains("box4", last);

        // The parents tab hid the badge; holding again, and after a restart, still opens more apps.
        string reopened = live.Do(Hold, "wait 3.2", Release, "wait 1", "show Canvas", "key Escape", "wait 1", "quit");
        Assert.Contains("\n  MoreApps (", reopened);
        // Starting again on the same Session keeps the saved preferences.
        using var restarted = s.Start();
        string again = restarted.Do("wait 10", Hold, "wait 3.2", Release, "wait 1", "show Canvas");
        Assert.Contains("\n  MoreApps (", again);
        Session.NoError(early + repressed + opened + parents + preview + closed + reopened + again);
    }

    [Fact]
    public void StoreButtonsOpenNothingOffline()
    {
        // Offline, neither the parent PlayNow button nor the preview's Download may open a link.
        using var live = new Session().Start("--offline");
        string output = live.Do("wait 10", Hold, "wait 3.2", "tap " + Screen + "ParentTab", "wait 1", "tap " + Screen + "ParentGames/GummyParadise/PlayNow", "wait 1",
            "tap " + Screen + "KidsTab", "wait 1", "tap " + Screen + "KidsGames/AbcKids", "wait 1", "tap Canvas/MoreAppsInstall/Download", "wait 1");
        Assert.DoesNotContain("url:", output);
        Session.NoError(output);
    }

    /// <summary>
    /// Opens the why-it's-free panel from more apps and taps the five share targets in a fixed
    /// order, then closes it and shows the canvas. Callers read the share lines by index in that
    /// order.
    /// </summary>
    static string Share(string options)
    {
        using var live = new Session().Start(options);
        live.Do("wait 10", Hold, "wait 3.2", "tap " + Screen + "WhyItsParent/why-its-free-bg", "wait 1");
        const string share = "tap Canvas/ItsFREE/MainContent/BackGround/Share/";
        return live.Do(share + "WhatsApp", "wait 2", share + "Facebook", "wait 2", share + "Twitter", "wait 2", share + "Gmail", "wait 2", share + "General", "wait 2",
            "tap Canvas/ItsFREE/MainContent/BackGround/Close", "wait 1", "show Canvas");
    }

    [Fact]
    public void WhyItsFreeSharesAimedAtInstalledAppsAndOnlyWhatsAppOffline()
    {
        // Facebook is not in the installed list, so its share goes out with package=none and the
        // general text, the same as General.
        string online = Share("--installed com.whatsapp,com.twitter.android,com.google.android.gm");
        var shares = online.Split('\n').Where(l => l.StartsWith("share: ")).ToList();
        Assert.Equal(5, shares.Count);
        Assert.Equal("share: package=com.whatsapp type=text/plain android.intent.extra.TEXT=\"My child is learning numbers with this game. Try it: " + Link + "\"", shares[0]);
        Assert.Equal("share: package=none type=text/plain android.intent.extra.TEXT=\"Numbers 1 to 20 with tracing, counting and games for little ones!\\n\\nDownload now: " + Link + "\"", shares[1]);
        Assert.StartsWith("share: package=com.twitter.android ", shares[2]);
        Assert.StartsWith("share: package=com.google.android.gm type=text/plain android.intent.extra.SUBJECT=\"A numbers game for little ones\" android.intent.extra.TEXT=\"Hi,\\n", shares[3]);
        Assert.Equal(shares[1], shares[4]);
        // Closing the panel must go back to MoreApps, not to the main screen.
        Assert.Contains("\n  MoreApps (", Session.After(online, "show Canvas"));
        Assert.DoesNotContain("ItsFREE", Session.After(online, "show Canvas"));

        // Offline with WhatsApp installed, only the WhatsApp share goes out.
        var offline = Share("--offline --installed com.whatsapp").Split('\n').Where(l => l.StartsWith("share: ")).ToList();
        Assert.Single(offline);
        Assert.StartsWith("share: package=com.whatsapp ", offline[0]);
    }
}
