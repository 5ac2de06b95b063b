/*
 * Starts a game in a new folder and checks the first-start guide, the gallery and the written
 * image files. It then restarts from the same folder to see that the guide stays away and
 * ownedImage is reloaded from the save.
 */
using System.IO;
using ConsolePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTest
{
    [Fact]
    public void FirstStartShowsGuideAndGalleryThenSecondStartKeepsSavesWithoutGuide()
    {
        string folder = Game.Start();
        Assert.NotNull(Game.Panel<MainPanel>());
        Assert.NotNull(Game.Panel<GuidePanel>());
        Assert.True(File.Exists(Path.Combine(folder, "Icon.png")));
        Assert.True(File.Exists(Path.Combine(folder, "ShareImage.png")));
        var thumbnail = Host.Find("LoopScroll/TargetImage0").GetComponent<Image>();
        Assert.Equal(8, thumbnail.sprite.rect.width);

        Host.Run("click Close");
        Assert.Null(Game.Panel<GuidePanel>());
        Player.main.ownedImage.Add("1000010004");
        Host.Run("quit");

        Game.Start(folder);
        Assert.Null(Game.Panel<GuidePanel>());
        Assert.Equal(new[] { "1000010004" }, Player.main.ownedImage);
    }
}
