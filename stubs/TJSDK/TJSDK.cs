// Plain stand-in for the maker's ad, analytics and billing SDK (TJSDK): prints what it is asked, pays nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using BelviNia.TJAndroid.Ads;
using BelviNia.TJAndroid.TJMiniAd;

public class TJSDKBase
{
    public static TJSDKBase Instance = new TJSDKBase();
    /// <summary>What ShowIncent reports: the rewarded video watched or not.</summary>
    public bool incentWatched = true;
    /// <summary>What PayAndroid answers: unpaid unless a test's own call sets it.</summary>
    public bool payAnswer;
    public AdLocation.AdLocState adLocState = AdLocation.AdLocState.Open;

    public void AnalyzeEvent(string eventName, Dictionary<string, string> values = null)
    {
        Console.WriteLine("AnalyzeEvent " + eventName);
    }

    public void AnalyzePay(string price, string goods)
    {
        Console.WriteLine("AnalyzePay " + price + " " + goods);
    }

    public void PayAndroid(string price, string goods, string desc, Action<bool> callback)
    {
        Console.WriteLine("PayAndroid " + price + " " + goods + ": " + (payAnswer ? "paid" : "unpaid"));
        callback(payAnswer);
    }

    public void ShowIncent(Action<bool> callback, string place)
    {
        Console.WriteLine("ShowIncent: " + (incentWatched ? "watched" : "not watched"));
        callback(incentWatched);
    }

    public void ShowBanner(Action<bool> callback, string place)
    {
        Console.WriteLine("ShowBanner");
    }

    public void toastText(string text)
    {
        Console.WriteLine("Toast: " + text);
    }

    public AdLocation.AdLocState GetAdLocState()
    {
        return adLocState;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

public static class TJGA
{
    static void Print(string name, params object[] values)
    {
        Console.WriteLine("TJGA." + name + " " + string.Join(" ", values));
    }

    public static void Event(string name) { Print("Event", name); }
    public static void T06(string button) { Print("T06", button); }
    public static void T07(string image) { Print("T07", image); }
    public static void T0C(int type, string image, string from) { Print("T0C", type, image, from); }
    public static void T0C1() { Print("T0C1"); }
    public static void T0E(int unlocked, int finished) { Print("T0E", unlocked, finished); }
    public static void T0F(int unlocked, int finished) { Print("T0F", unlocked, finished); }
}

namespace Calvivik.Mediation
{
    internal class Imported { }
}

namespace BelviNia.TJAndroid.Ads
{
    public class AdLocation
    {
        public enum AdLocState { Open, Close }
    }
}

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE { icon, insert }

    public enum SHOWSTYLE { floating, icon }

    public class H5Mgr
    {
        public static H5Mgr Instance = new H5Mgr();

        public void SetUp()
        {
            Console.WriteLine("H5Mgr.SetUp");
        }
    }
}

namespace BelviNia.TJAndroid
{
    public class TJMain
    {
        public class AdData
        {
            public SHOWSTYLE showStyle;
            public Sprite iconSprite;
        }

        public static TJMain Instance = new TJMain();
        /// <summary>Whether promo, icon and insert report ready.</summary>
        public bool ready = true;
        AdData data = new AdData { iconSprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.zero) };

        void Print(string what) { Console.WriteLine("TJMain." + what); }

        public bool isPromoReady(string name) { return ready; }
        public bool isIconReady() { return ready; }
        public bool isInsertReady() { return ready; }
        public AdData GetPromoData(string name) { return data; }
        public AdData GetIconData() { return data; }
        public AdData GetInsertData() { return data; }
        public void ShowPromoEvent(string name) { Print("ShowPromoEvent " + name); }
        public void ShowIconEvent() { Print("ShowIconEvent"); }
        public void ShowInsertEvent() { Print("ShowInsertEvent"); }
        public void OpenIconUrl() { Print("OpenIconUrl"); }
        public void OpenInsertUrl() { Print("OpenInsertUrl"); }
        public void FreshAdData(ADTYPE type) { Print("FreshAdData " + type); }
        public void FreshIcon() { Print("FreshIcon"); }
        public void FreshInsert() { Print("FreshInsert"); }
    }
}
