/*
 * Checks single rules, directly or through short sessions: store links per marketplace, the single
 * input controller and its timed gate, locale string lookup, spoken number clips and particle
 * reuse. The link test writes the static ConstantData fields it reads before each case.
 */
using UnityEngine;
using Xunit;

// The store links, and the rules that the screens rest on: the input gate, the string tables and
// the effect pool.
public class RuleTests
{
    /// <summary>
    /// The marketplace names are written in different cases, and each must still select its own
    /// link set.
    /// </summary>
    [Theory]
    [InlineData("Google", "https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing", "https://play.google.com/store/apps/details?id=com.lannolin.tap.blast.match3.puzzle")]
    [InlineData("IOS", "http://itunes.apple.com/app/idRATE_US_APP_ID", " ")]
    [InlineData("amazon", "http://www.amazon.com/gp/mas/dl/android?p=com.lannolin.numbers123.toddler.counting.tracing", "http://www.amazon.com/gp/mas/dl/android?p=com.lannolin.tap.blast.match3.puzzle")]
    public void StoreLinksFollowTheMarketplaceInAnyCase(string market, string rateUs, string fruitBlast)
    {
        // FRUITBLASTURL is static, so it is reset before each row. The IOS row expects it left at
        // this value.
        ConstantData.FRUITBLASTURL = " ";
        ConstantData.MarketPlace = market;
        ConstantData.SetMarketPlaceLinks();
        Assert.Equal(rateUs, ConstantData.RATE_US);
        Assert.Equal(fruitBlast, ConstantData.FRUITBLASTURL);
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        string output = new Session().Play("call Canvas Stack123.OpenRateUS");
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing", output);
    }

    [Fact]
    public void TheInputControllerKeepsOneInstance()
    {
        // Two objects each add the controller. After one frame the second object must be
        // destroyed, and the first stays as instance.
        var first = new GameObject("first").AddComponent<gameInputController>();
        var second = new GameObject("second");
        second.AddComponent<gameInputController>();
        Engine.Frame();
        // Unity's == reports a destroyed object as null, so this checks that the second object
        // itself was removed.
        Assert.True(second == null);
        Assert.Same(first, gameInputController.instance);
    }

    [Fact]
    public void InputComesBackAfterItsDelayAndALaterDelayStartsTheWaitAgain()
    {
        const string gate = "gameInputController gameInputController.";
        // The second 1 s delay, called at 0.5 s, restarts the wait. At 1.2 s input is still off,
        // and at 1.6 s, past 0.5 + 1 = 1.5, it is back on. DisableInput then stays off through 5 s
        // until EnableInput.
        string output = new Session().Play("wait 10", "call " + gate + "DisableInputForDelay 1", "wait 0.5", "call " + gate + "DisableInputForDelay 1",
            "wait 0.7", "get " + gate + "canInput", "wait 0.4", "get " + gate + "canInput",
            "call " + gate + "DisableInput", "wait 5", "get " + gate + "canInput", "call " + gate + "EnableInput", "get " + gate + "canInput");
        var values = System.Array.FindAll(output.Split('\n'), l => l.StartsWith("gameInputController.canInput"));
        Assert.Equal(new[] { "False", "True", "False", "True" }, System.Array.ConvertAll(values, v => v.Split(" = ")[1]));
    }

    [Fact]
    public void StringTablesFollowTheLanguage()
    {
        // Seven is looked up before and after switching to HI, and a second key checks the HI
        // table as well.
        string output = new Session().Play("wait 1", "call LocaleManager LocaleManager.GetTextFromID Seven",
            "call LocaleManager LocaleManager.ChangeLocale HI", "call LocaleManager LocaleManager.GetTextFromID Seven",
            "call LocaleManager LocaleManager.GetTextFromID txt_BtnFillBlank");
        Assert.Contains("GetTextFromID returned Seven\n", output);
        Assert.Contains("GetTextFromID returned सात\n", output);
        Assert.Contains("GetTextFromID returned खाली जगह भरो\n", output);
    }

    [Fact]
    public void NumbersAreSpokenInTheLanguageAndTheFilledOneInBothWhenBothAreChosen()
    {
        // numSound gets 7, 0 and a flag. With HI set, every call plays the HI clip. Only the
        // flagged call made after both languages are selected adds the EN clip after it.
        const string say = "call gamePlaySound gamePlaySound.numSound 7 0 ";
        string output = new Session().Play("wait 1", "call LocaleManager LocaleManager.ChangeLocale HI", say + "true", "wait 2",
            "set Canvas XmlHandler.isBothSelected true", say + "false", "wait 2", say + "true", "wait 2");
        var spoken = System.Array.FindAll(output.Split('\n'), l => l.StartsWith("sound: 7 "));
        Assert.Equal(new[] { "sound: 7 (Audio/HI/7)", "sound: 7 (Audio/HI/7)", "sound: 7 (Audio/HI/7)", "sound: 7 (Audio/EN/7)" }, spoken);
    }

    [Fact]
    public void ADespawnedEffectIsReusedByThePool()
    {
        // After 2.2 s the spawned effect is inactive. Spawning again turns the same child back on,
        // so ParticleSpawner still has one child.
        string output = new Session().Play("wait 1", "call ParticleSpawner ParticleSpawner.Spawn whip_particle", "get ParticleSpawner/whip_particle GameObject.activeSelf",
            "wait 2.2", "get ParticleSpawner/whip_particle GameObject.activeSelf",
            "call ParticleSpawner ParticleSpawner.Spawn whip_particle", "get ParticleSpawner Transform.childCount", "get ParticleSpawner/whip_particle GameObject.activeSelf");
        var active = System.Array.FindAll(output.Split('\n'), l => l.StartsWith("GameObject.activeSelf"));
        Assert.Equal(new[] { "GameObject.activeSelf = True", "GameObject.activeSelf = False", "GameObject.activeSelf = True" }, active);
        Assert.Equal("1", Session.Value(output, "Transform.childCount"));
    }
}
