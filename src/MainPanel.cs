/*
 * Runs the main picture screen: a list of all pictures and a list of owned pictures sit side by
 * side and are switched by two buttons or by a horizontal swipe handled in Update, next to a
 * random recommended-picture slot and confirm dialogs for quitting and deleting. Each shown
 * picture is drawn by an ImageLoader, shared per picture ID, which reads the picture's colour grid
 * and any saved painting progress and fills two textures one pixel per call. FixedUpdate drives
 * the head of a loader queue, and list rows, the recommendation slot and the free-get preview
 * attach and detach their Image objects as rows are filled and recycled. Locked pictures go
 * through a rewarded ad or the mark panel; unlocked and owned ones open a GamePanel and hide this
 * panel, and Show brings it back and reloads one given picture. Setup is staged by delay timers:
 * the mark time text at 0.1 s, the lists and recommendation at 0.2 s, and on iPhone a purchase
 * restore at 3 s after the lists are set up.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Events;
using BelviNia.LANLANIA;

public class MainPanel : PanelLogic
{
    /// <summary>
    /// totle puts the all-pictures list (loopScroll) at the Mid anchor; owned puts the owned list
    /// (loopScroll2) there and pushes the first list to Right.
    /// </summary>
    public PanelState panelState = PanelState.totle;

    /// <summary>
    /// Rows of pictures from Player.main.ownedImage, two per row, each with a delete button.
    /// </summary>
    public LoopVerticalScrollRect loopScroll2;
    /// <summary>
    /// Rows of every picture in infos, two per row, with recommend, free and mark buttons.
    /// </summary>
    private LoopVerticalScrollRect loopScroll;
    private Button totleImageBtn;
    private Button ownedImageBtn;
    private Transform left;
    private Transform mid;
    private Transform right;
    private GameObject adMask;
    public GameObject makeSurePanel;
    /// <summary>
    /// Loader queue used when needPreload is set; FixedUpdate works on index 0, and GetImage moves
    /// a loader to the front so the pictures on screen load first.
    /// </summary>
    private List<ImageLoader> imageLoaders;
    private Dictionary<string, ImageLoader> imageLoadersDic;
    public GameObject freegetPanel;
    private Button freeGetBtn;
    private GameObject showImg;
    private Button showImgRefresh;
    private Button showImgMovie;
    private GameObject showRoot;
    private GameObject vedioTipText;
    private GameObject markTipText;
    /// <summary>
    /// Chooses between two loader sets: with it, every picture gets a loader up front
    /// (imageLoadersDic/imageLoaders); without it, loaders are made and destroyed as images appear
    /// and leave (dynamicImgLoader/dynamicImgLoaderList). OnInit sets it to false.
    /// </summary>
    private bool needPreload;
    /// <summary>
    /// Horizontal distance from loopScroll to the Left anchor, read in WaitOneFrame; it is the
    /// offset.x that stands for the owned state, and the swipe clamp and release thresholds are
    /// based on it.
    /// </summary>
    private float dis;
    /// <summary>
    /// Drag offset added to both lists' starting positions while swiping; only x is changed.
    /// </summary>
    private Vector3 offset;
    private Vector3 l1OriPos;
    private Vector3 l2OriPos;
    private Image freegetImage;
    private GameObject makeSureQuitPanel;
    private Text Time;
    private List<ImageInfo> infos;
    public TextureData data;
    public Dictionary<int, UnityEngine.Color> colorlist;
    private Vector2 mapsize;
    private int setCount;
    /// <summary>
    /// Pointer position from the previous frame; the horizontal difference to the current one gives
    /// tempSpeed.
    /// </summary>
    private Vector3 lastPoint;
    private bool moving;
    /// <summary>
    /// offset.x as it was when the last switch tween finished (0 or dis); a drag starts from it,
    /// and moving must drift more than 1 away from it to count as a swipe.
    /// </summary>
    private Vector3 lastOffset;
    private float tempSpeed;
    private string watchMoviePic;
    /// <summary>
    /// Cap on Load calls per fixed step; OnInit replaces this value with 1000.
    /// </summary>
    private int limit = 100;

    public MainPanel() : base("MainPanel")
    {
    }

    /// <summary>
    /// One loader per picture ID, shared by every GameObject that shows that picture; the list
    /// beside it is the load queue FixedUpdate works through from its head.
    /// </summary>
    private Dictionary<string, ImageLoader> dynamicImgLoader = new Dictionary<string, ImageLoader>();
    private List<ImageLoader> dynamicImgLoaderList = new List<ImageLoader>();
    /// <summary>
    /// Gives imgObj to the loader for imgID, making and queueing a new loader at the end of the
    /// queue when none exists; the returned loader is kept by RefreshShowImg as showImgLoader.
    /// </summary>
    ImageLoader AddLoader(string imgID, GameObject imgObj)
    {
        ImageLoader loader = null;
        if (dynamicImgLoader.TryGetValue(imgID, out loader))
        {
            loader.SetImage(imgObj);
        }
        else
        {
            loader = new ImageLoader(imgID);
            loader.SetImage(imgObj);
            dynamicImgLoader.Add(imgID, loader);
            dynamicImgLoaderList.Add(loader);
        }
        return loader;
    }

    /// <summary>
    /// Reloads a picture's data and puts its loader at the end of the queue. A loader that had
    /// finished was already taken off the queue by FixedUpdate, so Remove does nothing and Add
    /// queues it again to redraw with the new progress.
    /// </summary>
    void RefreshLoader(string imgID)
    {
        ImageLoader loader = null;
        if (dynamicImgLoader.TryGetValue(imgID, out loader))
        {
            loader.Refresh();
            dynamicImgLoaderList.Remove(loader);
            dynamicImgLoaderList.Add(loader);
        }
    }

    /// <summary>
    /// Detaches imgObj from its loader and destroys the loader once no object uses it. A null ID
    /// returns at once, which covers RemoveWatchMoviePic before any preview has been shown.
    /// </summary>
    void RemoveLoader(string imgID, GameObject imgObj)
    {
        if (imgID == null)
            return;
        ImageLoader loader = null;
        if (dynamicImgLoader.TryGetValue(imgID, out loader))
        {
            loader.RemoveImage(imgObj);
            // The sprite was made by Sprite.Create in ImageLoader for this object, so it is
            // destroyed here and the reference cleared before the row or slot is reused.
            Destroy(imgObj.GetComponent<Image>().sprite);
            imgObj.GetComponent<Image>().sprite = null;
            // The last user is gone, so the loader's textures are released and it leaves both the
            // map and the queue; a later AddLoader for the same ID starts a new one.
            if (loader.imgObjs.Count == 0)
            {
                dynamicImgLoader.Remove(imgID);
                loader.Ondestory();
                dynamicImgLoaderList.Remove(loader);
            }
        }
    }
    protected override void OnClose(bool pushSelf)
    {
    }

    /// <summary>
    /// Finds the child objects, binds every button and starts the delayed setup; InitLoopScroll
    /// needs the templates and player data, so it runs on the 0.2 s timer and not here.
    /// </summary>
    protected override void OnInit()
    {
        panelState = PanelState.totle;
        // White with zero alpha: the colour ImageLoader writes for blank cells of the completed
        // texture.
        empty = new UnityEngine.Color(1, 1, 1, 0);
        tweening = false;
        vedioTipText = gameObject.FindChild("VedioTipText");
        markTipText = gameObject.FindChild("MarkTipText");
        needPreload = false;
        adMask = gameObject.FindChild("ADMask");
        limit = 1000;

        Root = gameObject.FindChild("Root");

        imageLoaders = new List<ImageLoader>();
        Time = gameObject.FindChild<Text>("Time");

        imageLoadersDic = new Dictionary<string, ImageLoader>();
        showrootFalse = gameObject.FindChild<RectTransform>("ShowrootFalse");
        showrootOpen = gameObject.FindChild<RectTransform>("ShowrootOpen");

        freegetImage = gameObject.FindChild<Image>("FreegetImage");

        showRoot = gameObject.FindChild("ShowRoot");

        makeSureQuitPanel = gameObject.FindChild("MakeSureQuitPanel");
        showImgRefresh = gameObject.FindChild<Button>("ShowImgRefresh");
        showImg = gameObject.FindChild("ShowImg");
        showImgMovie = gameObject.FindChild<Button>("ShowImgMovie");
        makeSurePanel = gameObject.FindChild("MakeSurePanel");
        freeGetBtn = gameObject.FindChild<Button>("FreeGetBtn");
        freegetPanel = gameObject.FindChild("FreegetPanel");
        var ImageRoot = gameObject.FindChild("Images");

        totleImageBtn = gameObject.FindChild<Button>("TotleImageBtn");
        ownedImageBtn = gameObject.FindChild<Button>("OwnedImageBtn");
        left = gameObject.FindChild<Transform>("Left");
        mid = gameObject.FindChild<Transform>("Mid");
        right = gameObject.FindChild<Transform>("Right");


        BindButton("CancelQuitBtn", () =>
        {
            makeSureQuitPanel.gameObject.SetActive(false);
        });
        BindButton("OKQuitBtn", () =>
        {
            Application.Quit();
        });

        BindButton("CloseFreeget", () =>
        {
            TJGA.T06("CloseFreeget");
            freegetPanel.SetActive(false);
            RemoveWatchMoviePic();
            TJGA.Event("getfree_close");
        });

        loopScroll = gameObject.FindChild<LoopVerticalScrollRect>("LoopScroll");
        loopScroll2 = gameObject.FindChild<LoopVerticalScrollRect>("LoopScroll2");

        // Tween both lists into the totle layout in 0.1 s; DOKill first stops any switch tween
        // still running so two moves don't fight. offset is reset only on completion, so a swipe
        // starts from the finished position.
        BindButton(totleImageBtn, () =>
        {
            TJGA.T06("TotleImageBtn");
            tweening = true;
            panelState = PanelState.totle;
            totleImageBtn.gameObject.SetActive(false);
            ownedImageBtn.gameObject.SetActive(true);
            loopScroll.transform.DOKill();
            loopScroll2.transform.DOKill();
            loopScroll.transform.DOMove(mid.position, 0.1f).OnComplete(() =>
            {
                tweening = false;
                offset.x = 0;
                lastOffset = offset;
            });
            loopScroll2.transform.DOMove(left.position, 0.1f);

        });




        // Mirror of the totle button: the all-pictures list goes to Right and the owned list to
        // Mid, and offset.x becomes dis when the move ends.
        BindButton(ownedImageBtn, () =>
        {
            TJGA.Event("collection_home");
            TJGA.T06("OwnedImageBtn");
            tweening = true;
            panelState = PanelState.owned;
            totleImageBtn.gameObject.SetActive(true);
            ownedImageBtn.gameObject.SetActive(false);
            loopScroll.transform.DOKill();
            loopScroll2.transform.DOKill();
            loopScroll.transform.DOMove(right.position, 0.1f).OnComplete(() =>
            {
                tweening = false;
                offset.x = dis;
                lastOffset = offset;
            });
            loopScroll2.transform.DOMove(mid.position, 0.1f);
        });





        // The Images object is the template for list rows; both lists pop rows from and push them
        // back to this pool.
        PoolManagerUtils.CreatePrefabPool(PoolManagerUtils.PoolKey.ImageRoot, ImageRoot, false);

        BindButton("OKBtn", SureDelete);
        BindButton("CancelBtn", () =>
        {
            TJSDKBase.Instance.AnalyzeEvent("no", null);
            TJGA.T06("CancelDelete");
            makeSurePanel.SetActive(false);

            TJGA.Event("no_delete");
        });
        BindButton(showImgRefresh, () =>
        {
            TJGA.T06("RefreshRecommand");
            TJGA.Event("random_recommend");
            RefreshShowImg();
        }, UIBase.ButtonAniType.shake, true );

        BindButton(showImgMovie, ShowObjMovieClick, UIBase.ButtonAniType.shake, true);

        // Shows how much mark time is left and records whether mark was active, which Show
        // compares against later.
        TimerManager.AddDelayTimer("waitPayInit1", 0.1f, (args) =>
        {


            if (Player.main.Mark)
            {
                System.TimeSpan timeLeft = Player.main.markTargetTime - System.DateTime.Now;
                // The largest whole unit above 1 is shown: 2.5 days left shows 2 days, 5 hours
                // shows 5 hours, and under a minute nothing is shown.
                if (timeLeft.TotalDays > 1)
                {
                    ShowLeftTime((int)timeLeft.TotalDays + " 天剩余");
                }
                else if (timeLeft.TotalHours > 1)
                {
                    ShowLeftTime((int)timeLeft.TotalHours + " 小时剩余");
                }
                else if (timeLeft.TotalMinutes > 1)
                {
                    ShowLeftTime((int)timeLeft.TotalMinutes + " 分钟剩余");
                }

                lastMarkState = true;
            }
            else
            {
                lastMarkState = false;
            }
        });


        // Runs after the mark check above, so lastMarkState is set before the lists and
        // recommendation are built.
        TimerManager.AddDelayTimer("waitPayInit", 0.2f, (args) =>
         {
             InitLoopScroll();
             RefreshShowImg();

         });



    }
    /// <summary>
    /// Fades the time text in over 0.5 s, keeps it for 2 s, then fades it out over 0.5 s.
    /// </summary>
    void ShowLeftTime(string _text)
    {
        Time.text = _text;
        Time.DOFade(1, 0.5f).OnComplete(() =>
        {
            Time.DOFade(0, 0.5f).SetDelay(2);
        });
    }

    /// <summary>
    /// With needPreload, makes one loader per picture in infos order; the list order is the order
    /// FixedUpdate loads them in. Dictionary.Add throws if two pictures share a Name.
    /// </summary>
    void PreloadAll()
    {
        if (needPreload)
        {

            for (int i = 0; i < infos.Count; i++)
            {


                imageLoadersDic.Add(infos[i].Name, new ImageLoader(infos[i].Name));
                imageLoaders.Add(imageLoadersDic[infos[i].Name]);

            }
        }
    }

    /// <summary>
    /// Restores a purchase through ApplePay: a restored good runs as long from now as when it was bought.
    /// </summary>
    public void CheckMarkState()
    {
        ApplePay.Instance.RestorePay((goodID, ok) =>
        {
            // The restored good's position in this array picks the length: position 0 gives 7
            // days, 1 gives one month, 2 gives one year, each counted from now.
            int index = Array.IndexOf(new[] { "8", "25", "120" }, goodID);
            // A failed restore or a good not in the array leaves markTargetTime unchanged and only
            // shows a toast.
            if (!ok || index < 0)
            {
                TJSDKBase.Instance.toastText("没有可恢复的购买");
                return;
            }
            var time = DateTime.Now;
            Player.main.markTargetTime = index == 0 ? time.AddDays(7) : index == 1 ? time.AddMonths(1) : time.AddYears(1);
            Player.main.SaveConfig();
            ResotreBuySuccess(index);
        });
    }
    /// <summary>
    /// Reads the picture list, makes loaders if preloading, queues the iPhone purchase restore for
    /// 3 s later and builds both lists.
    /// </summary>
    void InitLoopScroll()
    {
        infos = TemplateManager.GetTemplateData<ImageInfoData>().infos;

        PreloadAll();

        TimerManager.AddDelayTimer("CheckMarkState2", 1.5f, (args) =>
        {
        });


        TimerManager.AddDelayTimer("CheckMarkState", 3f, (args) =>
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CheckMarkState();


            }
            else if (Application.platform == RuntimePlatform.Android)
            {

            }
        });
        InitLeftScroll();
        // The owned list is cleared before it is built, so rows from an earlier build are not left
        // in it.
        loopScroll2.ClearCells();
        InitRightScroll();
    }
    /// <summary>
    /// Rebuilds the all-pictures list and the recommendation so rows drop their mark buttons, then
    /// closes the free-get preview and detaches its image.
    /// </summary>
    public void ResotreBuySuccess(int day)
    {
        loopScroll.ClearCells();
        InitLeftScroll();
        RefreshShowImg();
    
        freegetPanel.SetActive(false);
        RemoveWatchMoviePic();
    }
    public static UnityEngine.Color empty;
    private GameObject Root;

    public void ShowQuit()
    {
        makeSureQuitPanel.SetActive(true);
    }


    void InitRightScroll()
    {
        // Each row holds two pictures. The count is rounded up, so one cell is hidden when the list
        // has an odd length.
        var count = (Player.main.ownedImage.Count + 1) / 2;
        // The callbacks fill a row, empty a row before it goes back to the pool, and pop a new row
        // from the pool.
        LoopScrollManager.Start(
loopScroll2
, count
, InitItem2
, (item, index) =>
{




    ImageLoader loader = null;

    // Each half is detached only if its index exists in the owned list; with 3 owned pictures, row
    // 1 has only index 2, and index 3 is skipped.
    if (

        2 * index < Player.main.ownedImage.Count

        )
    {
        if (needPreload)
        {
            if (imageLoadersDic.TryGetValue(Player.main.ownedImage[2 * index], out loader))
            {


                loader.RemoveImage(item.gameObject.FindChild("TargetImage0"));
            }
        }
        else
        {

            if (dynamicImgLoader.TryGetValue(Player.main.ownedImage[2 * index], out loader))
            {

                // RemoveLoader also destroys the sprite on TargetImage0 and drops the loader when
                // this was its last image.
                RemoveLoader(Player.main.ownedImage[2 * index], item.gameObject.FindChild("TargetImage0"));
            }
        }
    }
    if (2 * index + 1 < Player.main.ownedImage.Count)
    {


        if (needPreload)
        {
            if (imageLoadersDic.TryGetValue(Player.main.ownedImage[2 * index + 1], out loader))
            {


                loader.RemoveImage(item.gameObject.FindChild("TargetImage1"));
            }
        }
        else
        {

            if (dynamicImgLoader.TryGetValue(Player.main.ownedImage[2 * index + 1], out loader))
            {

                RemoveLoader(Player.main.ownedImage[2 * index + 1], item.gameObject.FindChild("TargetImage1"));
            }

        }

    }
    // Both picture objects are hidden before pooling; ImageLoader turns them on again when a
    // sprite is set.
    item.gameObject.FindChild("TargetImage0").SetActive(false);
    item.gameObject.FindChild("TargetImage1").SetActive(false);
    PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.ImageRoot, item.gameObject);
}
, () =>
{

    // Rows come from the ImageRoot pool made in OnInit.
    var itemObj = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.ImageRoot);


    return itemObj;
}
);
    }
    void InitLeftScroll()
    {
        // Two pictures per row, rounded up: 7 pictures give 4 rows, and SetInfo hides the right
        // half of the last row because index 7 is past the end.
        var count = (infos.Count + 1) / 2;
        LoopScrollManager.Start(
loopScroll
, count
, InitItem
, (item, index) =>
{


    ImageLoader loader = null;

    if (

        2 * index < infos.Count

        )
    {
        if (needPreload)
        {
            if (imageLoadersDic.TryGetValue(infos[2 * index].Name, out loader))
            {


                loader.RemoveImage(item.gameObject.FindChild("TargetImage0"));
            }
        }
        else
        {

            if (dynamicImgLoader.TryGetValue(infos[2 * index].Name, out loader))
            {

                RemoveLoader(infos[2 * index].Name, item.gameObject.FindChild("TargetImage0"));
            }
        }
    }
    if (2 * index + 1 < infos.Count)
    {


        if (needPreload)
        {

            if (imageLoadersDic.TryGetValue(infos[2 * index + 1].Name, out loader))
            {


                loader.RemoveImage(item.gameObject.FindChild("TargetImage1"));
            }
        }
        else
        {

            if (dynamicImgLoader.TryGetValue(infos[2 * index + 1].Name, out loader))
            {

                RemoveLoader(infos[2 * index + 1].Name, item.gameObject.FindChild("TargetImage1"));
            }
        }

    }
    item.gameObject.FindChild("TargetImage0").SetActive(false);
    item.gameObject.FindChild("TargetImage1").SetActive(false);
    PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.ImageRoot, item.gameObject);
}
, () =>
{




    var itemObj = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.ImageRoot);


    return itemObj;
}
);
    }
    /// <summary>
    /// Fills the two halves of row index with pictures 2*index and 2*index+1.
    /// </summary>
    void InitItem(GameObject item, int index)
    {
        SetInfo(item.gameObject.FindChild("ImageRoot0"), index * 2);
        SetInfo(item.gameObject.FindChild("ImageRoot1"), index * 2 + 1);
    }
    void InitItem2(GameObject item, int index)
    {
        SetInfo2(item.gameObject.FindChild("ImageRoot0"), index * 2);
        SetInfo2(item.gameObject.FindChild("ImageRoot1"), index * 2 + 1);
    }
    /// <summary>
    /// Fills one half-row of the all-pictures list. Past the end of infos the half is hidden and
    /// nothing is bound.
    /// </summary>
    void SetInfo(GameObject root, int index)
    {
        if (index >= infos.Count)
        {
            root.SetActive(false);
            return;
        }
        root.SetActive(true);
        root.gameObject.FindChild("Delete").SetActive(false);
        var image = root.transform.GetChild(0).GetComponent<Image>();


        // The first child's Image is the picture target; it is handed to a loader and receives its
        // sprite when loading ends.
        GetImage(infos[index].Name, image.gameObject, false);
        root.gameObject.FindChild("Finish").SetActive(false);
        Button freeGetBtn = root.gameObject.FindChild<Button>("Free");
        Button mark = root.gameObject.FindChild<Button>("Mark");
        Button main = root.GetComponent<Button>();

        Button recommand = root.gameObject.FindChild<Button>("Recommend");
        recommand.gameObject.SetActive(true);

        // Recommend re-sorts the templates around this picture's entry and rebuilds this list.
        BindButton(recommand, () =>
        {
            Recommend(infos[index]);
        }, UIBase.ButtonAniType.none, true);

        // A picture is locked when it is not in unlockImage and mark is not active; clicking a
        // locked row opens both the free-get preview and the mark panel.
        if (!Player.main.unlockImage.Contains(infos[index].Name) && (!Player.main.Mark))
        {
            freeGetBtn.gameObject.SetActive(false);
            mark.gameObject.SetActive(true);
            BindButton(main, () =>
            {

                TJGA.T07(infos[index].Name);
                vedioTipText.SetActive(false);
                markTipText.SetActive(true);
                WatchMovie(infos[index].Name, freeGetBtn, mark, main);

                OpenMarkPanel(infos[index].Name);
            });
        }
        else
        {

            freeGetBtn.gameObject.SetActive(false);
            mark.gameObject.SetActive(false);
            BindButton(main, () => OpenImage(infos[index].Name));
        }



        // These two are bound on every fill, whether or not they are shown; the free button shows
        // the video tip, the mark button the mark tip and the mark panel.
        BindButton(freeGetBtn, () =>
        {
            vedioTipText.SetActive(true);
            markTipText.SetActive(false);
            WatchMovie(infos[index].Name, freeGetBtn, mark, main);

        });
        BindButton(mark, () =>
            {
                vedioTipText.SetActive(false);
                markTipText.SetActive(true);
                WatchMovie(infos[index].Name, freeGetBtn, mark, main);
                OpenMarkPanel(infos[index].Name);
                TJGA.T06("OpenMarkPanel");
            });

    }
    /// <summary>
    /// Opens the loading and game panels for imageID and hides this one; Show reloads the picture
    /// when this panel comes back.
    /// </summary>
    void OpenImage(string imageID)
    {
        TJSDKBase.Instance.AnalyzeEvent(imageID, null);

        UIManager.CreatePanel<LoadingPanel>();
        UIManager.CreatePanel<GamePanel>(true, imageID);
        TJGA.T07(imageID);
        Hide();
    }
    /// <summary>
    /// Fills one half-row of the owned list; unlike SetInfo, the owned picture gets a delete button
    /// and no recommend, free or mark buttons.
    /// </summary>
    void SetInfo2(GameObject root, int index)
    {
        if (index >= Player.main.ownedImage.Count)
        {
            root.SetActive(false);
            return;
        }
        else
        {
            string imgID = Player.main.ownedImage[index];
            root.SetActive(true);

            // Finish is shown for pictures listed in correntImage.
            root.gameObject.FindChild("Finish").SetActive(Player.main.correntImage.Contains(imgID));

            Button freeGetBtn = root.gameObject.FindChild<Button>("Free");
            Button mark = root.gameObject.FindChild<Button>("Mark");
            freeGetBtn.gameObject.SetActive(false);
            mark.gameObject.SetActive(false);
            var image = root.transform.GetChild(0).GetComponent<Image>();
            GetImage(Player.main.ownedImage[index], image.gameObject, true);
            var delBtn = root.gameObject.FindChild<Button>("Delete");
            delBtn.gameObject.SetActive(true);
            // The delete and open handlers read ownedImage[index] when clicked, not when bound, so
            // they use whatever ID is at that index at click time.
            BindButton(root.gameObject.FindChild<Button>("Delete"), () => { Delete(Player.main.ownedImage[index]); });
            root.gameObject.FindChild("Recommend").gameObject.SetActive(false);
            Button main = root.GetComponent<Button>();
            BindButton(main, () =>
            {
                TJGA.Event("picture_collection");
                UIManager.CreatePanel<LoadingPanel>();
                UIManager.CreatePanel<GamePanel>(true, Player.main.ownedImage[index]);
                TJGA.T07(Player.main.ownedImage[index]);
                Hide();
            });
        }
    }
    /// <summary>
    /// Attaches image to the loader for name. In preload mode the loader moves to the front of the
    /// queue so on-screen pictures load first; otherwise a new loader joins the end of the queue
    /// and an existing one just gains the image.
    /// </summary>
    void GetImage(string name, GameObject image, bool isOwned)
    {
        if (needPreload)
        {
            var loader = imageLoadersDic[name];
            if (imageLoaders.Contains(loader))
            {
                imageLoaders.Remove(loader);
                imageLoaders.Insert(0, loader);
            }

            loader.SetImage(image);
        }
        else
        {
            AddLoader(name, image);
        }
    }

    /// <summary>
    /// List positions are read one frame later, at the end of the frame.
    /// </summary>
    protected override void OnOpen(object[] showParams)
    {
        StartCoroutine(WaitOneFrame());

        Debug.Log("------主页面打开--------");
        if (UnityEngine.PlayerPrefs.GetInt("FirstEnter", 0) != 0)
        {

            Debug.Log("-----ShowBanner----------");

        }
    }
    /// <summary>
    /// Waits to the end of the frame so both lists have been laid out, then saves their start
    /// positions and the swipe distance.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        l1OriPos = loopScroll.transform.position;
        l2OriPos = loopScroll2.transform.position;
        // Example: loopScroll at x 5 and Left at x 2 give dis 3; ToOwned then sets offset.x to 3.
        dis = loopScroll.transform.position.x - left.position.x;





    }
    bool tweening = false;
    /// <summary>
    /// Drives the horizontal swipe between the two lists; nothing happens while a game or guide
    /// panel is open.
    /// </summary>
    private void Update()
    {
        if (UIManager.HasPanel<GamePanel>())
        {
            return;
        }
        if (UIManager.HasPanel<GuidePanel>())
        {
            return;
        }

        // The mouse-button checks below are reached only while exactly one touch is reported.
        if (Input.touchCount != 1)
            return;
        // A list still scrolling vertically faster than 0.2 blocks the swipe, so a vertical fling
        // is not turned into a page change.
        if (Mathf.Abs(loopScroll.velocity.y) > 0.2f)
            return;
        if (Mathf.Abs(loopScroll2.velocity.y) > 0.2f)
            return;

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {


            lastPoint = Input.mousePosition;

            moving = false;
        }


        if (Input.GetKey(KeyCode.Mouse0))
        {



            // Pointer motion since last frame, capped to 200 px each way, so offset.x changes by
            // at most 1 per frame: a 50 px move to the left gives tempSpeed 50 and takes 0.25 off
            // offset.x.
            tempSpeed = (lastPoint - Input.mousePosition).x;
            if (tempSpeed > 200)
            {
                tempSpeed = 200;
            }
            if (tempSpeed < -200)
            {
                tempSpeed = -200;
            }
            offset.x -= tempSpeed / 200.0f;
            // offset.x is first capped at 0 and then raised to at least dis; when the two
            // conflict, the second clamp wins.
            if (offset.x > 0)
                offset.x = 0;
            if (offset.x < dis)
                offset.x = dis;

            if (moving)
            {
                // Each frame moves 90% of the way to the dragged target, so the lists follow the
                // finger closely.
                loopScroll.transform.position = Vector3.Lerp(loopScroll.transform.position, l1OriPos + offset, 0.9f);
                loopScroll2.transform.position = Vector3.Lerp(loopScroll2.transform.position, l2OriPos + offset, 0.9f);
            }
            else
            {
                // A drag only becomes a swipe after offset.x drifts more than 1 from its rest
                // value, that is more than 200 px of summed motion. offset is then put back to
                // rest so the lists start from where they were, and the scroll rects are disabled
                // so they stop scrolling vertically.
                if (Mathf.Abs(offset.x - lastOffset.x) > 1)
                {
                    moving = true;
                    offset = lastOffset;
                    loopScroll.enabled = false;
                    loopScroll2.enabled = false;
                }
            }
            lastPoint = Input.mousePosition;
        }
        // On release the scroll rects are turned back on and the lists snap to one layout; a
        // release with no swipe only clears moving.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (moving)
            {
                loopScroll.enabled = true;
                loopScroll2.enabled = true;

                Debug.Log("tempSpeed:" + tempSpeed);
                // From owned, the lists go back to totle past two thirds of dis or after a fast
                // last move of more than 60 px to the right; for example tempSpeed -80 switches
                // whatever the offset.
                if (panelState == PanelState.owned)
                {
                    if (offset.x > dis * 2 / 3.0f || tempSpeed < -60)
                    {
                        ToTotle();
                    }
                    else
                    {
                        ToOwned();
                    }
                }
                else
                {
                    // From totle, they go to owned when offset.x is below a third of dis or the
                    // last move was more than 60 px to the left, such as tempSpeed 80.
                    if (offset.x < dis *1 / 3.0f || tempSpeed > 60)
                    {
                        ToOwned();
                    }
                    else
                    {
                        ToTotle();
                    }
                }
            }
            moving = false;
        }
    }

    /// <summary>
    /// Same layout change as the owned button but over 0.2 s; panelState is set at once while
    /// offset is updated only when the move ends.
    /// </summary>
    void ToOwned()
    {
        var time = 0.2f;
        totleImageBtn.gameObject.SetActive(true);
        ownedImageBtn.gameObject.SetActive(false);
        loopScroll.transform.DOKill();
        loopScroll2.transform.DOKill();
        loopScroll.transform.DOMove(right.position, time).OnComplete(() =>
        {
            offset.x = dis;
            lastOffset = offset;
        });
        loopScroll2.transform.DOMove(mid.position, time);
        panelState = PanelState.owned;
    }

    /// <summary>
    /// Snaps back to the totle layout in 0.2 s; offset.x returns to 0 when the move ends.
    /// </summary>
    void ToTotle()
    {
        var time = 0.2f;
        totleImageBtn.gameObject.SetActive(false);
        ownedImageBtn.gameObject.SetActive(true);
        loopScroll.transform.DOKill();
        loopScroll2.transform.DOKill();


        loopScroll.transform.DOMove(mid.position, time).OnComplete(() =>
        {
            offset.x = 0;
            lastOffset = offset;
        });
        loopScroll2.transform.DOMove(left.position, time);
        panelState = PanelState.totle;
    }

    /// <summary>
    /// Loads the loader at the head of the active queue, up to limit + 1 Load calls per step, and
    /// drops it from the queue once Load returns true.
    /// </summary>
    private void FixedUpdate()
    {
        if (needPreload)
        {
            if (imageLoaders.Count > 0)
            {
                setCount = 0;

                var loader = imageLoaders[0];
                var res = false;
                while (!res)
                {
                    res = loader.Load();
                    setCount++;
                    // With limit 1000, a 100×100 picture takes 10 steps: the first call reads the
                    // data, the rest of step one draws 1000 pixels, and each later step draws
                    // 1001.
                    if (setCount > limit)
                        return;
                }
                // A loader stopped by the cap stays at the head and resumes from its loadIndex
                // next step.
                imageLoaders.Remove(loader);

            }
        }
        else if (dynamicImgLoaderList.Count > 0)
        {
            setCount = 0;

            var loader = dynamicImgLoaderList[0];
            var res = false;
            while (!res)
            {
                res = loader.Load();
                setCount++;
                if (setCount > limit)
                    return;
            }
            dynamicImgLoaderList.Remove(loader);
        }
    }
    /// <summary>
    /// Only the Root child is turned off; lists, loaders and queues are kept for Show.
    /// </summary>
    public void Hide()
    {
        Root.SetActive(false);
    }

    bool lastMarkState;
    /// <summary>
    /// Brings the panel back and reloads refreshImageID so its new painting progress is drawn. The
    /// left list and recommendation are rebuilt only when mark has changed since lastMarkState was
    /// recorded, and the owned list only when refreshOwned is set.
    /// </summary>
    public void Show(string refreshImageID, bool refreshOwned)
    {

        Debug.Log("------Show--------");
        Root.SetActive(true);

        if (needPreload)
        {

            // In preload mode the refreshed loader goes to the front of the queue; the dynamic
            // path puts it at the end.
            var loader = imageLoadersDic[refreshImageID];
            loader.Refresh();
            imageLoaders.Insert(0, loader);
        }
        else
        {
            RefreshLoader(refreshImageID);
        }




        if (lastMarkState != Player.main.Mark)
        {
            loopScroll.ClearCells();

            InitLeftScroll();

            RefreshShowImg();


        }
        if (refreshOwned)
        {
            InitRightScroll();
        }



        Debug.Log("------主页面show--------");
        if (UnityEngine.PlayerPrefs.GetInt("FirstEnter", 0) != 0)
        {

            Debug.Log("-----ShowBanner----------");

            // The banner is shown only after FirstEnter has been stored as non-zero.
            TJSDKBase.Instance.ShowBanner(null, null);

        }
        GiftControl.Instance.GiftIconShow();

    }
    /// <summary>
    /// Detaches the preview image from the loader of the last previewed picture and clears its
    /// sprite.
    /// </summary>
    public void RemoveWatchMoviePic()
    {
        RemoveLoader(watchMoviePic, freegetImage.gameObject);
    }
    /// <summary>
    /// Opens the free-get preview with the completed picture. FreeGetBtn plays the rewarded ad, which
    /// unlocks the picture and turns the row it came from into one that opens it.
    /// </summary>
    public void WatchMovie(string imageID, Button free, Button mark, Button main)
    {
        // The earlier preview picture is detached first so its loader doesn't keep drawing into
        // the shared preview image.
        RemoveWatchMoviePic();
        watchMoviePic = imageID;
        freegetPanel.SetActive(true);
        GetImage(imageID, freegetImage.gameObject, false);
        // This is the panel's own free-get button, rebound on each call so it acts on the latest
        // picture and row; free, mark and main belong to the row that opened the preview.
        BindButton(freeGetBtn, () =>
        {
            TJSDKBase.Instance.ShowIncent((ok) =>
            {
                if (ok)
                {
                    Player.main.unlockImage.Add(imageID);
                    freegetPanel.SetActive(false);
                    RemoveWatchMoviePic();
                    free.gameObject.SetActive(false);
                    mark.gameObject.SetActive(false);
                    BindButton(main, () => OpenImage(imageID));
                    TJSDKBase.Instance.toastText("观看广告成功");
                }
                else
                {
                    TJSDKBase.Instance.toastText("观看广告失败");
                }
            }, null);
        });
    }
    /// <summary>
    /// Only records the ID and opens the confirm dialog; SureDelete does the work.
    /// </summary>
    void Delete(string imageID)
    {
        TJGA.Event("delete_picture");


        TJGA.T06("Delete");
        makeSurePanel.SetActive(true);
        needTodeleteID = imageID;
    }
    string needTodeleteID;
    /// <summary>
    /// Removes the confirmed picture from the owned list, deletes its save file, reloads its loader
    /// and rebuilds the owned list.
    /// </summary>
    void SureDelete()
    {
        TJGA.Event("yes_delete");


        TJGA.T06("SureDelete");

        TJSDKBase.Instance.AnalyzeEvent("yes", null);

        makeSurePanel.SetActive(false);
        // Cells are cleared before the ID leaves ownedImage, so any recycle callback run by the
        // clear still finds the same ID at each index as when the row was filled.
        loopScroll2.ClearCells();

        Player.main.ownedImage.Remove(needTodeleteID);
        // The save file is named by the picture ID under the document path; it is removed before
        // the loader refresh below, so the reload reads the saved data as it is after the delete.
        string path = SaveLoad.GetDocumentPath() + needTodeleteID;
        if (File.Exists(path))
            File.Delete(path);

        if (needPreload)
        {
            var loader = imageLoadersDic[needTodeleteID];
            loader.Refresh();
            imageLoaders.Insert(0, loader);
        }
        else
        {
            RefreshLoader(needTodeleteID);
        }
        InitRightScroll();

    }

    /// <summary>
    /// Clears the all-pictures list, re-sorts the template list around info and builds the list
    /// again; clearing first lets rows detach against the order they were filled in.
    /// </summary>
    void Recommend(ImageInfo info)
    {
        TJGA.T06("RecommendSameType");

        TJGA.Event("type_picture");
        loopScroll.ClearCells();
        TemplateManager.GetTemplateData<ImageInfoData>().Sort(info);
        InitLeftScroll();
    }

    ImageInfo showImgInfo;
    ImageLoader showImgLoader;
    /// <summary>
    /// Picks a random locked picture for the recommendation slot, or hides the slot when mark is
    /// active or nothing suitable is left.
    /// </summary>
    void RefreshShowImg()
    {


        if (Player.main.Mark)
        {
            SetShowImgState(false);
            return;
        }


        var all = TemplateManager.GetTemplateData<ImageInfoData>().data;

        var tempList = new List<ImageInfo>();


        for (int i = 0; i < all.Length; i++)
        {
            if (!Player.main.unlockImage.Contains(all[i].Name))
            {
                if (showImgInfo == null)
                {
                    tempList.Add(all[i]);
                }
                else
                {
                    // After the first pick, candidates must differ in Type from the current pick:
                    // with a type A pick and locked pictures of types A, A and B, only the B
                    // picture can be chosen.
                    if (!all[i].Type.Equals(showImgInfo.Type))
                        tempList.Add(all[i]);
                }
            }
        }

        if (tempList.Count > 0)
        {
            showImgInfo = tempList[UnityEngine.Random.Range(0, tempList.Count)];

            // The slot's image is detached from the previous pick's loader before the new one
            // takes it.
            if (showImgLoader != null)
            {

                if (needPreload)
                {
                    showImgLoader.RemoveImage(showImg);
                }
                else
                {
                    RemoveLoader(showImgLoader.imageID, showImg);
                }

            }


            if (needPreload)
            {
                showImgLoader = imageLoadersDic[showImgInfo.Name];
                showImgLoader.SetImage(showImg);
                if (imageLoaders.Contains(showImgLoader))
                {
                    imageLoaders.Remove(showImgLoader);
                    imageLoaders.Insert(0, showImgLoader);
                }


            }
            else
            {
                showImgLoader = AddLoader(showImgInfo.Name, showImg);
            }


        }
        else
        {
            // When no other type is left, the current pick stays in place while it is still locked.
            if (showImgInfo != null && !Player.main.unlockImage.Contains(showImgInfo.Name))
            {


                return;
            }
            else
            {
                SetShowImgState(false);
                return;
            }

        }

        // The slot is shown after a new pick.
        SetShowImgState(true);
    }
    RectTransform showrootFalse, showrootOpen;

    /// <summary>
    /// Moves and resizes the all-pictures viewport to one of two placeholder rects, so the list
    /// leaves room for the slot only while it is shown.
    /// </summary>
    void SetShowImgState(bool active)
    {

        showRoot.gameObject.SetActive(active);
        if (active)
        {
            loopScroll.viewport.anchoredPosition = showrootOpen.anchoredPosition;
            loopScroll.viewport.sizeDelta = showrootOpen.sizeDelta;
        }
        else
        {
            loopScroll.viewport.anchoredPosition = showrootFalse.anchoredPosition;
            loopScroll.viewport.sizeDelta = showrootFalse.sizeDelta;
        }
    }
    /// <summary>
    /// Plays a rewarded ad for the recommended picture; on success it opens that picture, unlocks
    /// it and refreshes the list and recommendation.
    /// </summary>
    void ShowObjMovieClick()
    {
        TJGA.T06("RecommandMovieClick");
        TJGA.Event("free_picture");

        Debug.Log("---------ShowObjMovieClick---------------");
        TJSDKBase.Instance.ShowIncent((ok) =>
         {
             if (ok)
             {

                 UIManager.CreatePanel<LoadingPanel>();
                 // The game panel gets showImgInfo.Name before RefreshShowImg picks a new picture
                 // and replaces showImgInfo.
                 UIManager.CreatePanel<GamePanel>(true, showImgInfo.Name);

                 Hide();
                 Player.main.unlockImage.Add(showImgInfo.Name);
                 loopScroll.ClearCells();
                 InitLeftScroll();
                 RefreshShowImg();
                 TJSDKBase.Instance.toastText("观看广告成功");
                 TJSDKBase.Instance.AnalyzeEvent("ad_open_click", null);

             }
             else
             {
                 TJSDKBase.Instance.toastText("观看广告失败");
             }
         }, null);
        // The mask goes up right away and is taken down after 4 s if still shown.
        adMask.SetActive(true);
        TimerManager.AddDelayTimer("AddDelay", 4, (args) =>
        {
            if (adMask.activeSelf == true)
            {
                adMask.SetActive(false);
            }
        });
    }
    /// <summary>
    /// Opens the mark panel and reports the picture ID with the main_panel source.
    /// </summary>
    void OpenMarkPanel(string imgID)
    {
        UIManager.CreatePanel<MarkPanel>();

        TJGA.T0C(0, imgID, "main_panel");
    }
    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Draws one picture into two textures, the current painting state and the completed picture,
    /// one pixel per Load call, and gives a sprite to every attached Image when done.
    /// </summary>
    public class ImageLoader
    {
        /// <summary>
        /// Next pixel to draw, counted row by row; 0 means drawing has not started or was reset by
        /// Refresh.
        /// </summary>
        int loadIndex;
        Texture2D texRender;
        Texture2D texRenderCompleted;
        public string imageID;
        /// <summary>
        /// Both grids are indexed [x, y] and hold colour keys into colorlist; in paintedData -2
        /// means unpainted, in correctData -1 means blank.
        /// </summary>
        int[,] paintedData;
        int[,] correctData;
        Dictionary<int, UnityEngine.Color> colorlist;

        public int size;
        bool isdestory;
        public List<GameObject> imgObjs = new List<GameObject>();
        public ImageLoader(string _Name)
        {
            isdestory = false;
            loadIndex = 0;
            imageID = _Name;

        }
        /// <summary>
        /// Restarts drawing from the first pixel with freshly read template and save data.
        /// </summary>
        public void Refresh()
        {
            loadIndex = 0;
            LoadInfo();
        }
        /// <summary>
        /// Reads the template, the colour table and any saved painting for imageID and rebuilds
        /// both grids; size is set to the width, which also tells Load that the data is ready.
        /// </summary>
        public void LoadInfo()
        {


            var td = GetTextureData(imageID);

            colorlist = new Dictionary<int, UnityEngine.Color>();

            // Each entry is a colour key and a colour value split at ':'; a repeated key makes
            // Dictionary.Add throw.
            var colors = JsonMapper.ToObject<List<string>>(td.usedColorsC2S);

            foreach (var str in colors)
            {
                var temp = str.Split(':');
                colorlist.Add(UtilTools.IntParse(temp[0]), UtilTools.ParseColor(temp[1]));
            }

            // Row-major cells: cell (x, y) is at y * width + x, so in a width 100 grid cell (3, 2)
            // is entry 203.
            var correctData1D = td.correctDataChar.Split(';');



            correctData = new int[td.width, td.height];

            // A refresh draws again into the textures it already has.
            if (texRender == null)
            {
                texRender = new Texture2D(td.width, td.height, TextureFormat.RGB24, false);
                texRenderCompleted = new Texture2D(td.width, td.height, TextureFormat.RGBA32, false);
            }

            paintedData = new int[td.width, td.height];


            size = td.width;
            // Saved progress uses the same semicolon layout; without a save every cell starts
            // unpainted (-2).
            var saved = SaveLoad.LoadData(typeof(PaintData), imageID);

            if (saved == null)
            {

                // Like the saved-data branch, this one walks the width and height.
                for (int i = 0; i < td.height; i++)
                {
                    for (int j = 0; j < td.width; j++)
                    {


                        paintedData[j, i] = -2;
                        correctData[j, i] = UtilTools.IntParse(correctData1D[i * td.width + j]);

                    }
                }

            }
            else
            {
                PaintData pd = saved as PaintData;
                var paintedData1D = pd.correctDataChar.Split(';');
                for (int i = 0; i < td.height; i++)
                {
                    for (int j = 0; j < td.width; j++)
                    {
                        paintedData[j, i] = UtilTools.IntParse(paintedData1D[i * td.width + j]);
                        correctData[j, i] = UtilTools.IntParse(correctData1D[i * td.width + j]);
                    }
                }

            }

            texRender.filterMode = FilterMode.Point;
            texRenderCompleted.filterMode = FilterMode.Point;
        }
        /// <summary>
        /// Draws one pixel and returns true once the picture is complete and sprites are handed
        /// out; a destroyed loader returns true right away so the queue drops it.
        /// </summary>
        public bool Load()
        {

            if (isdestory)
            {
                return true;
            }
            // The first call only reads the data and returns false, so it counts as one step of
            // the FixedUpdate cap.
            if (size == 0)
            {
                //设置信息
                LoadInfo();
                return false;
            }

            // Pixels are filled one per call in row-major order: for size 100, loadIndex 250 is x
            // = 50, y = 2. The width is the row length, as in the data.
            int x = loadIndex % size;
            int y = loadIndex / size;

            float grey = 0;
            UnityEngine.Color c = UnityEngine.Color.white;
            // Blank cells are transparent in the completed texture and white or their painted
            // colour in the working one.
            if (correctData[x, y] == -1)
            {

                texRenderCompleted.SetPixel(x, y, empty);

                if (paintedData[x, y] == -2)
                {
                    texRender.SetPixel(x, y, UnityEngine.Color.white);
                }
                else
                {
                    texRender.SetPixel(x, y, colorlist[paintedData[x, y]]);
                }
            }
            else
            {
                texRenderCompleted.SetPixel(x, y, colorlist[correctData[x, y]]);
                if (paintedData[x, y] == -2)
                {
                    // Unpainted cells show a light grey of the target colour: luminance weights
                    // 0.299, 0.587 and 0.114, then mapped into 0.5 to 1. Pure red gives 0.299,
                    // then 0.6495.
                    grey = colorlist[correctData[x, y]].r * 0.299f + colorlist[correctData[x, y]].g * 0.587f + colorlist[correctData[x, y]].b * 0.114f;
                    grey = grey / 2 + 0.5f;

                    c.r = grey;
                    c.g = grey;
                    c.b = grey;
                }
                else
                {
                    c = colorlist[paintedData[x, y]];
                }
                texRender.SetPixel(x, y, c);

            }

            loadIndex++;

            // correctData.Length is width times height, so this is true after the last pixel has
            // been drawn.
            if (loadIndex == correctData.Length)
            {
                foreach (var obj in imgObjs)
                {
                    // The object named FreegetImage gets the completed picture; every other object
                    // gets the current painting state.
                    if (obj.name.Equals("FreegetImage"))
                    {
                        c = UnityEngine.Color.white;
                        c.a = 0;
                        Image image1 = obj.GetComponent<Image>();
                        texRenderCompleted.Apply();
                        // Display size grows with picture width: width 100 gives factor 1 and
                        // 320×313, width 50 gives 0.75 and 240×234.75.
                        image1.rectTransform.sizeDelta = new Vector2(320, 313) * (0.5f + 0.5f * size / 100.0f);
                        image1.sprite = Sprite.Create(texRenderCompleted, new Rect(0, 0, texRenderCompleted.width, texRenderCompleted.height), Vector2.zero);
                        // Sprites start fully transparent and fade to white over 0.1 s.
                        image1.color = c;
                        image1.DOColor(UnityEngine.Color.white, 0.1f);
                        obj.SetActive(true);
                    }
                    else
                    {
                        c = UnityEngine.Color.white;
                        c.a = 0;
                        Image image = obj.GetComponent<Image>();
                        texRender.Apply();
                        image.rectTransform.sizeDelta = new Vector2(320, 313) * (0.5f + 0.5f * size / 100.0f);
                        image.sprite = Sprite.Create(texRender, new Rect(0, 0, texRender.width, texRender.height), Vector2.zero);
                        image.color = c;
                        image.DOColor(UnityEngine.Color.white, 0.1f);
                        obj.SetActive(true);
                    }




                }

                return true;

            }
            return false;
        }

        /// <summary>
        /// Adds an Image target; it is drawn now if loading has finished, or kept until Load
        /// completes.
        /// </summary>
        public void SetImage(GameObject _img)
        {
            // Until the last pixel is drawn the object is only queued; testing loadIndex 0 first
            // means correctData is not read before LoadInfo has run.
            if (loadIndex == 0 || (loadIndex != 0 && loadIndex != correctData.Length))
            {
                imgObjs.Add(_img);

            }
            else if (loadIndex != 0)
            {
                // A finished loader gives the sprite at once, with the same size and fade as in
                // Load.
                if (_img.name.Equals("FreegetImage"))
                {
                    var c = UnityEngine.Color.white;
                    c.a = 0;
                    Image image1 = _img.GetComponent<Image>();
                    image1.rectTransform.sizeDelta = new Vector2(320, 313) * (0.5f + 0.5f * size / 100.0f);
                    texRenderCompleted.Apply();
                    image1.sprite = Sprite.Create(texRenderCompleted, new Rect(0, 0, texRenderCompleted.width, texRender.height), Vector2.zero);
                    image1.color = c;
                    image1.DOColor(UnityEngine.Color.white, 0.1f);
                    _img.SetActive(true);
                }
                else
                {
                    var c = UnityEngine.Color.white;
                    c.a = 0;
                    Image image = _img.GetComponent<Image>();
                    image.rectTransform.sizeDelta = new Vector2(320, 313) * (0.5f + 0.5f * size / 100.0f);
                    texRender.Apply();
                    image.sprite = Sprite.Create(texRender, new Rect(0, 0, texRender.width, texRender.height), Vector2.zero);
                    image.color = c;
                    image.DOColor(UnityEngine.Color.white, 0.1f);
                    _img.SetActive(true);

                    imgObjs.Add(_img);
                }
            }
        }

        public void RemoveImage(GameObject _img)
        {
            imgObjs.Remove(_img);
        }




        /// <summary>
        /// Loads the binary template TextAsset at Images/&lt;id&gt;_ from Resources and
        /// deserializes it with BinaryFormatter; a missing asset logs the ID and returns null.
        /// </summary>
        private TextureData GetTextureData(string imageID)
        {
            var imageData = Resources.Load("Images/" + imageID + "_") as TextAsset;
            if (imageData == null)
            {
                Debug.LogError(imageID);
                return null;
            }
            Stream stream = new MemoryStream(imageData.bytes);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter brf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            object obj = brf.Deserialize(stream);

            return obj as TextureData;
        }
        /// <summary>
        /// Destroys the textures and drops the grids and image list. isdestory is not set here, so a
        /// later Load on this loader would still try to read the cleared data.
        /// </summary>
        public void Ondestory()
        {
            Destroy(texRender);
            Destroy(texRenderCompleted);
            texRender = null;

            paintedData = null;
            correctData = null;
            colorlist = null;

            imgObjs = null;

        }
    }
    /// <summary>
    /// Which list the panel shows in the middle; Update uses it to choose the release thresholds of
    /// a swipe.
    /// </summary>
    public enum PanelState
    {
        totle,
        owned
    }
}
