// The ranking, the shop and the services that the rest of the larger program calls, and the rules
// they rest on: the ranking's order and ten slots, skill level-ups and their price, unlock payment.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RankingAndShopTests : GameTest
{
    /// <summary>
    /// Empty component, used only as the owner passed to RegisterEvent.
    /// </summary>
    private class Receiver : MonoBehaviour { }

    private static LocalRankingManager Ranking { get { return LocalRankingManager.Instance; } }

    /// <summary>
    /// Every record slot of a stage in the ranking's own order, free slots included.
    /// </summary>
    private static float[] Scores(int stage)
    {
        return Ranking.GetAllRecords(stage).Select(r => r.ScoreValue).ToArray();
    }

    private int Count(string printed)
    {
        // Regex.Escape makes the parentheses and dots in a printed line match literally; the
        // result counts non-overlapping occurrences.
        return Regex.Matches(Output.ToString(), Regex.Escape(printed)).Count;
    }

    [Fact]
    public void TheRankingKeepsTenPerStageLetsANewBestInAndRanksATime()
    {
        Assert.False(Ranking.HasRecord(1));
        Assert.Equal(string.Empty, Ranking.GetBestRecord(1).Score);
        // Ten scores of 100 fill every slot of stage 1, and stage 2 stays empty.
        for (int i = 0; i < 10; i++)
        {
            Ranking.SubmitScore(1, 100f);
        }
        Assert.True(Ranking.HasRecord(1));
        Assert.False(Ranking.HasRecord(2));

        // 500 displaces one of the 100s, while 50 falls below the lowest kept score and is
        // dropped.
        Ranking.SubmitScore(1, 500f);
        Ranking.SubmitScore(1, 50f);

        Assert.Equal(500f, Ranking.GetBestRecord(1).ScoreValue);
        Assert.Equal(new[] { 500f }.Concat(Enumerable.Repeat(100f, 9)), Scores(1));

        // stage 1's reference time is 3.5: gold up to 1.2 times it, silver up to 1.8 times
        Assert.Equal(LocalRankingManager.Rank.GOLD, Ranking.CalculateRank(1, 4f));
        Assert.Equal(LocalRankingManager.Rank.SILVER, Ranking.CalculateRank(1, 6f));
        Assert.Equal(LocalRankingManager.Rank.BRONZE, Ranking.CalculateRank(1, 7f));
        // CalculateRank stores nothing; only SubmitRank records a rank for the stage.
        Assert.Equal(LocalRankingManager.Rank.NONE, Ranking.GetRank(1));
        Ranking.SubmitRank(1, 6f);
        Assert.Equal(LocalRankingManager.Rank.SILVER, Ranking.GetRank(1));
    }

    [Fact]
    public void TheRankingListsScoresHighestFirstWithFreeSlotsLastAndDropsTheLowestBeyondTen()
    {
        foreach (float score in new[] { 300f, 1200f, 700f })
        {
            Ranking.SubmitScore(2, score);
        }
        // Free slots show as -1 and sort after every real score.
        Assert.Equal(new[] { 1200f, 700f, 300f }.Concat(Enumerable.Repeat(-1f, 7)), Scores(2));

        foreach (float score in new[] { 100f, 900f, 200f, 1100f, 400f, 800f, 600f, 1000f, 500f })
        {
            Ranking.SubmitScore(2, score);
        }

        // Twelve scores went in, so the two lowest, 100 and 200, are gone.
        Assert.Equal(new[] { 1200f, 1100f, 1000f, 900f, 800f, 700f, 600f, 500f, 400f, 300f }, Scores(2));
        // The thousands separator shows as a comma because GameTest sets the invariant culture.
        Assert.Equal("1,200", Ranking.GetBestRecord(2).Score);
    }

    [Fact]
    public void SkillsGiveTheirEffectPerLevelInTheirLanguageAndLevelUpWithMoney()
    {
        SkillItemData hide = SkillDataLoader.GetItemDataById(1);
        SkillItemData rush = SkillDataLoader.GetItemDataById(2);
        Assert.IsType<SkillItemHide>(hide);
        Assert.IsType<SkillItemRush>(rush);
        // Only ids 1 and 2 are skills; id 3 gives null.
        Assert.Null(SkillDataLoader.GetItemDataById(3));
        Assert.Equal("Hide", hide.Name);
        // LevelInfo[n] describes level n, whose effect is n + 1 seconds, so index 3 reads 4
        // seconds.
        Assert.Equal("Hide from the hunters for 4 seconds", hide.LevelInfo[3].Desc);
        Assert.Equal("Rush", rush.Name);
        Assert.Equal("Run at double speed for 12 seconds", rush.LevelInfo[10].Desc);

        // A fresh save starts at level 1, whose effect is 2.
        Assert.Equal(2, hide.GetEffectValueWithCurrentLevel());
        Assert.Equal(SkillItemData.LevelUpStatus.MONEY_NOT_ENOUGH, hide.CheckLevelUp());
        PlayerData.Money = 150000;
        Assert.Equal(SkillItemData.LevelUpStatus.MONEY_ENOUGH, hide.CheckLevelUp());
        // Going from level 1 to 2 costs 100000: 150000 − 100000 leaves 50000.
        hide.DoLevelUp();

        Assert.Equal(2, PlayerData.HideLevel);
        Assert.Equal(50000, PlayerData.Money);
        Assert.Equal(3, hide.GetEffectValueWithCurrentLevel());
        PlayerData.HideLevel = 10;
        // At level 10 the effect is 12, and CheckLevelUp reports MAX_LEVEL instead of a money
        // status.
        Assert.Equal(12, hide.GetEffectValueWithCurrentLevel());
        Assert.Equal(SkillItemData.LevelUpStatus.MAX_LEVEL, hide.CheckLevelUp());
    }

    [Fact]
    public void ALevelUpPaysTheCurrentLevelsPriceOnlyWhenCheckedAndStillAffordable()
    {
        SkillItemData rush = SkillDataLoader.GetItemDataById(2);
        PlayerData.RushLevel = 5;
        // 899999 is one short of the 900000 price at level 5; DoLevelUp after that failed check
        // changes nothing.
        PlayerData.Money = 899999;
        Assert.Equal(SkillItemData.LevelUpStatus.MONEY_NOT_ENOUGH, rush.CheckLevelUp());
        rush.DoLevelUp();
        Assert.Equal(5, PlayerData.RushLevel);

        PlayerData.Money = 900000;
        Assert.Equal(SkillItemData.LevelUpStatus.MONEY_ENOUGH, rush.CheckLevelUp());
        // The check passed, but the money has since dropped to 100, so DoLevelUp neither levels up
        // nor charges.
        PlayerData.Money = 100;
        rush.DoLevelUp();
        Assert.Equal(5, PlayerData.RushLevel);
        Assert.Equal(100, PlayerData.Money);

        // Exactly the price: rush goes from 5 to 6, the money falls to 0, and hide's level stays
        // as it was.
        PlayerData.Money = 900000;
        rush.CheckLevelUp();
        rush.DoLevelUp();
        Assert.Equal(6, PlayerData.RushLevel);
        Assert.Equal(0, PlayerData.Money);
        Assert.Equal(1, PlayerData.HideLevel);

        // At the top level, paying is refused even with plenty of money.
        PlayerData.RushLevel = 10;
        PlayerData.Money = 9000000;
        rush.CheckLevelUp();
        rush.DoLevelUp();
        Assert.Equal(10, PlayerData.RushLevel);
        Assert.Equal(9000000, PlayerData.Money);
    }

    [Fact]
    public void AStageIsUnlockedByPayingItsPriceAndNotWithoutEnoughMoney()
    {
        Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
        int successes = 0;
        GameManager.Instance.RegisterEvent(GameEvent.UNLOCK_PAGE_SUCCESS, receiver, () => successes++);
        // 499999 is one short of stage 2's price, which the later payment shows to be 500000.
        PlayerData.Money = 499999;

        Assert.False(StageInspector.IsUnlocked(2));
        Assert.False(StageInspector.IsUserMoneyEnoughUnlock(2));
        Assert.False(StageInspector.PayForUnlock(2));
        // A frame has to run for any queued success event to reach the receiver; here none
        // arrives.
        Host.Frame();
        Assert.Equal(499999, PlayerData.Money);
        Assert.False(StageInspector.IsUnlocked(2));
        Assert.Equal(0, successes);

        PlayerData.Money = 1500000;
        Assert.True(StageInspector.IsUserMoneyEnoughUnlock(3));
        // Stage 3 costs 1000000 (1500000 leaves 500000), and it can be unlocked before stage 2.
        Assert.True(StageInspector.PayForUnlock(3));
        // This frame delivers the single success event from the payment.
        Host.Frame();
        Assert.Equal(500000, PlayerData.Money);
        Assert.True(StageInspector.IsUnlocked(3));
        Assert.False(StageInspector.IsUnlocked(2));
        Assert.Equal(1, successes);

        Assert.True(StageInspector.PayForUnlock(2));
        Assert.Equal(0, PlayerData.Money);
        Assert.True(StageInspector.IsUnlocked(2));
    }

    [Fact]
    public void TapjoyCurrencyBecomesMoneyItsCallbacksLogAndTheTapjoyButtonHidesItself()
    {
        PlayerData.Money = 100;
        // The currency arrives as a string and is added to the money already held: 100 + 250 =
        // 350.
        TapjoyHelper.Instance.ConvertCurrencyToMoney("250");
        Assert.Equal(350, PlayerData.Money);
        Assert.Contains("TapjoyHelper:Receive Currency {250} from Tapjoy", Output.ToString());

        GameObject helper = TapjoyHelper.Instance.gameObject;
        // GameObject.SendMessage calls these callbacks by name; each one only logs, so the money
        // is left at 350.
        helper.SendMessage("TapjoyConnectSuccess", "ok");
        helper.SendMessage("TapPointsLoaded", "7");
        helper.SendMessage("TapPointsSpent", "3");
        helper.SendMessage("TapPointsAwarded", "5");
        helper.SendMessage("TapPointsSpendError", "no");
        Assert.Contains("HandleTapjoyConnectSuccess", Output.ToString());
        Assert.Contains("HandleGetTapPointsSucceeded: 7", Output.ToString());
        Assert.Contains("HandleSpendTapPointsSucceeded: 3", Output.ToString());
        Assert.Contains("HandleAwardTapPointsSucceeded 5", Output.ToString());
        Assert.Contains("HandleSpendTapPointsFailed no", Output.ToString());
        Assert.Equal(350, PlayerData.Money);

        GameObject button = new GameObject("TapjoyButton");
        button.AddComponent<TapjoyButton>();
        Assert.True(button.activeSelf);
        // During its first frame the button deactivates its own object.
        Host.Frame();
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void EachPlatformPluginCallsItsAndroidClassAndTheInterstitialShowsOnEveryThirdRequest()
    {
        PlatformPlugins.ShowAlertBox("Title", "Text");
        PlatformPlugins.SignInGameCenter();
        PlatformPlugins.SubmitScore(2, 1500f);
        PlatformPlugins.ShowLeaderboard(2);
        PlatformPlugins.SendFlurryEvent("Stage2", 3, 4, 5);
        PlatformPlugins.ShowSignInButton(true);
        // Each plugin call prints one line, in call order; splitting drops empty entries, and
        // TrimEnd removes any carriage return.
        Assert.Equal(new[]
        {
            "android: com.syrevik.androidplugin.Alert.showAlert(Title, Text)",
            "android: com.syrevik.androidplugin.GameServicesManager.signIn()",
            "android: com.syrevik.androidplugin.GameServicesManager.submitScore(2, 1500)",
            "android: com.syrevik.androidplugin.GameServicesManager.showLeaderboard()",
            "android: com.syrevik.androidplugin.FlurryHelper.sendFlurryEvent(Stage2, 3, 4, 5)",
            "android: com.syrevik.androidplugin.GameServicesManager.showSignInButton(True)",
        }, Output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')));

        const string interstitial = "android: com.syrevik.androidplugin.ChartboostHelper.showChartboost()";
        // Four requests show the interstitial on the first and the fourth, so it appears once in
        // every three requests, starting with the first.
        GameManager.Instance.ShowChartBoost();
        Assert.Equal(1, Count(interstitial));
        GameManager.Instance.ShowChartBoost();
        GameManager.Instance.ShowChartBoost();
        Assert.Equal(1, Count(interstitial));
        GameManager.Instance.ShowChartBoost();
        Assert.Equal(2, Count(interstitial));
    }
}
