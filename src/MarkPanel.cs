/*
 * Runs a subscription purchase panel, a one-button message popup and a Text component that
 * shortens large numbers. MarkPanel binds its buttons in OnInit and fills its description in
 * OnOpen. Each paid plan or the one-time free trial writes a new expiry to
 * Player.main.markTargetTime, hides the panel, notifies MainPanel and saves the player config.
 * SystemText.Show is the popup the purchase path uses to confirm success. NumText rewrites numbers
 * of 1000 and above into K, M or B form as they are assigned, so its getter returns the shortened
 * string.
 */
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;

public class MarkPanel : PanelLogic
{
    /// <summary>
    /// Looked up only once, in OnInit; the Restore button, the free trial and every successful
    /// purchase call into it, so they rely on MainPanel having been available when this panel
    /// initialised.
    /// </summary>
    private MainPanel mainPanel;
    private Text desc;
    /// <summary>
    /// Only details is used in this file, shown and hidden by the OpenDetails and CloseDetails
    /// buttons.
    /// </summary>
    private GameObject details, TryMark, WeekMark;
    private Button FreeGetBtn;
    public MarkPanel() : base("MarkPanel")
    {
    }

    protected override void OnClose(bool pushSelf)
    {
    }

    protected override void OnInit()
    {
        FreeGetBtn = gameObject.FindChild<Button>("FreeGetBtn");
        details = gameObject.FindChild("Details");
        mainPanel = UIManager.GetPanelScript<MainPanel>();
        desc = gameObject.FindChild<Text>("desc");
        TryMark = gameObject.FindChild("TryMark");
        WeekMark = gameObject.FindChild("WeekMark");
        BindButton("Restore", ResotreBuy);
        BindButton("CloseMarkPanel", CloseMarkPanel);
        // The index chosen here picks the plan in Pay: 0 is a week, 1 a month and 2 a year.
        BindButton("MarkGetBtn0", () => Pay(0));
        BindButton("MarkGetBtn1", () => Pay(1));
        BindButton("MarkGetBtn2", () => Pay(2));
        BindButton("OpenDetails", () => { details.SetActive(true); });
        BindButton("CloseDetails", () => { details.SetActive(false);});
        BindButton("FreeGetBtn", () =>
        {
            var time = DateTime.Now;
            // PlayerPrefs.GetInt returns 0 for a missing key, so only the first press on a device
            // grants the trial; the key is set to 1 afterwards and later presses do nothing.
            if (PlayerPrefs.GetInt("TryMark") == 0)
            {
                // The trial ends one day after the moment of the press.
                Player.main.markTargetTime = time.AddDays(1);
                MarkPanel MarkPanel = UIManager.GetPanelScript<MarkPanel>();
                if (MarkPanel != null)
                {
                    MarkPanel.HideSelf();
                }
                mainPanel.ResotreBuySuccess(1);
                TJGA.T0E(Player.main.unlockImage.Count, Player.main.correntImage.Count);
                // The flag is stored before SaveConfig, and SaveConfig runs after markTargetTime
                // has been set, so the saved config includes the new expiry.
                PlayerPrefs.SetInt("TryMark", 1);
                Player.main.SaveConfig();
            }
        });
        BindButton("PrivacyPolicy",()=> { Application.OpenURL("http://publisher.example/support/privacy-policy/"); });
        BindButton("TermsofUse", () => { Application.OpenURL("http://publisher.example/support/user-agreement/"); });
    }

    /// <summary>
    /// Restore does no work here; it only asks MainPanel to re-check the subscription state.
    /// </summary>
    private void ResotreBuy()
    {
        mainPanel.CheckMarkState();
    }

