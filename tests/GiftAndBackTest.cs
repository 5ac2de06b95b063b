/*
 * Drives the gift icon, the gift-code exchange and the back key through Host.Run clicks, key
 * presses and waits against a freshly started game. It then checks panel visibility, Player.main
 * state and the save file. Every test first clicks Close to dismiss the first-start guide.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ConsolePlayer;
using UnityEngine;
using Xunit;

public class GiftAndBackTest
{
    [Fact]
    public void GiftIconOpensPanelCloseHidesItAndIconReturnsAfterGameScreen()
    {
        Game.Start();
        Host.Run("click Close");
        var gift = GiftControl.Instance;

        Host.Run("click GiftIcon");
        Assert.True(gift.GiftPannel.activeSelf);
        Host.Run("click GiftCloseBtn");
        Assert.False(gift.GiftPannel.activeSelf);

        // ImageRoot0 opens a picture in the game screen. The gift icon stays hidden there until
        // QuitBtn returns to the gallery.
        Host.Run("click ImageRoot0");
        Host.Run("wait 1");
        Assert.False(gift.GiftIcon.activeSelf);
        Host.Run("click QuitBtn");
        Assert.True(gift.GiftIcon.activeSelf);
    }

    [Fact]
    public void BackKeyClosesGiftGameMarkMakeSureFreegetInOrderThenQuitsWithSave()
    {
        string folder = Game.Start();
        Host.Run("click Close");
        var gift = GiftControl.Instance;
        var main = Game.Panel<MainPanel>();

        Host.Run("click GiftIcon");
        Host.Run("click ImageRoot0");
        Host.Run("wait 1");
        // Each Escape closes only one layer: first the gift panel, while GamePanel stays, then the
        // game screen itself.
        Host.Run("key Escape");
        Assert.False(gift.GiftPannel.activeSelf);
        Assert.NotNull(Game.Panel<GamePanel>());
        Host.Run("key Escape");
        Assert.Null(Game.Panel<GamePanel>());

        Host.Run("click OwnedImageBtn");
        Host.Run("wait 1");
        Host.Run("click Delete");
        // The following Escapes close MarkPanel, makeSurePanel and freegetPanel one at a time and
        // in that order, and only after all three are gone does an Escape quit the game.
        Host.Run("click Mark");
        Assert.NotNull(Game.Panel<MarkPanel>());
        Host.Run("key Escape");
        Assert.Null(Game.Panel<MarkPanel>());
        Assert.True(main.makeSurePanel.activeSelf);
        Host.Run("key Escape");
        Assert.False(main.makeSurePanel.activeSelf);
        Assert.True(main.freegetPanel.activeSelf);
        Host.Run("key Escape");
        Assert.False(main.freegetPanel.activeSelf);
        Assert.False(Engine.HasQuit);

        string save = Path.Combine(folder, "CSData.dat");
        // Deleting the save first means its later content can only come from the quit triggered by
        // the last Escape, whose Run returns false.
        File.Delete(save);
        Assert.False(Host.Run("key Escape"));
        Assert.True(Engine.HasQuit);
        Assert.Contains("<ownedImage>" + Player.main.ownedImage[0] + "</ownedImage>", File.ReadAllText(save));
    }

    [Fact]
    public void ExchangeGiftRefusesWrongLengthUnknownPrefixAndEmptyCodes()
    {
        Game.Start();
        Host.Run("click Close");
        Host.Run("click GiftIcon");
        var unlocked = Player.main.unlockImage.ToList();
        string output = Game.Output(() =>
        {
            // Known prefix but 5 long (only the length check refuses it), unknown prefix at 8, empty.
            foreach (string code in new[] { "ASZX1", "ZZZZ1234", "" })
            {
                Host.Run("type Input " + code);
                Host.Run("click ExchangeBtn");
            }
        });
        // Each match stops at the line end, and TrimEnd drops a trailing carriage return, which
        // leaves one toast per refused code.
        var toasts = Regex.Matches(output, "Toast: .*").Select(m => m.Value.TrimEnd()).ToList();
        Assert.Equal(Enumerable.Repeat("Toast: 输入兑换码错误", 3), toasts);
        Assert.Equal(unlocked, Player.main.unlockImage);
        Assert.False(GiftControl.Gird_Dog_Rose || GiftControl.Rhinoceros_Turkey || GiftControl.MapleLeaves_SeaWave);
    }
}
