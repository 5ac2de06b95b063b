/*
 * End-to-end tests of the picture gallery: each starts the game, closes the guide if it opened,
 * drives it with Host.Run text commands (click, scroll, drag, wait, quit) and checks the objects
 * and saved data that result. Rows of the two loop scrolls are read top first, with cells
 * ImageRoot0 and ImageRoot1 holding badges and a target image. Passing a folder from Open back in
 * restarts on the same saves.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ConsolePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GalleryTest
{
    /// <summary>
    /// Ids of pictures in the ImageInfo table, named for their paint: a painted Blue cell reads
    /// (0.2, 0.4, 0.8) and a painted Red cell reads (0.8, 0.2, 0.2).
    /// </summary>
    const string Blue = "1000010004", Red = "1000010005", Green = "1000020001";

    static string Open(string folder = null)
    {
        folder = Game.Start(folder);
        if (Game.Panel<GuidePanel>() != null)
            Host.Run("click Close");
        Host.Run("wait 1");
        return folder;
    }

    static GameObject[] Rows(string scroll)
    {
        var content = Host.Find(scroll).GetComponent<LoopScrollRect>().content;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject)
            .Where(g => g.activeSelf).OrderByDescending(g => g.transform.position.y).ToArray();
    }

    static GameObject Cell(GameObject row, int i, string child = null)
    {
        // For "Target" the name gets the cell index, so Cell(row, 1, "Target") finds
        // ImageRoot1/TargetImage1; other names are used as given.
        var cell = row.FindChild("ImageRoot" + i);
        return child == null ? cell : cell.FindChild(child == "Target" ? "TargetImage" + i : child);
    }

    static Texture2D Tex(GameObject row, int i)
    {
        return Cell(row, i, "Target").GetComponent<Image>().sprite.texture;
    }

    static void AssertColor(Color c, float r, float g, float b)
    {
        // Each channel may differ by less than 0.004, about one 8-bit step of 1/255.
        Assert.Equal(new[] { r, g, b }, new[] { c.r, c.g, c.b }, (x, y) => Math.Abs(x - y) < 0.004f);
    }

    static void AssertGrey(float v, Color c)
    {
        AssertColor(c, v, v, v);
    }

    static void SavePaint(string id, Func<int, string> cell, int count)
    {
        // Joins count entries with ';', so count 3 with i => "0" gives "0;0;0".
        SaveLoad.SaveData(new PaintData { correctDataChar = string.Join(";", Enumerable.Range(0, count).Select(cell)) }, typeof(PaintData), id);
    }

    [Fact]
    public void GalleryDrawsRowsOfTwoWithLockBadgesAndRecyclesRowsWhenScrolled()
    {
        Open();
        var rows = Rows("LoopScroll");
        // Mark is the lock badge: Blue, first in the gallery, starts unlocked, and its neighbour
        // Green does not.
        Assert.False(Cell(rows[0], 0, "Mark").activeSelf);
        Assert.True(Cell(rows[0], 1, "Mark").activeSelf);
        // The placeholder's hint: #3366CC's luma halved plus 0.5.
        AssertGrey(0.6929f, Tex(rows[0], 0).GetPixel(1, 0));
        Assert.Equal(6, Tex(rows[1], 0).width);
        var sprite = Cell(rows[0], 0, "Target").GetComponent<Image>().sprite;

        Host.Run("scroll LoopScroll 2000");
        Host.Run("wait 1");
        // The first row left: its picture's sprite and texture are destroyed with its loader.
        Assert.True(sprite == null && sprite.texture == null);
        var last = Rows("LoopScroll").Last();
        Assert.True(Cell(last, 0, "Mark").activeSelf);
        // Seven pictures make four rows of two, so the last row's second cell is hidden.
        Assert.False(Cell(last, 1).activeSelf);
        AssertGrey(0.7340f, Tex(last, 0).GetPixel(1, 0));

        Host.Run("scroll LoopScroll -2000");
        Host.Run("wait 1");
        rows = Rows("LoopScroll");
        AssertGrey(0.6929f, Tex(rows[0], 0).GetPixel(1, 0));
        Assert.Equal(6, Tex(rows[1], 0).width);
        // Four rows were shown, but rows that left went back to the pool and were used again.
        Assert.True(Host.Find("LoopScroll").GetComponent<LoopScrollRect>().content.childCount < 4);
    }

    [Fact]
    public void SavedWorksListShowsFinishBadgesAndTabsAndSwipesSwitchLists()
    {
        string folder = Open();
        // Quitting and reopening the folder shows these in-memory changes were saved and read
        // back.
        Player.main.ownedImage.AddRange(new[] { Blue, Green, Red });
        Player.main.correntImage.Add(Green);
        Host.Run("quit");
        Open(folder);
        // The three saved works fill row 0 with Blue and Green and row 1 with Red alone; Green is
        // in correntImage and shows Finish.
        var rows = Rows("LoopScroll2");
        Assert.False(Cell(rows[0], 0, "Finish").activeSelf);
        Assert.True(Cell(rows[0], 0, "Delete").activeSelf);
        Assert.False(Cell(rows[0], 0, "Recommend").activeSelf);
        Assert.True(Cell(rows[0], 1, "Finish").activeSelf);
        Assert.Equal(6, Tex(rows[1], 0).width);
        Assert.False(Cell(rows[1], 1).activeSelf);

        var main = Game.Panel<MainPanel>();
        Vector3 mid = Host.Find("Mid").transform.position;
        // Runs a command, waits 0.5 s, then checks that the expected list sits at Mid's position
        // and that panelState matches.
        Action<string, MainPanel.PanelState, Transform> step = (command, state, shown) =>
        {
            Host.Run(command);
            Host.Run("wait 0.5");
            Assert.Equal(mid, shown.position);
            Assert.Equal(state, main.panelState);
        };
        Transform gallery = main.gameObject.FindChild("LoopScroll").transform, saved = main.loopScroll2.transform;
        // Buttons and swipes mixed: each must leave the state the next one starts from.
        step("click OwnedImageBtn", MainPanel.PanelState.owned, saved);
        step("drag 300", MainPanel.PanelState.totle, gallery);
        step("drag -300", MainPanel.PanelState.owned, saved);
        Assert.True(Host.Find("TotleImageBtn").activeSelf);
        step("click TotleImageBtn", MainPanel.PanelState.totle, gallery);
        step("drag -300", MainPanel.PanelState.owned, saved);
        step("drag 300", MainPanel.PanelState.totle, gallery);
        Assert.True(Host.Find("OwnedImageBtn").activeSelf);
    }

    [Fact]
    public void OpeningAPictureAndComingBackRedrawsItFromItsSaveAndAddsItToSavedWorks()
    {
        Open();
        var texture = Tex(Rows("LoopScroll")[0], 0);
        Host.Run("click LoopScroll/ImageRoot0");
        Assert.NotNull(Game.Panel<LoadingPanel>());
        Assert.NotNull(Game.Panel<GamePanel>());
        Assert.False(Game.Panel<MainPanel>().gameObject.FindChild("Root").activeSelf);
        Assert.Equal(8, Host.Find("GameImage").GetComponent<Image>().sprite.texture.width);
        // Blue's picture is 8 cells wide, 64 cells in all, so the save marks every cell painted
        // with entry 0.
        SavePaint(Blue, i => "0", 64);

        Host.Run("wait 1");
        // Quitting adds Blue to ownedImage, and both lists redraw its cell from the save in Blue's
        // colour.
        Assert.Null(Game.Panel<LoadingPanel>());
        Host.Run("click QuitBtn");
        Host.Run("wait 1");
        Assert.Null(Game.Panel<GamePanel>());
        Assert.Equal(new[] { Blue }, Player.main.ownedImage);
        foreach (var scroll in new[] { "LoopScroll", "LoopScroll2" })
            AssertColor(Tex(Rows(scroll)[0], 0).GetPixel(1, 0), 0.2f, 0.4f, 0.8f);
        // The redraw reuses the loader's texture rather than leaving a new one each time.
        Assert.Same(texture, Tex(Rows("LoopScroll")[0], 0));
    }

    [Fact]
    public void DeleteAsksFirstThenCancelKeepsTheWorkAndOkRemovesItAndItsSave()
    {
        string folder = Open();
        Host.Run("click LoopScroll/ImageRoot0");
        Host.Run("click QuitBtn");
        SavePaint(Blue, i => "0", 64);
        string save = Path.Combine(folder, Blue);
        var panel = Game.Panel<MainPanel>().makeSurePanel;

        Host.Run("click LoopScroll2/Delete");
        Assert.True(panel.activeSelf);
        Host.Run("click CancelBtn");
        Assert.False(panel.activeSelf);
        Assert.Equal(new[] { Blue }, Player.main.ownedImage);
        Assert.True(File.Exists(save));

        Host.Run("click LoopScroll2/Delete");
        Host.Run("click OKBtn");
        Assert.False(panel.activeSelf);
        Assert.Empty(Player.main.ownedImage);
        Assert.False(File.Exists(save));
        Assert.Empty(Rows("LoopScroll2"));
        // A second later, the gallery's Blue cell is back to the unpainted hint grey.
        Host.Run("wait 1");
        AssertGrey(0.6929f, Tex(Rows("LoopScroll")[0], 0).GetPixel(1, 0));
    }

    [Fact]
    public void RecommendPutsThePictureFirstThenItsTypeAndSubTypeThenTheRest()
    {
        Open();
        // Row 1's first cell is Red, which the sort moves to the front.
        Cell(Rows("LoopScroll")[1], 0, "Recommend").GetComponent<Button>().onClick.Invoke();
        Host.Run("wait 1");
        Assert.Equal(new[] { Red, Blue, Green, "1001030002DogB", "1004000002", "1006020001FlowerD", "1009010001" },
            TemplateManager.GetTemplateData<ImageInfoData>().infos.Select(i => i.Name));
        // Row 0 now starts with Red's 6-wide picture, Blue beside it is unlocked, and Green moves
        // to row 1, still locked.
        var rows = Rows("LoopScroll");
        Assert.Equal(6, Tex(rows[0], 0).width);
        Assert.False(Cell(rows[0], 1, "Mark").activeSelf);
        Assert.True(Cell(rows[1], 0, "Mark").activeSelf);

        // After another Type came first, each of the SubType and then the rest of the Type follow.
        var table = TemplateManager.GetTemplateData<ImageInfoData>();
        table.Sort(table.infos[3]);
        table.Sort(table.infos[2]);
        Assert.Equal(new[] { Blue, Red, Green, "1001030002DogB" }, table.infos.Take(4).Select(i => i.Name));
    }

    [Fact]
    public void ListsSavedOnPauseComeBackOnTheNextStart()
    {
        string folder = Open();
        var p = Player.main;
        p.ownedImage.AddRange(new[] { Red, Blue });
        p.correntImage.AddRange(new[] { Blue, Red });
        p.unlockImage.Add(Green);
        p.markTargetTime = new DateTime(2001, 2, 3, 4, 5, 6, 7);
        var launch = Host.Find("Launch").GetComponent<Launch>();
        // The private OnApplicationPause(true) is called by reflection to save without quitting.
        typeof(Launch).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(launch, new object[] { true });

        Open(folder);
        // p is the Player from before the restart, so its values, including the time to the
        // millisecond, are compared with the reloaded ones.
        Assert.Equal(p.ownedImage, Player.main.ownedImage);
        Assert.Equal(p.correntImage, Player.main.correntImage);
        Assert.Equal(p.unlockImage, Player.main.unlockImage);
        Assert.Equal(p.markTargetTime, Player.main.markTargetTime);
        Assert.False(Cell(Rows("LoopScroll")[0], 1, "Mark").activeSelf);
        Assert.Equal(6, Tex(Rows("LoopScroll2")[0], 0).width);
    }

    [Fact]
    public void NoSaveGivesTheStartingUnlocksAndASavedListReplacesThemWhileEmptyListsStayEmpty()
    {
        string folder = Open();
        Assert.Equal(48, Player.main.unlockImage.Count);
        Assert.Equal(new[] { Blue, Red }, Player.main.unlockImage.Take(2));
        Assert.DoesNotContain(Green, Player.main.unlockImage);
        Assert.Empty(Player.main.ownedImage);

        Player.main.unlockImage = new System.Collections.Generic.List<string> { Green };
        Player.main.SaveConfig();
        Open(folder);
        Assert.Equal(new[] { Green }, Player.main.unlockImage);
        Assert.Empty(Player.main.ownedImage);
        Assert.Empty(Player.main.correntImage);
        var row = Rows("LoopScroll")[0];
        // Blue is now locked, and Green, second in row 0, is unlocked.
        Assert.True(Cell(row, 0, "Mark").activeSelf);
        Assert.False(Cell(row, 1, "Mark").activeSelf);
    }

    [Fact]
    public void LoaderDrawsHintPaintedAndOutsideCellsOfANonSquarePicture()
    {
        Game.Start();
        var image = new GameObject("Probe").AddComponent<Image>();
        Func<Texture2D> draw = () =>
        {
            // Each draw uses a fresh loader, and Load is called repeatedly until it returns true.
            var loader = new MainPanel.ImageLoader(Red);
            loader.SetImage(image.gameObject);
            while (!loader.Load())
            {
            }
            return image.sprite.texture;
        };
        var t = draw();
        // Red's picture is 6x10, and its corners are outside cells that stay white. The other
        // cells are hint grey: Red's luma 0.299*0.8 + 0.587*0.2 + 0.114*0.2 = 0.3794, halved plus
        // 0.5, gives 0.6897.
        Assert.Equal(new[] { 6, 10 }, new[] { t.width, t.height });
        AssertGrey(1, t.GetPixel(0, 0));
        AssertGrey(1, t.GetPixel(5, 9));
        AssertGrey(0.6897f, t.GetPixel(1, 0));
        AssertGrey(0.6897f, t.GetPixel(4, 9));

        // The 60 entries cover every cell, row y = 0 first: its six "0" entries paint the whole
        // row red, corners included. Meanwhile "-2" leaves (1, 1) hint grey and (0, 9) white.
        SavePaint(Red, i => i < 6 ? "0" : "-2", 60);
        t = draw();
        foreach (var x in new[] { 0, 1, 5 })
            AssertColor(t.GetPixel(x, 0), 0.8f, 0.2f, 0.2f);
        AssertGrey(0.6897f, t.GetPixel(1, 1));
        AssertGrey(1, t.GetPixel(0, 9));
    }
}