    protected override void OnOpen(object[] showParams)
    {
        string context = LanguageManager.Get("Pixel Coloring Premium\n\nPixel Coloring offers three different methods of subscription:\n1) 3-day Trial, then $7.99/week \n2) $18.99/month\n3) $69.99/year\nThe cost will be actually converted into local currency.\nPayment will be charged to iTunes Account at confirmation of purchase.\nSubscription automatically renews unless auto-renew is turned off at least 24-hours. before the end of the current period.\nAccount will be charged for renewal within 24-hours prior to the end of the current period, and identify the cost of the renewal.\nSubscriptions may be managed by the user and auto-renewal may be turned off by going to the user's Account Settings after purchase.\nAny unused portion of a free trial period, if offered, will be forfeited when the user purchases a subscription to that publication, where applicable.");
        // Turns any two-character backslash-n sequence in the localized text into a real line
        // break, so translations that hold the escaped form still wrap correctly.
        desc.text = context.Replace(@"\n", "\n");
    }
    void CloseMarkPanel()
    {
        TJGA.T06("CloseMarkPanel");
        TJGA.Event("close_pay");
        HideSelf();
        TJGA.T0C1();
    }

    /// <summary>
    /// Indexes outside 0 to 2 match no case and do nothing.
    /// </summary>
    void Pay(int index)
    {
        // The time is captured when the button is pressed, not when the payment callback fires, so
        // the expiry is counted from the press. For example, pressing at 10:00 and confirming
        // minutes later still gives a week plan that ends at 10:00 seven days on.
        var time = DateTime.Now;
        switch (index)
        {
            case 0:
                {
                    TJSDKBase.Instance.AnalyzeEvent("week");
                    // The callback receives true only on a successful purchase; on success it
                    // extends the expiry, hides the panel, notifies MainPanel, shows a popup and
                    // saves, and on failure it only shows a toast.
                    TJSDKBase.Instance.PayAndroid("8", "周卡", "周卡", (ok) =>
                    {
                       if (ok)
                       {
                            Player.main.markTargetTime = time.AddDays(7);
                            MarkPanel MarkPanel = UIManager.GetPanelScript<MarkPanel>();
                            if (MarkPanel != null)
                            {
                                MarkPanel.HideSelf();
                            }
                            // index is captured by the lambda, so MainPanel receives the plan that
                            // was actually bought.
                            mainPanel.ResotreBuySuccess(index);
                            TJGA.T0E(Player.main.unlockImage.Count, Player.main.correntImage.Count);
                            SystemText.Show("购买成功！！！");
                            Player.main.SaveConfig();
                            TJSDKBase.Instance.toastText("周卡购买成功");
                            TJSDKBase.Instance.AnalyzeEvent("payment_8");
                            TJSDKBase.Instance.AnalyzePay("8", "周卡");
                       }
                       else
                       {
                            TJSDKBase.Instance.toastText("周卡购买失败");
                       }
                    });
                    // This event fires as soon as the payment request is made, before its outcome
                    // is known.
                    TJGA.Event("week");
                }
                break;
            case 1:
                {
                    TJSDKBase.Instance.AnalyzeEvent("month");
                    TJSDKBase.Instance.PayAndroid("25", "月卡", "月卡", (ok) =>
                    {
                        if (ok)
                        {
                            // AddMonths keeps the day of the month but clamps it, so a purchase on
                            // the 31st into a 30-day month expires on the 30th.
                            Player.main.markTargetTime = time.AddMonths(1);
                            MarkPanel MarkPanel = UIManager.GetPanelScript<MarkPanel>();
                            if (MarkPanel != null)
                            {
                                MarkPanel.HideSelf();
                            }
                            mainPanel.ResotreBuySuccess(index);
                            TJGA.T0E(Player.main.unlockImage.Count, Player.main.correntImage.Count);
                            SystemText.Show("购买成功！！！");
                            Player.main.SaveConfig();
                            TJSDKBase.Instance.toastText("月卡购买成功");
                            TJSDKBase.Instance.AnalyzeEvent("payment_25");
                            TJSDKBase.Instance.AnalyzePay("25", "月卡");
                        }
                        else
                        {
                            TJSDKBase.Instance.toastText("月卡购买失败");
                        }
                    });
                    TJGA.Event("month");
                }
                break;
            case 2:
                {
                    TJSDKBase.Instance.AnalyzeEvent("year");
                    TJSDKBase.Instance.PayAndroid("120", "年卡", "年卡", (ok) =>
                    {
                       if (ok)
                       {
                            Player.main.markTargetTime = time.AddYears(1);
                            MarkPanel MarkPanel = UIManager.GetPanelScript<MarkPanel>();
                            if (MarkPanel != null)
                            {
                                MarkPanel.HideSelf();
                            }
                            mainPanel.ResotreBuySuccess(index);
                            TJGA.T0E(Player.main.unlockImage.Count, Player.main.correntImage.Count);
                            SystemText.Show("购买成功！！！");
                            Player.main.SaveConfig();
                            TJSDKBase.Instance.toastText("年卡购买成功");
                            TJSDKBase.Instance.AnalyzeEvent("payment_120");
                            TJSDKBase.Instance.AnalyzePay("120", "年卡");
                       }
                       else
                       {
                            TJSDKBase.Instance.toastText("年卡购买失败");
                       }
                    });
                    TJGA.Event("year");
                }
                break;
        }
    }
}

