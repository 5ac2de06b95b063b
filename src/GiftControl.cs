/*
 * Handles a gift-code redemption panel: ExchangeGift reads the InputField, requires 8 or 10
 * characters, strips a four-letter prefix and parses the rest with IntParse. A known prefix with a
 * number from 1 to 999999 adds a fixed set of entries to Player.main.unlockImage and sets one of
 * three PlayerPrefs-backed flags, so each prefix redeems only once per stored save. Instance,
 * assigned in Awake, lets other scripts such as Launch show or hide the icon and panel.
 */
using Calvivik.Mediation;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class GiftControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last GiftControl to wake is the one stored, and it is null until one has
    /// woken.
    /// </summary>
    public static GiftControl Instance;
    public GameObject GiftIcon;
    public GameObject GiftPannel;

    public InputField Input;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 展示礼包按钮
    /// </summary>
    public void GiftIconShow()
    {
        GiftIcon.SetActive(true);
    }

    /// <summary>
    /// 隐藏礼包按钮
    /// </summary>
    public void GiftIconHide()
    {
        GiftIcon.SetActive(false);
    }

    /// <summary>
    /// 展示礼包界面
    /// </summary>
    public void GiftPanelShow()
    {
        Debug.Log("展示礼包面板");
        GiftPannel.SetActive(true);
    }

    /// <summary>
    /// 隐藏礼包界面
    /// </summary>
    public void GiftPanelHide()
    {
        Debug.Log("隐藏礼包面板");
        GiftPannel.SetActive(false);
    }

    #region 数值解析
    /// <summary>
    /// 数值解析
    /// </summary>
    /// <param name="value">值</param>
    /// <param name="defaultValue">缺省</param>
    /// <returns></returns>
    public static int IntParse(string value, int defaultValue = 0)
    {
        //可以处理Null
        if (string.IsNullOrEmpty(value))
        {
            // Covers both null and "", so callers need no null check.
            return defaultValue;
        }

        //清除前后空格
        value = value.Trim();
        int intValue;
        // TryParse fails on non-digits or values outside the int range, which fall through to
        // defaultValue; for example " 42 " trims to 42 and "12a" gives 0.
        if (int.TryParse(value, out intValue))
        {
            return intValue;
        }

        return defaultValue;
    }
    #endregion

    /// <summary>
    /// 兑换礼包
    /// </summary>
    public void ExchangeGift()
    {
        Debug.Log("输入的值是：" + Input.text);
        string str;
        int num = 0;
        var code = Input.text;
        //兑换码限定只能8或10位
        if(code.Length == 8 || code.Length == 10)
        {
            
        }
        else
        {
            Debug.Log("输入兑换码错误");
            TJSDKBase.Instance.toastText("输入兑换码错误");
            return;
        }

        if (code.StartsWith("ASZX"))
        {
            // Replace strips every occurrence of the prefix; for "ASZX1234" this leaves "1234",
            // parsed to 1234.
            str = code.Replace("ASZX", string.Empty);
            // A non-numeric remainder yields 0, which fails the 1 to 999999 range below and
            // reaches the error toast.
            num = IntParse(str);
            Debug.Log("ASZX" + num);
        }
        if (code.StartsWith("BSZX"))
        {
            str = code.Replace("BSZX", string.Empty);
            num = IntParse(str);
            Debug.Log("BSZX" + num);
        }
        if (code.StartsWith("CSZX"))
        {
            str = code.Replace("CSZX", string.Empty);
            num = IntParse(str);
            Debug.Log("CSZX" + num);
        }
        if (string.IsNullOrEmpty(Input.text))
        {
            Debug.Log("请输入兑换码");
            TJSDKBase.Instance.toastText("请输入兑换码");
        }
        else if (code.StartsWith("ASZX") &&  num >= 1 && num <= 999999)
        {
            Debug.Log("---"+Gird_Dog_Rose);

            // Gird_Dog_Rose reads PlayerPrefs on each access, so a redemption survives restarts
            // and any later ASZX code only shows the already-unlocked toast.
            if (Gird_Dog_Rose)
            {
                Debug.Log("玫瑰花已经解锁过");
                TJSDKBase.Instance.toastText("此兑换码已经解锁过");
            }
            else
            {
                Debug.Log("玫瑰花解锁成功");
                // The Contains checks keep unlockImage free of duplicates when an entry was
                // already unlocked another way.
                if (!Player.main.unlockImage.Contains("1000020001")) {
                    Player.main.unlockImage.Add("1000020001");
                }
                if (!Player.main.unlockImage.Contains("1006020001FlowerD")) {
                    Player.main.unlockImage.Add("1006020001FlowerD");
                }
                if (!Player.main.unlockImage.Contains("1001030002DogB")) {
                    Player.main.unlockImage.Add("1001030002DogB");
                }
                // Of the three branches, only the ASZX one notifies MainPanel through
                // ResotreBuySuccess(1).
                UIManager.GetPanelScript<MainPanel>().ResotreBuySuccess(1);
                TJSDKBase.Instance.toastText("玫瑰花-鸟-狗解锁成功");
                Gird_Dog_Rose = true;
            }
        }
        else if (code.StartsWith("BSZX") && num >= 1 && num <= 999999)
        {
            if (Rhinoceros_Turkey)
            {
                Debug.Log("火鸡已经解锁过");
                TJSDKBase.Instance.toastText("此兑换码已经解锁过");
            }
            else
            {
                Debug.Log("火鸡解锁成功");
                Rhinoceros_Turkey = true;
                if (!Player.main.unlockImage.Contains("1004000002")) {
                    Player.main.unlockImage.Add("1004000002");
                }
                if (!Player.main.unlockImage.Contains("1006030001CanadaL")) {
                    Player.main.unlockImage.Add("1006030001CanadaL");
                }
                TJSDKBase.Instance.toastText("火鸡-犀牛解锁成功");
            }
        }
        else if (code.StartsWith("CSZX") && num >= 1 && num <= 999999)
        {
            if (MapleLeaves_SeaWave)
            {
                Debug.Log("海浪已经解锁过");
                TJSDKBase.Instance.toastText("此兑换码已经解锁过");
            }
            else
            {
                if (!Player.main.unlockImage.Contains("1009010001")) {
                    Player.main.unlockImage.Add("1009010001");
                }
                if (!Player.main.unlockImage.Contains("1005020004Castle")) {
                    Player.main.unlockImage.Add("1005020004Castle");
                }
                Debug.Log("海浪解锁成功");
                MapleLeaves_SeaWave = true;
                TJSDKBase.Instance.toastText("海浪-枫叶解锁成功");
            }
        }
        else
        {
            // Reached for an unknown prefix or a number outside 1 to 999999, for example
            // "DSZX1234" or "ASZX0000".
            Debug.Log("输入兑换码错误");
            TJSDKBase.Instance.toastText("输入兑换码错误");
        }
    }

    /// <summary>
    /// Each flag stores bool.ToString() text ("True" or "False") under its own key and reads False
    /// when the key is absent; bool.Parse throws on any other stored text.
    /// </summary>
    public static bool Rhinoceros_Turkey
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("Rhinoceros_Turkey", bool.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("Rhinoceros_Turkey", value.ToString());
        }
    }

    public static bool MapleLeaves_SeaWave
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("MapleLeaves_SeaWave", bool.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("MapleLeaves_SeaWave", value.ToString());
        }
    }

    public static bool Gird_Dog_Rose
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("Gird_Dog_Rose", bool.FalseString));
        }
        set
        {
            PlayerPrefs.SetString("Gird_Dog_Rose", value.ToString());
        }
    }

}
