/*
 * Holds path prefixes for assets and for Resources subfolders, and loads assets synchronously from
 * Resources, passing each one to a callback.
 */
using System;
using UnityEngine;
using System.Runtime.Remoting.Messaging;

public class AssetDefine
{
    public static string AssetDataLoadPrefix = "Assets/";
    public static string AssetDataPath = "Assets/Resources/";
    public static string AssetDataPrefix = "AssetData/";
}

public class ResourceDefine
{
    public const string UIPath = "UIPrefab/";
    public const string Image = "Image/";
    public const string TablePath = "Tables/";
	public const string Spinners = "Spinners/";
	public const string CustomSpinner = "CustomSpinner/";
	public const string Sounds ="Sounds/";
	public const string Ad = "AD/";
}

public class ResourceManager
{
	/// <summary>
	/// When Resources.Load finds nothing or the asset is not a GameObject, the callback is never
	/// called.
	/// </summary>
	public static void LoadGameObject(string path, Action<GameObject> callback)
	{
		GameObject prefabAsset = Resources.Load(path) as GameObject;
		if (prefabAsset != null) {
			callback (prefabAsset);
		}
	}

	/// <summary>
	/// Wraps the loaded asset as the only element of the array; there is no call at all when
	/// nothing loads.
	/// </summary>
	public static void LoadRes(string path, Action<object[]> callback)
	{
		object asset = Resources.Load (path);
		if (asset != null) {
			callback (new object[]{asset });
		}
	}
	
}