public class SystemText : PanelLogic
{
    private Text text;

    public SystemText() : base("SystemText")
    {
    }

    /// <summary>
    /// Each call asks UIManager to create the panel, passing the message text as its first show
    /// parameter.
    /// </summary>
    public static void Show(string text)
    {
        UIManager.CreatePanel<SystemText>(true, text);
    }

    protected override void OnClose(bool pushSelf)
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        // The first show parameter must be a string; a failed cast throws inside OnOpen, which
        // PanelLogic.Open catches and logs.
        var str = (string)showParams[0];
        text = gameObject.FindChild<Text>("Text");
        text.text = LanguageManager.Get(str);
        // Both buttons just hide the popup.
        BindButton("Close", HideSelf);
        BindButton("OKBtn", HideSelf);
    }
}

//自定义Text显示为千，百万，十亿计数。
[AddComponentMenu("UI/NumText")]
public class NumText : Text
{
    //可以获取到Text的组件上的Text文本内容属性。
    public override string text
    {
        // Returns the stored display text, which is the shortened form, not the number that was
        // assigned.
        get
        {
            //返回Text本身原生属性的Text原文本内容
            return m_Text;
        }
        set
        {
            //如果传入的Text文本内容为空
            if (string.IsNullOrEmpty(value))
            {
                // Clearing text that is already empty returns early so no vertex rebuild is
                // requested.
                if (string.IsNullOrEmpty(m_Text))
                {
                    return;
                }
                m_Text = string.Empty;
                SetVerticesDirty();
            }
            else
                //如果传入的Text文本内容不为空，且与原文本内容不匹配
                if (m_Text != value)
                {
                    // Values below 1000, including negatives, are stored unchanged.
                    long textNum = value.LongParse(0L);
                    if (textNum < 1000)
                    {
                        //直接原样输出传入的值
                        m_Text = value;
                    }
                    else if (textNum >= 1000 && textNum < 1000000)
                    {
                        // For example "1500" gives 1500 / 1000 = 1.5, stored as "1.50K".
                        m_Text = UtilTools.StringBuilder((textNum / 1000f).ToString("0.00"), "K");
                    }
                    else if (textNum >= 1000000 && textNum < 1000000000)
                    {
                        // For example "2500000" gives 2.5, stored as "2.50M".
                        m_Text = UtilTools.StringBuilder((textNum / 1000000f).ToString("0.00"), "M");
                    }
                    else if (textNum >= 1000000000)
                    {
                        // B is the largest suffix, so a value of 5000000000000 becomes "5000.00B".
                        m_Text = UtilTools.StringBuilder((textNum / 1000000000f).ToString("0.00"), "B");
                    }
                    // Both calls are needed because the string length can change, which affects
                    // the mesh and the layout size.
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
        }
    }


    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
