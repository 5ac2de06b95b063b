/*
 * Boots the game: Awake sets frame rate and quality, creates timer, sound, UI and pool systems,
 * and passes GameStart to TemplateManager.Init as a callback. It writes the optional textures to
 * PNG files with static paths. Update maps Escape to closing the topmost open panel or quitting,
 * and the player's config is saved on quit and pause.
 */
using DG.Tweening;
using Calvivik.Mediation;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Launch : MonoBehaviour
{
    public Texture2D Icon;
    public Texture2D ShareImage;
    public static string IconPath = null;
    public static string ImagePath;

    public GameObject gameRoot;

    void Awake()
    {
        // Overwritten by the assignment to 60 below, which is the rate in effect.
        Application.targetFrameRate = 45;
        QualitySettings.SetQualityLevel(0);
        PoolManagerUtils.Init();
        Application.targetFrameRate = 60;

        gameObject.AddComponent<TimerManager>();
        gameObject.AddComponent<SoundControl>().Init();
        UIManager.Init();
        TemplateManager.Init(GameStart);

        if (Icon != null)
        {
            // IconPath stays null when no Icon is assigned, so readers can test for it.
            IconPath = Application.persistentDataPath + "/Icon.png";
            File.WriteAllBytes(IconPath, Icon.EncodeToPNG());
        }
        if (ShareImage != null)
        {
            ImagePath = Application.persistentDataPath + "/ShareImage.png";
            File.WriteAllBytes(ImagePath, ShareImage.EncodeToPNG());
        }
    }

    private void GameStart() {
        Debug.Log("GameStart");
        Player.Init();
        GameControl.Instance.InitPrefabpool();
        UIManager.CreatePanel<MainPanel>();
        // FirstEnter is 0 only before the first GameStart; setting it to 1 keeps the guide from
        // reappearing.
        if (PlayerPrefs.GetInt("FirstEnter", 0) == 0) {
            UIManager.CreatePanel<GuidePanel>();
            PlayerPrefs.SetInt("FirstEnter", 1);
            // Ticks are 100 ns units, so dividing by 10,000,000 stores whole seconds since
            // 0001-01-01 in local time.
            PlayerPrefs.SetString("FirstGame", (DateTime.Now.Ticks / 10000000).ToString());
        }
    }

    void Update()
    {
        // Unity also reports the Android back button as Escape; each press closes only the first
        // open item in the order gift panel, game, mark, confirm window, free-get window, and
        // quits only from the main panel with none of them open.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GiftControl.Instance.GiftPannel.activeSelf)
            {
                Debug.Log("礼包界面处在激活状态");
                GiftControl.Instance.GiftPanelHide();

            }
            else
            {
                Debug.Log("礼包界面处在隐藏状态");
                //单纯返回刚进来的面板，返回的是游戏面板
                GamePanel gamePanel = UIManager.GetPanelScript<GamePanel>();
                if (gamePanel != null) {
                    gamePanel.QuitBtnClick();
                } else {
                    MarkPanel markPanel = UIManager.GetPanelScript<MarkPanel>();
                    if (markPanel != null) {
                        // mark需要时点击另一幅画
                        markPanel.HideSelf();
                    } else {
                        // main面板时点返回直接退出游戏
                        MainPanel mainPanel = UIManager.GetPanelScript<MainPanel>();
                        if (mainPanel != null) {
                            if (mainPanel.makeSurePanel.activeSelf) {
                                // 腾讯广告居然要求返回关闭小窗口，虽然小窗有关闭按钮我也是很佩服
                                mainPanel.makeSurePanel.SetActive(false);
                            }
                            else {
                                if (mainPanel.freegetPanel.activeSelf) {
                                    mainPanel.freegetPanel.SetActive(false);
                                    mainPanel.RemoveWatchMoviePic();
                                }
                                else {
                                    Debug.Log("----------推出游戏----------");
                                    TJSDKBase.Instance.QuitGame();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        Player.main.SaveConfig();
        TimerManager.ClearTimer();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves on each pause too, since a backgrounded mobile app can be closed without
        // OnApplicationQuit.
        Player.main.SaveConfig();
    }
}
