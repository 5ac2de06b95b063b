/*
 * Builds each table from a text asset under the table path, runs its Init and stores it under its
 * class, where GetTemplateData finds it; Init empties the store before loading again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the tables from Tables/ and hands them out by class.
/// </summary>
public class TemplateManager
{
    private static Dictionary<Type, TemplateData> templates = new Dictionary<Type, TemplateData>();

    public static void Init(Action callback)
    {
        templates.Clear();
        Load<ImageInfoData>("ImageInfo");
        callback();
    }

    private static void Load<T>(string name) where T : TemplateData, new()
    {
        ResourceManager.LoadRes(ResourceDefine.TablePath + name, (args) =>
        {
            T data = new T();
            data.Build(args[0] as TextAsset);
            data.Init();
            templates[typeof(T)] = data;
        });
    }

    public static T GetTemplateData<T>() where T : TemplateData
    {
        // A class that has not been stored yet throws KeyNotFoundException.
        return templates[typeof(T)] as T;
    }
}
