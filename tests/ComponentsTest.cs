/*
 * Tests single game components against the engine stubs: each builds GameObjects in code, moves
 * time on with Engine.Frame or Engine.Wait, and checks the state that results. Several tests touch
 * static state (Engine's scene, Player.main, LanguageManager.LanguageId), so they call
 * Engine.Reset first and restore changed values in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEditor.XCodeEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentsTest
{
    /// <summary>
    /// Reads GameObject's private components list by reflection, so the test sees exactly the
    /// AudioSources present at that moment, in list order.
    /// </summary>
    static List<AudioSource> Sources(Component c) => ((List<Component>)typeof(GameObject)
        .GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c.gameObject)).OfType<AudioSource>().ToList();

    /// <summary>
    /// Sums the absolute x and y differences and ignores z, so (1, 2) against (1.004, 2.004) gives
    /// 0.008 and passes.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True(Math.Abs(e.x - a.x) + Math.Abs(e.y - a.y) < 0.01f, e + " " + a);

    [Fact]
    public void SoundEffectsEndAndOneBackgroundLoopsUnlessMuted()
    {
        const string B = "TestBeep";
        string dir = Application.dataPath + "/Resources/Sounds/", wav = dir + B + ".wav";
        Directory.CreateDirectory(dir);
        // A WAV header (8-bit mono, 1000 bytes a second), then 500 bytes of data: 0.5 s.
        File.WriteAllBytes(wav, Convert.FromBase64String("UklGRhgCAABXQVZFZm10IBAAAAABAAEA6AMAAOgDAAABAAgAZGF0YfQBAAA=").Concat(new byte[500]).ToArray());
        // A fresh Player starts with default sound settings, and the old one is restored in
        // finally.
        var old = Player.main;
        Player.main = new Player();
        try
        {
            Engine.Reset();
            var sound = new GameObject("Sound").AddComponent<SoundControl>();
            // Two one-shots of the 0.5 s clip at pitch 1 and 2: at pitch 2 the clip ends after
            // 0.25 s, so at 0.4 s only the pitch-1 source is left, and by 0.6 s both are gone.
            sound.PlaySound(B);
            sound.PlaySound(B, 2);
            Assert.Equal(new[] { 1f, 2f }, Sources(sound).Select(a => a.pitch));
            Assert.All(Sources(sound), a => Assert.True(a.isPlaying && !a.loop && a.volume == 0.5f));
            Engine.Wait(0.4f);
            Assert.Equal(1f, Sources(sound).Single().pitch);
            Engine.Wait(0.2f);
            Assert.Empty(Sources(sound));

            // A second background call replaces the first source instead of adding one, and after
            // 2 s the new source is still there because it loops.
            sound.PlaySoundBG(B, 1);
            var first = Sources(sound).Single();
            sound.PlaySoundBG(B, 1.5f);
            var bg = Sources(sound).Single();
            Engine.Wait(2);
            Assert.True(bg != first && bg.loop && bg.isPlaying && bg.pitch == 1.5f && Sources(sound).Single() == bg);
            sound.SetBGPitch(0.5f);
            Assert.Equal(0.5f, bg.pitch);

            // With SoundOpen at 1, the next three calls add no source and leave the pitch at 0.5,
            // but StopBG still removes the background source.
            Player.main.SoundOpen = 1;
            sound.PlaySound(B);
            sound.PlaySoundBG(B, 3);
            sound.SetBGPitch(2);
            Assert.True(Sources(sound).Single() == bg && bg.pitch == 0.5f);
            sound.StopBG();
            Assert.Empty(Sources(sound));
        }
        finally
        {
            Player.main = old;
            File.Delete(wav);
            if (!Directory.EnumerateFileSystemEntries(dir).Any())
                Directory.Delete(dir);
        }
    }

    [Fact]
    public void LanguageItemsRegisterAndShowTheCurrentLanguage()
    {
        Engine.Reset();
        try
        {
            var text = new GameObject("Text").AddComponent<Text>();
            text.text = "购买成功！！！";
            var textItem = text.gameObject.AddComponent<LanguageTextItem>();
            var image = new GameObject("Image").AddComponent<Image>();
            var imageItem = image.gameObject.AddComponent<LanguageImageItem>();
            imageItem.sprites[0] = Sprite.Create(new Texture2D(4, 2), new Rect(0, 0, 4, 2), Vector2.zero);
            imageItem.sprites[1] = Sprite.Create(new Texture2D(6, 3), new Rect(0, 0, 6, 3), Vector2.zero);
            imageItem.nativeSize = true;
            // After one frame, language 0 is in effect: the text keeps its Chinese string, and
            // nativeSize resizes the image to sprites[0]'s 4 px width.
            Engine.Frame();
            Assert.Equal("购买成功！！！", text.text);
            Assert.Same(imageItem.sprites[0], image.overrideSprite);
            Assert.Equal(4, image.rectTransform.sizeDelta.x);

            // Every registered item is refreshed after LanguageId changes, so the text shows its
            // English entry and the image shows sprites[1] at 6x3.
            LanguageManager.LanguageId = 1;
            foreach (var item in LanguageManager.languageItems)
                item.Refresh();
            Assert.Equal("Purchase successful!!!", text.text);
            Assert.Same(imageItem.sprites[1], image.overrideSprite);
            Assert.Equal(3, image.rectTransform.sizeDelta.y);
            UnityEngine.Object.Destroy(text.gameObject);
            Assert.DoesNotContain(textItem, LanguageManager.languageItems);
        }
        finally
        {
            LanguageManager.LanguageId = 0;
            Engine.Reset();
        }
    }

    [Fact]
    public void NumTextShowsThousandsMillionsAndBillions()
    {
        var num = new GameObject("Num").AddComponent<NumText>();
        var shown = new[] { "999", "1500", "2345678", "7000000000", "abc", "" }.Select(v => { num.text = v; return num.text; });
        // From 1000 up, the value is divided, rounded to two decimals and given a suffix: 2345678
        // / 1000000 = 2.345678 gives 2.35M. Smaller numbers, text and empty strings pass through
        // unchanged.
        Assert.Equal(new[] { "999", "1.50K", "2.35M", "7.00B", "abc", "" }, shown);
    }

    [Fact]
    public void CameraFollowsItsMovingTargetAndZooms()
    {
        Engine.Reset();
        var control = new GameObject("Control").AddComponent<cameracontroll>();
        var camera = (control.camera = new GameObject("Camera")).AddComponent<Camera>();
        // Each move is checked after 15 frames against the target's earlier position: Up moves it
        // by -1 on y, Left by +1 on x, and Stop leaves it still.
        foreach (var (move, dir) in new (Action, Vector3)[] { (control.Up, new Vector3(0, -1)), (control.Left, new Vector3(1, 0)),
            (control.Down, new Vector3(0, 1)), (control.Right, new Vector3(-1, 0)), (control.Stop, Vector3.zero) })
        {
            Vector3 target = control.targetPos;
            move();
            for (int i = 0; i < 15; i++)
                Engine.Frame();
            Near(target + dir, control.targetPos);
        }
        Engine.Wait(2);
        Near(control.targetPos, camera.transform.position);
        control.Big();
        Assert.Equal(3, camera.orthographicSize);
        control.Small();
        control.Small();
        Assert.Equal(7, camera.orthographicSize);
    }

    [Fact]
    public void SpinnerTextTestAndTest123FillTheirObjects()
    {
        Engine.Reset();
        var spinner = new GameObject("Spinner").AddComponent<SpinnerTest>();
        spinner.transform.position = new Vector3(3, 4);
        spinner.sprite = new GameObject("Sprite");
        var terms = new GameObject("Terms").AddComponent<TextTest>();
        terms.text = terms.gameObject.AddComponent<Text>();
        var memory = new GameObject("Memory").AddComponent<Text>();
        memory.gameObject.AddComponent<test123>();
        // One frame runs the start-up of all three components. SpinnerTest's 100 children sit 10
        // apart from world x = 0, although the spinner is at (3, 4). TextTest's terms have their
        // literal backslash-n turned into line breaks. test123 writes the memory size into its
        // Text.
        Engine.Frame();
        Assert.Equal(100, spinner.transform.childCount);
        for (int i = 0; i < 100; i++)
            Near(new Vector3(i * 10, 0), spinner.transform.GetChild(i).position);
        Assert.StartsWith("像素涂色提供三种订阅方式：\n1)", terms.text.text);
        Assert.DoesNotContain("\\n", terms.text.text);
        Assert.Equal(SystemInfo.systemMemorySize.ToString(), memory.text);
    }

    [Fact]
    public void XClassWritesBelowReplacesAndLogsMisses()
    {
        string file = Path.GetTempFileName(), missing = file + ".missing";
        // WriteBelow puts a line break and NEW right after the first MARK only, so the old line
        // break follows and leaves an empty line; Replace then changes every MARK.
        File.WriteAllText(file, "a\nMARK\nb MARK\n");
        var x = new XClass(file);
        x.WriteBelow("MARK", "NEW");
        Assert.Equal("a\nMARK\nNEW\n\nb MARK\n", File.ReadAllText(file));
        x.Replace("MARK", "M");
        string done = File.ReadAllText(file);
        Assert.Equal("a\nM\nNEW\n\nb M\n", done);
        // A marker that is not found only logs a line naming it and leaves the file unchanged; a
        // missing file is logged by its path and not created.
        Assert.All(new[] { Game.Output(() => x.WriteBelow("NONE", "z")), Game.Output(() => x.Replace("NONE", "z")) }, l => Assert.Contains("NONE", l));
        Assert.Equal(done, File.ReadAllText(file));
        Assert.Contains(missing, Game.Output(() => new XClass(missing)));
        Assert.False(File.Exists(missing));
        Assert.Equal("PostProcess: done", Game.Output(() => XCodePostProcess.Log("done")).Trim());
        File.Delete(file);
    }

    [Fact]
    public void BuildIniSplitsCrlfLinesAtTheFirstEquals()
    {
        var ini = new TemplateDict<string, TxtTemplate>();
        // Lines split on \r\n at the first '=': 'a=b=c' gives a and b=c, and [n] becomes a line
        // break. Lines with no '=', an empty key or an empty value are dropped, and a bare \n
        // stays inside lf's value.
        ini.BuildIni("a=b=c\r\nk=x[n]y\r\nnoequals\r\n=v\r\nempty=\r\nlf=1\nlf2=2\r\n");
        Assert.Equal(new[] { "a|b=c", "k|x\ny", "lf|1\nlf2=2" }, ini.data.Select(t => t.Key + "|" + t.Value));
        // When the text has no '=' at all, each line becomes both key and value, and the result
        // replaces the earlier data.
        ini.BuildIni("one\r\ntwo\nthree\r\n");
        Assert.Equal(new[] { "one|one", "two\nthree|two\nthree" }, ini.data.Select(t => t.Key + "|" + t.Value));
    }

    [Fact]
    public void TablesBuildFromXmlInitKeepsFirstKeyForQueries()
    {
        var real = new TemplateDict<string, ImageInfo>();
        real.Build((TextAsset)Resources.Load("Tables/ImageInfo"));
        Assert.Equal("1000010004 7", real.data[0].Name + " " + real.data.Length);
        var table = new TemplateDict<string, ImageInfo>();
        table.BuildString("<Object><Property Name=\"a\" Size=\"1\" Type=\"T\"/><Property Name=\"b\" Size=\"2\" Type=\"U\"/><Property Name=\"a\" Size=\"3\" Type=\"T\"/></Object>");
        // Init reports the repeated key a at row 3, counting from 1, and keeps the first row, so a
        // has Size 1.
        Assert.Contains("Dumplicated key a at ImageInfo template, row 3", Game.Output(table.Init));
        Assert.Equal(1, table.GetTemplate("a").Size);
        Assert.True(table.HasTemplate("b") && !table.HasTemplate("c"));
        Assert.Contains("Can't find data with c", Game.Output(() => Assert.Null(table.GetTemplate("c"))));
        // Visit and the queries see the keyed rows only: the sum is 1 + 2 = 3, not 6, and QueryAll
        // for type T misses the duplicate's Size 3.
        int sum = 0;
        table.Visit(t => sum += t.Size);
        Assert.Equal(3, sum);
        Assert.Equal(new[] { 1 }, table.QueryAll(t => t.Type == "T").Select(t => t.Size));
        Assert.Equal("b", table.Query(t => t.Size > 1).Name);
        Assert.Null(table.Query(t => t.Size > 5));
    }

    [Fact]
    public void PluginXmlUtilRoundTrips()
    {
        var type = typeof(MyList<ImageInfo>);
        string xml = PluginXmlUtil.Serializer(type, new MyList<ImageInfo> { new ImageInfo { Name = "x", Size = 4, Type = "T", SubType = "01" } });
        foreach (var back in new[] { PluginXmlUtil.Deserialize(type, xml), PluginXmlUtil.Deserialize(type, new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml))) })
        {
            var row = ((MyList<ImageInfo>)back).Single();
            Assert.Equal("x 4 T 01", row.Name + " " + row.Size + " " + row.Type + " " + row.SubType);
        }
    }

    [Theory]
    [InlineData(typeof(LoopHorizontalScrollRect))]
    [InlineData(typeof(LoopVerticalScrollRect))]
    public void LoopScrollMakesCallsBackAndRecyclesItems(Type type)
    {
        Engine.Reset();
        var go = new GameObject("Scroll");
        // The object stays inactive until content and viewport are set, so its Awake and OnEnable
        // run with both in place.
        go.SetActive(false);
        var scroll = (LoopScrollRect)go.AddComponent(type);
        var content = scroll.content = (RectTransform)new GameObject("Content").transform;
        content.SetParent(scroll.viewport = (RectTransform)new GameObject("View").transform);
        scroll.viewport.sizeDelta = new Vector2(250, 250);
        go.SetActive(true);
        var pool = new GameObject("Pool").transform;
        List<int> called = new List<int>(), despawned = new List<int>();
        int made = 0;
        // There are twenty items: fill names each one by index, despawn moves it to the pool, and
        // spawn reuses the pool's first child or counts a new object in made.
        LoopScrollManager.Start(scroll, 20, (item, i) => { item.name = "" + i; called.Add(i); }, (t, i) => { t.SetParent(pool); despawned.Add(i); },
            () => pool.childCount > 0 ? pool.GetChild(0).gameObject : new GameObject("New" + made++));
        Vector2 forward = type == typeof(LoopHorizontalScrollRect) ? new Vector2(-1, 0) : new Vector2(0, 1);
        Func<float, string> scrollTo = d =>
        {
            content.anchoredPosition = forward * d;
            Engine.Frame();
            return string.Join(",", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject.name));
        };
        // Items are 100 apart, so a 250 viewport at 0 shows items 0-2. At 350 it covers 350-600,
        // which is items 3-5, after items 0, 1 and 2 go to the pool in that order.
        Assert.Equal("0,1,2", scrollTo(0));
        Near(forward * -200, content.GetChild(2).localPosition);
        Assert.Equal("3,4,5", scrollTo(350));
        Assert.Equal(new[] { 0, 1, 2 }, despawned);
        Assert.Equal(4, made);
        Assert.Equal("17,18,19", scrollTo(5000));
        Assert.Equal("0,1,2", scrollTo(-5000));
        called.Clear();
        LoopScrollManager.RefreshData(scroll);
        Assert.Equal(new[] { 0, 1, 2 }, called);
        despawned.Clear();
        // Clear despawns the shown items in reverse order, and content is empty after the next
        // frame.
        LoopScrollManager.Clear(scroll);
        Assert.Equal(new[] { 2, 1, 0 }, despawned);
        Engine.Frame();
        Assert.Equal(0, content.childCount);
    }
}
