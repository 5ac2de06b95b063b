/*
 * Tests the subscription panel: paid cards, the one-day trial, details and policy links, store
 * restore, the iPhone-only restore after start, and the time-left text. Tests reach MarkPanel
 * through OpenMarkPanel, control payment through TJSDKBase.Instance.payAnswer, and feed restore
 * results by invoking ApplePay's private callback. End times are checked against DateTime.Now
 * within 30 seconds by AssertAhead.
 */
using System;
using System.IO;
using System.Reflection;
using BelviNia.LANLANIA;
using ConsolePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SubscriptionTest
{
    /// <summary>A new user's gallery with the subscription panel opened from a locked row's Mark badge.</summary>
    static string OpenMarkPanel(string folder = null)
    {
        folder = Game.Start(folder);
        // The guide only appears on a folder's first start, so a restart from the same folder
        // skips this click.
        if (Game.Panel<GuidePanel>() != null)
            Host.Run("click Close");
        Host.Run("click Mark");
        Assert.NotNull(Game.Panel<MarkPanel>());
        return folder;
    }

    static bool HasLockBadge()
    {
        try { Host.Find("LoopScroll/Mark"); return true; }
        catch (ArgumentException) { return false; }
    }

    static void AssertAhead(DateTime expected, DateTime actual)
    {
        // The end time is computed at click time but compared with DateTime.Now afterwards, so a
        // minute-wide window absorbs the delay.
        Assert.InRange(actual, expected.AddSeconds(-30), expected.AddSeconds(30));
    }

    [Fact]
    public void EachPurchaseIsRefusedUnpaidAndWhenPaidRunsItsTermClosesThePanelAndUnlocksAll()
    {
        // terms, failures and closers are indexed alongside MarkGetBtn0 to MarkGetBtn2, so entry i
        // describes button i.
        var terms = new Func<DateTime, DateTime>[] { t => t.AddDays(7), t => t.AddMonths(1), t => t.AddYears(1) };
        string[] failures = { "周卡购买失败", "月卡购买失败", "年卡购买失败" };
        string[] closers = { "OKBtn", "Close", "OKBtn" };
        try
        {
            for (int i = 0; i < 3; i++)
            {
                // OpenMarkPanel restarts the game, and Game.Start replaces TJSDKBase.Instance, so
                // each round's first click is unpaid again.
                OpenMarkPanel();
                string printed = Game.Output(() => Host.Run("click MarkGetBtn" + i));
                Assert.Contains("Toast: " + failures[i], printed);
                Assert.False(Player.main.Mark);
                Assert.NotNull(Game.Panel<MarkPanel>());
                Assert.Null(Game.Panel<SystemText>());
                Assert.True(HasLockBadge());

                TJSDKBase.Instance.payAnswer = true;
                Host.Run("click MarkGetBtn" + i);
                AssertAhead(terms[i](DateTime.Now), Player.main.markTargetTime);
                Assert.Null(Game.Panel<MarkPanel>());
                Assert.False(HasLockBadge());
                Assert.Equal("购买成功！！！", Host.Find("SystemText/Text").GetComponent<Text>().text);
                Host.Run("click " + closers[i]);
                Assert.Null(Game.Panel<SystemText>());
            }
        }
        finally
        {
            // Otherwise payAnswer would stay true on the shared SDK object for the tests that
            // follow.
            TJSDKBase.Instance = new TJSDKBase();
        }
    }

    [Fact]
    public void TrialGivesOneDayOnceAndNothingAfterItHasBeenUsed()
    {
        string folder = OpenMarkPanel();
        Host.Run("click FreeGetBtn");
        AssertAhead(DateTime.Now.AddDays(1), Player.main.markTargetTime);
        Assert.Null(Game.Panel<MarkPanel>());
        Assert.False(HasLockBadge());

        // The day has passed: the trial is not given again, even after a restart.
        Player.main.markTargetTime = DateTime.Now.AddMinutes(-1);
        Player.main.SaveConfig();
        Host.Run("quit");
        OpenMarkPanel(folder);
        Host.Run("click FreeGetBtn");
        Assert.False(Player.main.Mark);
        Assert.NotNull(Game.Panel<MarkPanel>());
        Assert.True(HasLockBadge());
    }

    [Fact]
    public void DetailsOpenAndCloseLinksPrintTheirAddressesAndCloseHidesThePanel()
    {
        OpenMarkPanel();
        Host.Run("click OpenDetails");
        Assert.StartsWith("像素涂色高级版\n\n", Host.Find("Details/desc").GetComponent<Text>().text);
        Host.Run("click CloseDetails");
        Assert.False(Host.Find("MarkPanel").FindChild("Details").activeSelf);

        string printed = Game.Output(() => { Host.Run("click PrivacyPolicy"); Host.Run("click TermsofUse"); });
        Assert.Contains("OpenURL: http://publisher.example/support/privacy-policy/", printed);
        Assert.Contains("OpenURL: http://publisher.example/support/user-agreement/", printed);

        Host.Run("click CloseMarkPanel");
        Assert.Null(Game.Panel<MarkPanel>());
        Assert.True(HasLockBadge());
    }

    /// <summary>
    /// Restore registers a result callback in this private static field, so the test saves it and
    /// puts it back to leave later tests with the delegate they had.
    /// </summary>
    static readonly FieldInfo payDelegate = typeof(ApplePay).GetField("payResultDelegate", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>The store's answer, as native code gives it to the callback that RestorePay registered.</summary>
    static void StoreAnswers(string goodID, bool flag)
    {
        typeof(ApplePay).GetMethod("PayResultCallback", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { goodID, flag });
        // The short wait gives the game time to process the answer before the caller checks.
        Host.Run("wait 0.1");
    }

    [Fact]
    public void RestoreIsRefusedByTheStoreAndRestoresEachGoodForItsTerm()
    {
        object saved = payDelegate.GetValue(null);
        try
        {
            OpenMarkPanel();
            string printed = Game.Output(() => Host.Run("click Restore"));
            Assert.Contains("Toast: 没有可恢复的购买", printed);
            Assert.False(Player.main.Mark);
            Assert.True(HasLockBadge());

            // A good the game does not sell restores nothing.
            Assert.Contains("Toast: 没有可恢复的购买", Game.Output(() => StoreAnswers("1", true)));
            Assert.False(Player.main.Mark);

            var terms = new Func<DateTime, DateTime>[] { t => t.AddDays(7), t => t.AddMonths(1), t => t.AddYears(1) };
            // These store good IDs are paired by index with the terms above, and each restore sets
            // markTargetTime to its own term from now.
            string[] goods = { "8", "25", "120" };
            for (int i = 0; i < 3; i++)
            {
                StoreAnswers(goods[i], true);
                AssertAhead(terms[i](DateTime.Now), Player.main.markTargetTime);
                Assert.False(HasLockBadge());
            }
        }
        finally
        {
            payDelegate.SetValue(null, saved);
        }
    }

    [Fact]
    public void RestoreRunsThreeSecondsAfterStartOnIPhoneOnly()
    {
        // The restore toast appears at the 3 second mark only when the platform is IPhonePlayer.
        // Setting the platform after Start shows it is read when that point is reached.
        try
        {
            Game.Start();
            Assert.DoesNotContain("没有可恢复的购买", Game.Output(() => Host.Run("wait 3")));

            Game.Start();
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Contains("Toast: 没有可恢复的购买", Game.Output(() => Host.Run("wait 3")));
        }
        finally
        {
            // Game.Start also sets LinuxPlayer, but this keeps the platform right for anything
            // that runs before the next start.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Theory]
    [InlineData(3 * 24 * 60 + 60, "3 天剩余")]
    [InlineData(5 * 60 + 30, "5 小时剩余")]
    [InlineData(30, "30 分钟剩余")]
    public void StartShowsTheTimeLeftInItsLargestWholeUnit(int minutesLeft, string shown)
    {
        string folder = Game.Start();
        // The extra 30 seconds keeps truncation at the intended count despite time passing before
        // display. For example, 4380 minutes is 3 days 1 hour, shown as 3 days; 330 minutes is 5
        // hours 30, shown as 5 hours; and 30 minutes stays 30.
        Player.main.markTargetTime = DateTime.Now.AddMinutes(minutesLeft).AddSeconds(30);
        Player.main.SaveConfig();
        Host.Run("quit");

        Game.Start(folder);
        Host.Run("wait 1");
        Assert.Equal(shown, Host.Find("MainPanel/Time").GetComponent<Text>().text);
    }
}
