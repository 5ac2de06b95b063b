/*
 * Loads table rows into a typed array and indexes them by key. TemplateData is the untyped base
 * with empty hooks. TemplateDict<K,T> fills data from XML through Build or BuildString, or from
 * text lines through BuildIni. Init then builds the key map that GetTemplate, HasTemplate, Visit,
 * QueryAll and Query read. Rows must implement ITemplate<K>, and a build must come before Init for
 * lookups to find anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Reflection;

using Assets.Scripts.Launch.Template;

/// <summary>
/// Key and value row that BuildIni fills through reflection on its Key and Value properties.
/// </summary>
[Serializable]
public class TxtTemplate :ITemplate<string>
{
	[SerializeField]
	private string _Key;
	[SerializeField]
	private string _Value;

	public string Key
	{
		get { return _Key; }
		set { _Key = value; }
	}
	public string Value
	{
		get { return _Value; }
		set { _Value = value; }
	}
	public virtual string GetKey()
	{
		return _Key;
	}
	public virtual void Init()
	{
	}
}


[Serializable]
public class TemplateData : ScriptableObject
{
	public virtual void Build(TextAsset text)
	{
	}
	public virtual void BuildString(string text)
	{
	}
	public virtual void BuildIni(string text)
	{
	}
	public virtual void Init()
	{
	}
	public virtual void InitTemplates()
	{
	}
	public virtual IEnumerable<object> GetData()
	{
		yield break;
	}
	public virtual object[] GetAll()
	{
		return null;
	}
    public virtual bool isEmpty()
    {
        return true;
    }
}

public class TemplateDict<K,T> : TemplateData
{
	public T[] data;
	private Dictionary<K, T> dataMap = new Dictionary<K, T>();
	/// <summary>
	/// Points at this object and is read by GetData and the lookups; Init, Build and BuildString
	/// set it, BuildIni does not.
	/// </summary>
	protected TemplateDict<K, T> InstanceDic;

	public override void Init()
	{
		InstanceDic = this;
		if( InstanceDic.data != null )
		{
			InitInternal();
		}
	}

	public override void Build(TextAsset text)
	{
		InstanceDic = this;
		// Expects a root element named Object, from MyList, holding one element per row.
		MyList<T> myList = PluginXmlUtil.Deserialize (typeof(MyList<T>), text.text) as MyList<T>;
		data = myList.ToArray ();
	}

	public override void BuildString(string text)
	{
		InstanceDic = this;
		MyList<T> myList =  PluginXmlUtil.Deserialize( typeof(MyList<T>), text) as MyList<T>;
		data = myList.ToArray ();
	}

	public override void BuildIni(string text)
	{
		List<T> myList = new List<T> ();
		// A single = anywhere switches every line to key=value parsing. Lines split only on CRLF,
		// so text separated by bare newlines stays one line.
		if (text.Contains ("=")) {
			string[] strList = text.Split (new string[]{ "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < strList.Length; i++) {
				T info = Activator.CreateInstance<T> ();
				Type myType = info.GetType ();
				// Splits at the first = only, so a=b=c gives key a and value b=c. Empty parts are
				// dropped, so lines like a= or =b yield one part and are skipped.
				string[] str = strList [i].Split (new string[]{ "=" }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (str.Length == 2) {
					PropertyInfo _proKey = myType.GetProperty("Key");
					_proKey.SetValue (info, str [0], null);
					PropertyInfo _proValue = myType.GetProperty("Value");
					// The marker [n] in a value becomes a newline.
					_proValue.SetValue (info, str [1].Replace ("[n]", "\n"), null);
					myList.Add (info);
				}
			}
		} else {
			string[] strList = text.Split (new string[]{ "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < strList.Length; i++) {
				T info = Activator.CreateInstance<T> ();
				Type myType = info.GetType ();
				PropertyInfo _proKey = myType.GetProperty("Key");
				_proKey.SetValue (info, strList [i], null);
				PropertyInfo _proValue = myType.GetProperty("Value");
				// Without any =, each line is both key and value.
				_proValue.SetValue (info, strList [i], null);
				myList.Add (info);
			}
		}
		data = myList.ToArray ();
	}

	public override IEnumerable<object> GetData()
	{
		if( InstanceDic.data==null )
			yield break;

		foreach (var info in InstanceDic.data)
		{
			yield return info;
		}
	}

    public override bool isEmpty()
    {
        return data==null || data.Length==0;
    }

    protected bool InitInternal()
	{
		InstanceDic.dataMap.Clear();

		int rowCount = 0;
		foreach (var template in InstanceDic.data) {
			++rowCount;
			// Throws InvalidCastException if T does not implement ITemplate<K>. For keys A, B, A,
			// the third row is warned about as row 3 and the first A is kept.
			K key = ((ITemplate<K>)template).GetKey();
			if (InstanceDic.dataMap.ContainsKey (key)) {
				LogSystem.LogWarning(String.Format("Dumplicated key {0} at {1} template, row {2}，<color=#FF00000>请相关策划注意！！！</color>",key,typeof(T).Name,rowCount));
			} else {
				InstanceDic.dataMap.Add (key, template);
				OnRowFinished (template);
			}
		}
		OnFinished ();
		return true;
	}

	/// <summary>
	/// Calls Init on every row of data, duplicates included, unlike the key map.
	/// </summary>
	public override void InitTemplates()
	{
		foreach (var info in data) {
			((ITemplate<K>)info).Init ();
		}
	}

	protected virtual void OnRowFinished(T template)
	{
	}

	protected virtual void OnFinished()
	{
	}

	public T GetTemplate(K entry)
	{
		T template = default(T);
		// A missing key returns default(T). The warning is skipped when the key prints as an empty
		// string.
		if (!InstanceDic.dataMap.TryGetValue (entry,out template)&& !string.IsNullOrEmpty(entry.ToString()) ) {
			LogSystem.LogWarning(String.Format("Can't find data with {0} at {1} template，<color=#FF00000>请相关策划注意！！！</color>",entry,typeof(T)));
		}
		return template;
	}

	/// <summary>
	/// Not an override, so a call through a TemplateData reference reaches the base GetAll instead.
	/// </summary>
	public T[] GetAll()
	{
		return data;
	}

	public bool HasTemplate(K entry)
	{
		return dataMap.ContainsKey (entry);
	}

	public void Visit(Action<T> func)
	{
		if (dataMap != null && func!=null) {
			// Walks the key map, so only rows kept by Init are visited.
			foreach(T info in dataMap.Values)
			{
				func (info);
			}
		}
	}

	public T[] QueryAll(Func<T,bool> func)
	{
		List<T> list = new List<T> ();
		if (dataMap != null && func!=null) {
			foreach(T info in dataMap.Values)
			{
				if (func (info)) {
					list.Add (info);
				}
			}
		}
		return list.ToArray ();
	}

	public T Query(Func<T,bool> func)
	{
		if (dataMap != null && func!=null) {
			// Returns the first match found in the key map, or default(T) when none matches.
			foreach(T info in InstanceDic.dataMap.Values)
			{
				if (func (info)) {
					return info;
				}
			}
		}
		return default(T);
	}
}
