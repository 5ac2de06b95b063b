// Stand-in for the host (the Unity player running the game's scene): builds the scene's objects and runs typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ConsolePlayer
{
    public static class Host
    {
        /// <summary>What the scene holds: the Launch object and the GiftControl object with its parts.</summary>
        public static void Start(string dataPath)
        {
            Engine.Reset();
            // Set to the folder given as the first argument, "save" by default; in Unity
            // persistentDataPath is read-only and fixed by the platform.
            Application.persistentDataPath = dataPath;
            var gift = new GameObject("GiftControl").AddComponent<GiftControl>();
            gift.GiftIcon = NewButton("GiftIcon", gift.transform, gift.GiftPanelShow);
            gift.GiftPannel = new GameObject("GiftPannel");
            gift.GiftPannel.transform.SetParent(gift.transform);
            gift.GiftPannel.SetActive(false);
            gift.Input = new GameObject("Input").AddComponent<InputField>();
            gift.Input.transform.SetParent(gift.GiftPannel.transform);
            NewButton("ExchangeBtn", gift.GiftPannel.transform, gift.ExchangeGift);
            NewButton("GiftCloseBtn", gift.GiftPannel.transform, gift.GiftPanelHide);

            var launchObject = new GameObject("Launch");
            launchObject.SetActive(false);
            var launch = launchObject.AddComponent<Launch>();
            launch.Icon = new Texture2D(64, 64);
            launch.ShareImage = new Texture2D(64, 64);
            launchObject.SetActive(true);
            Engine.Wait(1);
        }

        static GameObject NewButton(string name, Transform parent, Action onClick)
        {
            var button = new GameObject(name).AddComponent<Button>();
            button.transform.SetParent(parent);
            button.onClick.AddListener(() => onClick());
            return button.gameObject;
        }

        /// <summary>The first active object of that name ("A/B": B below A), the top-most panel searched first.</summary>
        public static GameObject Find(string path)
        {
            var roots = Engine.Roots.Reverse().ToList();
            var uiRoot = roots.FirstOrDefault(r => r.name == "UIRoot");
            var order = uiRoot == null ? roots : Enumerable.Range(0, uiRoot.transform.childCount).Reverse()
                .Select(i => uiRoot.transform.GetChild(i).gameObject).Concat(roots.Where(r => r != uiRoot));
            GameObject found = null;
            foreach (string name in path.Split('/'))
            {
                var from = found == null ? order : new[] { found };
                found = from.SelectMany(Tree).FirstOrDefault(g => g.name == name && g.activeInHierarchy && g != found);
                if (found == null)
                    throw new ArgumentException("No active object " + path);
            }
            return found;
        }

        static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (var child in Tree(go.transform.GetChild(i).gameObject))
                    yield return child;
            }
        }

        /// <summary>Runs one typed command; false once the game has quit.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            switch (words[0])
            {
                case "click":
                    Find(words[1]).GetComponent<Button>().onClick.Invoke();
                    Engine.Frame();
                    break;
                case "type":
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    break;
                case "key":
                    var key = Enum.Parse<KeyCode>(words[1]);
                    Input.SetKey(key, true);
                    Engine.Frame();
                    Input.SetKey(key, false);
                    Engine.Frame();
                    break;
                case "drag":
                    // touchCount and mousePosition are assigned to fake a one-finger drag of DX in
                    // four steps; in Unity both are read-only and come from the device.
                    Input.touchCount = 1;
                    Input.mousePosition = new Vector3(360, 640, 0);
                    Input.SetKey(KeyCode.Mouse0, true);
                    Engine.Frame();
                    for (int i = 0; i < 4; i++)
                    {
                        Input.mousePosition += new Vector3(float.Parse(words[1]) / 4, 0, 0);
                        Engine.Frame();
                    }
                    Input.SetKey(KeyCode.Mouse0, false);
                    Engine.Frame();
                    Input.touchCount = 0;
                    break;
                case "scroll":
                    Find(words[1]).GetComponent<LoopScrollRect>().content.anchoredPosition += new Vector2(0, float.Parse(words[2]));
                    Engine.Frame();
                    break;
                case "wait":
                    Engine.Wait(float.Parse(words[1]));
                    break;
                case "show":
                    foreach (var root in Engine.Roots)
                        Show(root, 0);
                    break;
                case "png":
                    File.WriteAllBytes(words[2], Find(words[1]).GetComponent<Image>().sprite.texture.EncodeToPNG());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("Commands: click NAME, type NAME TEXT, key KEY, drag DX, scroll NAME DY, wait SECONDS, show, png NAME FILE, quit");
                    break;
            }
            return !Engine.HasQuit;
        }

        static void Show(GameObject go, int depth)
        {
            if (!go.activeSelf)
                return;
            string line = new string(' ', depth * 2) + go.name;
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            var input = go.GetComponent<InputField>();
            if (text != null)
                line += " \"" + text.text + "\"";
            if (input != null)
                line += " [" + input.text + "]";
            if (image != null && image.sprite != null)
                line += " sprite " + image.sprite.rect.width + "x" + image.sprite.rect.height;
            Console.WriteLine(line);
            for (int i = 0; i < go.transform.childCount; i++)
                Show(go.transform.GetChild(i).gameObject, depth + 1);
        }

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "save");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    if (!Run(line))
                        return;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.GetBaseException().Message);
                }
            }
            Application.Quit();
        }
    }
}
