/*
 * Exercises locked pictures: the featured slot and its refresh, ad unlocks, the subscription
 * trial, the preview panel, cross-promotion icons and the daily ad limit. Each test instance sends
 * Console output into log, so asserts can search the printed toasts and SDK calls. Dispose puts
 * the console back and resets the TJMain readiness and the SDK object that some tests change.
 */
using System;
using System.IO;
using System.Reflection;
using BelviNia.TJAndroid;
using ConsolePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockedTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance per test, so log holds only the current test's output;
    /// redirecting the shared Console works because Game.cs disables parallel test runs.
    /// </summary>
    public LockedTest() { Console.SetOut(log); }

    public void Dispose()
    {
        Console.SetOut(console);
        // CrossPromotionNotReadyShowsNothing clears ready and AdNotWatchedToastsAndUnlocksNothing
        // changes the SDK object, so both are reset here to keep later tests unaffected.
        TJMain.Instance.ready = true;
        TJSDKBase.Instance = new TJSDKBase();
    }

    static void StartNew() { Game.Start(); Host.Run("click Close"); Host.Run("wait 1"); }

    static ImageInfo Featured()
    {
        // showImgInfo is private, so it is read by reflection; if the field is renamed, GetField
        // returns null and the call throws NullReferenceException.
        return (ImageInfo)typeof(MainPanel).GetField("showImgInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Panel<MainPanel>());
    }

    static bool Active(string path)
    {
        try { Host.Find(path); return true; } catch (ArgumentException) { return false; }
    }

    static Image Img(string path) { return Host.Find(path).GetComponent<Image>(); }

    [Fact]
    public void FeaturedSlotShowsALockedPictureAndEachRefreshAnotherType()
    {
        StartNew();
        Assert.NotNull(Img("ShowRoot/ShowImg").sprite);
        // The list viewport is 600 high while the featured slot is shown, and it grows to 1000
        // once the slot hides.
        Assert.Equal(600, Host.Find("LoopScroll/Viewport").GetComponent<RectTransform>().sizeDelta.y);
        // Over twenty refreshes, each one must change the picture's type, pick one not yet
        // unlocked and load a different texture.
        for (int i = 0; i < 20; i++)
        {
            var last = Featured();
            var texture = Img("ShowImg").sprite.texture;
            Host.Run("click ShowImgRefresh");
            Host.Run("wait 0.2");
            Assert.NotEqual(last.Type, Featured().Type);
            Assert.DoesNotContain(Featured().Name, Player.main.unlockImage);
            Assert.NotSame(texture, Img("ShowImg").sprite.texture);
        }
    }

    [Fact]
    public void FeaturedAdOpensThePictureUnlocksItsRowUnderAMaskAndHidesTheSlotWhenNoneIsLeft()
    {
        StartNew();
        // With these two also unlocked, the refresh lands on 1000020001, the locked picture whose
        // row is ImageRoot1.
        Player.main.unlockImage.AddRange(new[] { "1004000002", "1009010001" });
        Host.Run("click ShowImgRefresh");
        Assert.Equal("1000020001", Featured().Name);
        Assert.True(Active("ImageRoot1/Mark"));

        // Watching the featured ad opens the picture at once and adds it to both ownedImage and
        // unlockImage.
        Host.Run("click ShowImgMovie");
        Assert.NotNull(Game.Panel<GamePanel>());
        Assert.Equal("1000020001", Player.main.ownedImage[0]);
        Assert.Contains("1000020001", Player.main.unlockImage);
        Host.Run("click QuitBtn");
        Assert.False(Active("ShowRoot"));
        Assert.Equal(1000, Host.Find("LoopScroll/Viewport").GetComponent<RectTransform>().sizeDelta.y);
        Assert.False(Active("ImageRoot1/Mark"));
        // ADMask is still shown 3.8 seconds after returning and is gone by 4.0 seconds.
        Host.Run("wait 3.8");
        Assert.True(Active("ADMask"));
        Host.Run("wait 0.2");
        Assert.False(Active("ADMask"));

        Host.Run("click ImageRoot1");
        Assert.NotNull(Game.Panel<GamePanel>());
        Assert.Null(Game.Panel<MarkPanel>());
    }

    [Fact]
    public void AdNotWatchedToastsAndUnlocksNothing()
    {
        StartNew();
        // Two ad attempts follow: the featured ad, and FreeGetBtn in the preview reached by
        // closing MarkPanel. Each must toast once and change nothing; the toast count is the
        // number of Split parts minus one.
        TJSDKBase.Instance.incentWatched = false;
        var pick = Featured();
        int unlocked = Player.main.unlockImage.Count;
        Host.Run("click ShowImgMovie");
        Host.Run("click ImageRoot1");
        Host.Run("click CloseMarkPanel");
        Host.Run("click FreeGetBtn");

        Assert.Equal(2, log.ToString().Split("Toast: 观看广告失败").Length - 1);
        Assert.Equal(unlocked, Player.main.unlockImage.Count);
        Assert.Null(Game.Panel<GamePanel>());
        Assert.Same(pick, Featured());
        Assert.True(Active("FreegetPanel"));
        Assert.True(Active("ImageRoot1/Mark"));
    }

    [Fact]
    public void SubscriptionTrialHidesTheSlotAndClosesThePreview()
    {
        StartNew();
        Host.Run("click ImageRoot1");
        // With MarkPanel still open, FreeGetBtn is its trial button, unlike the preview's ad
        // button in the next test.
        Host.Run("click FreeGetBtn");
        Assert.True(Player.main.Mark);
        Assert.False(Active("ShowRoot"));
        Assert.False(Active("FreegetPanel"));
        Assert.False(Active("ImageRoot1/Mark"));
    }

    [Fact]
    public void LockedRowPreviewShowsTheCompletedPictureAndItsAdUnlocksTheRow()
    {
        StartNew();
        Host.Run("click ImageRoot1");
        Assert.NotNull(Game.Panel<MarkPanel>());
        Host.Run("click CloseMarkPanel");
        Assert.True(Active("FreegetPanel/MarkTipText"));
        Assert.False(Active("VedioTipText"));
        var preview = Img("FreegetImage").sprite.texture;
        var thumbnail = Img("ImageRoot1/TargetImage1").sprite.texture;
        // The pixel at (1,1) differs because the preview shows the completed picture while the row
        // shows its thumbnail.
        Assert.NotEqual(thumbnail.GetPixel(1, 1), preview.GetPixel(1, 1));

        // Here FreeGetBtn belongs to the preview, and its ad unlocks the row.
        Host.Run("click FreeGetBtn");
        Assert.Contains("1000020001", Player.main.unlockImage);
        Assert.False(Active("FreegetPanel"));
        Assert.False(Active("ImageRoot1/Mark"));
        Host.Run("click ImageRoot1");
        Assert.NotNull(Game.Panel<GamePanel>());
        Assert.Null(Game.Panel<MarkPanel>());
        Assert.Equal(new[] { "1000020001" }, Player.main.ownedImage);
    }

    [Fact]
    public void PreviewClosesByCloseFreegetAndByTheBackKey()
    {
        StartNew();
        // The image is fetched before closing, so its sprite can be checked after the panel is
        // gone; each way of closing clears it.
        var freegetImage = Game.Panel<MainPanel>().freegetPanel.FindChild<Image>("FreegetImage");
        Host.Run("click ImageRoot1/Mark");
        // Run returns true while the game keeps running. The first Escape closes MarkPanel and
        // uncovers the preview, and the second closes the preview.
        Assert.True(Host.Run("key Escape"));
        Assert.Null(Game.Panel<MarkPanel>());
        Assert.True(Active("FreegetPanel"));
        Assert.True(Host.Run("key Escape"));
        Assert.False(Active("FreegetPanel"));
        Assert.Null(freegetImage.sprite);

        Host.Run("click ImageRoot1");
        Host.Run("click CloseMarkPanel");
        Assert.NotNull(freegetImage.sprite);
        Host.Run("click CloseFreeget");
        Assert.False(Active("FreegetPanel"));
        Assert.Null(freegetImage.sprite);
    }

    /// <summary>
    /// Builds the push components on a new GameObject whose images start disabled, so an enabled
    /// image shows the component displayed it. The 5 second wait lets timers run before the caller
    /// checks.
    /// </summary>
    static (PushIconPanel, PushPannel) Promote()
    {
        Game.Start();
        var go = new GameObject("Push");
        var icon = go.AddComponent<PushIconPanel>();
        var insert = go.AddComponent<PushPannel>();
        var h5 = go.AddComponent<PushH5>();
        Image Hidden() { var image = new GameObject("I").AddComponent<Image>(); image.enabled = false; return image; }
        icon.icon_image = Hidden(); icon.icon_close = Hidden();
        insert.Insert_image = Hidden(); insert.Insert_close = Hidden();
        icon.PushClick();
        insert.PushInertClick();
        h5.PushH5Show();
        Host.Run("wait 5");
        return (icon, insert);
    }

    [Fact]
    public void CrossPromotionShowsIconInsertAndH5WhenReadyAndClosesThem()
    {
        var (icon, insert) = Promote();
        var sprite = TJMain.Instance.GetIconData().iconSprite;
        Assert.True(icon.icon_image.enabled && icon.icon_close.enabled);
        Assert.True(insert.Insert_image.enabled && insert.Insert_close.enabled);
        Assert.Same(sprite, icon.icon_image.sprite);
        Assert.Same(sprite, insert.Insert_image.sprite);
        Assert.Contains("H5Mgr.SetUp", log.ToString());

        icon.PushIconClickUrl();
        insert.PushInertClickUrl();
        icon.PushIconClose();
        insert.PushInertClose();
        Host.Run("wait 0.2");
        Assert.False(icon.icon_image.enabled || icon.icon_close.enabled);
        Assert.False(insert.Insert_image.enabled || insert.Insert_close.enabled);
        foreach (var line in new[] { "OpenIconUrl", "OpenInsertUrl", "FreshIcon", "FreshInsert" })
            Assert.Contains("TJMain." + line, log.ToString());
    }

    [Fact]
    public void CrossPromotionNotReadyShowsNothing()
    {
        // Set before Promote so the push components see the not-ready state when they are shown;
        // Dispose restores it.
        TJMain.Instance.ready = false;
        var (icon, insert) = Promote();
        Assert.False(icon.icon_image.enabled || icon.icon_close.enabled);
        Assert.False(insert.Insert_image.enabled || insert.Insert_close.enabled);
        Assert.Null(icon.icon_image.sprite);
        Assert.DoesNotContain("H5Mgr.SetUp", log.ToString());
    }

    [Fact]
    public void AdLimitIsThreeADayAndOpensAgainOnANewDay()
    {
        Game.Start();
        var ads = new WatchAdControl();
        Action three = () =>
        {
            for (int i = 0; i < 3; i++)
            {
                Assert.True(WatchAdControl.CanWatchAd());
                ads.SetWtchAdTime();
            }
            ads.SetWtchAdTime();
            Assert.False(WatchAdControl.CanWatchAd());
        };
        three();

        // A new day after the limit, and one after two ads, each allow three.
        PlayerPrefs.SetString("SavaData", DateTime.Now.Date.AddSeconds(-1).Ticks.ToString());
        three();
        PlayerPrefs.SetInt("watchAdTimes", 2);
        PlayerPrefs.SetString("SavaData", DateTime.Now.Date.AddSeconds(-1).Ticks.ToString());
        three();
    }
}
