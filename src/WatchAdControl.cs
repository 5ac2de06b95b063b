using System;
using UnityEngine;
using UnityEngine.UI;

public class WatchAdControl {


    public WatchAdControl() { }

    /// <summary>
    /// Counts one watched ad and stamps the current time, but only below the limit of 3, so the
    /// count never passes 3 here. A count stamped on an earlier day starts again from 0.
    /// </summary>
    public void SetWtchAdTime()
    {
        int times = PlayerPrefs.GetInt("watchAdTimes", 0);
        if (System.DateTime.Now.Date > new DateTime(UtilTools.LongParse(PlayerPrefs.GetString("SavaData"), 0)).Date)
        {
            times = 0;
        }
        if (times < 3)
        {
            times++;
            PlayerPrefs.SetInt("watchAdTimes", times);
            Debug.Log(times + "----");
            String time = System.DateTime.Now.Ticks.ToString();
            PlayerPrefs.SetString("SavaData", time);
            Debug.Log(time);
        }
    }


    public static bool CanWatchAd()
    {
        int times = PlayerPrefs.GetInt("watchAdTimes", 0);
        Debug.Log(times);
        if (times < 3)
        {
            return true;
        }
        // Reaching this point means the limit is used up. The count is then 4 until a new calendar
        // day.
        PlayerPrefs.SetInt("watchAdTimes", 4);
        Debug.Log(times + "===");

        String _time = PlayerPrefs.GetString("SavaData");
        DateTime time = new DateTime(UtilTools.LongParse(_time, 0));

        // Compares dates only, so any time after midnight local time counts as a new day.
        if (System.DateTime.Now.Date > time.Date)
        {
            // After this reset to 0, three SetWtchAdTime calls reach the limit of 3.
            PlayerPrefs.SetInt("watchAdTimes", 0);
            return true;
        }

        return false;
    }

}
