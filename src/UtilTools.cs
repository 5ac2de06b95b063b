/*
 * Small parsing and lookup helpers, with the FindChild pair as GameObject extensions.
 */
using System.Globalization;
using UnityEngine;

public static class UtilTools
{
    public static int IntParse(string value, int defaultValue = 0)
    {
        return GiftControl.IntParse(value, defaultValue);
    }

    public static long LongParse(this string value, long defaultValue = 0L)
    {
        long longValue;
        // Null, empty or unparsable text gives defaultValue; surrounding spaces are trimmed, so "
        // 42 " gives 42 and "4x" gives the default.
        if (!string.IsNullOrEmpty(value) && long.TryParse(value.Trim(), out longValue))
        {
            return longValue;
        }
        return defaultValue;
    }

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA", the '#' optional.
    /// </summary>
    public static Color ParseColor(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        float[] c = { 0, 0, 0, 1 };
        // Each two digits make one channel divided by 255, and a missing alpha stays 1: "#FF8000"
        // gives (1, 128/255 ≈ 0.502, 0, 1).
        for (int i = 0; i * 2 < hex.Length && i < 4; i++)
        {
            c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
        }
        return new Color(c[0], c[1], c[2], c[3]);
    }

    public static string StringBuilder(params object[] args)
    {
        // string.Concat writes each argument's ToString, and a null as nothing.
        return string.Concat(args);
    }

    /// <summary>
    /// The first object of that name below go, depth first, hidden objects included.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            // A child's whole subtree is searched before its next sibling, and go itself is never
            // matched.
            GameObject found = child.name == name ? child : child.FindChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindChild<T>(this GameObject go, string name)
    {
        GameObject child = go.FindChild(name);
        return child == null ? default(T) : child.GetComponent<T>();
    }
}
