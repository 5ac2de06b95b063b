using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named one-shot timers, run by the TimerManager behaviour's Update. A timer added under a name that is
/// still waiting replaces it.
/// </summary>
public class TimerManager : MonoBehaviour
{
    private class Timer
    {
        public string name;
        public float time;
        public Action<object[]> callback;
    }

    private static List<Timer> timers = new List<Timer>();

    public static void AddDelayTimer(string name, float delay, Action<object[]> callback)
    {
        timers.RemoveAll(t => t.name == name);
        timers.Add(new Timer { name = name, time = Time.time + delay, callback = callback });
    }

    public static void ClearTimer()
    {
        timers.Clear();
    }

    void Update()
    {
        foreach (var timer in timers.FindAll(t => t.time <= Time.time))
        {
            timers.Remove(timer);
            timer.callback(new object[0]);
        }
    }
}
