using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves are XML files in the persistent data folder, named by the caller.
/// </summary>
public class SaveLoad
{
    public static string GetDocumentPath()
    {
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Returns null when there is no such save.
    /// </summary>
    public static object LoadData(Type type, string fileName)
    {
        string path = GetDocumentPath() + fileName;
        if (!File.Exists(path))
        {
            return null;
        }
        return PluginXmlUtil.Deserialize(type, File.ReadAllText(path));
    }

    public static void SaveData(object data, Type type, string fileName)
    {
        Directory.CreateDirectory(GetDocumentPath());
        File.WriteAllText(GetDocumentPath() + fileName, PluginXmlUtil.Serializer(type, data));
    }
}

/// <summary>
/// The player's save: each list joined by commas, and the subscription's end in ticks.
/// </summary>
[Serializable]
public class CSData
{
    public string ownedImage;
    public string correctImage;
    public string unlockImage;
    public string markTime;
}

/// <summary>
/// A picture's progress, saved under its id: the painted colour index of each cell joined by ';', row
/// by row, -2 where nothing is painted yet.
/// </summary>
[Serializable]
public class PaintData
{
    public string correctDataChar;
}

/// <summary>
/// A picture, as stored in Images/&lt;id&gt;_.bytes: its colours as a JSON list of "index:#RRGGBB" and the
/// colour index of each cell joined by ';', row by row, -1 outside the picture.
/// </summary>
[Serializable]
public class TextureData
{
    public int width;
    public int height;
    public string usedColorsC2S;
    public string correctDataChar;
}
