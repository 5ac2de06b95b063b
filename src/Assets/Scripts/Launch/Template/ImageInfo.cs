/*
 * Describes one image by name, size, type and subtype, read from XML attributes and keyed by name.
 * ImageInfoData keeps a loaded set in three views: the flat list infos, a list per Type, and a
 * list per SubType within each Type. Init fills these views from the data array after base.Init
 * has built the key map, so the array must be loaded before Init runs. Sort then reorders infos so
 * that a chosen image leads, followed by random picks from its subtype and then from its type.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Launch.Template;

[System.Serializable]
[XmlType("Property")]
public class ImageInfo : ITemplate<string>
{
    [SerializeField]
    private string _Name;
    [SerializeField]
    private int _Size;
    [SerializeField]
    private string _Type;
	[SerializeField]
	private string _SubType;

	/// <summary>
	/// TemplateDict indexes rows by this value, so two images with the same Name keep only the
	/// first in its key map, while ImageInfoData.Init still adds both to every view.
	/// </summary>
	public string GetKey()
	{
		return Name;
	}

	public void Init()
	{
	}

    [XmlAttribute("Name")]
    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }

    [XmlAttribute("Size")]
    public int Size
    {
        get { return _Size; }
        set { _Size = value; }
    }

    [XmlAttribute("Type")]
    public string Type
    {
        get { return _Type; }
        set { _Type = value; }
    }

	[XmlAttribute("SubType")]
	public string SubType
	{
		get { return _SubType; }
		set { _SubType = value; }
	}
}

public class ImageInfoData : TemplateDict<string,ImageInfo>
{
	/// <summary>
	/// Maps Type, then SubType, to the images of that pair in data order.
	/// </summary>
	public DictionaryEx<string,DictionaryEx<string,List<ImageInfo>>> subTypeInfos = new DictionaryEx<string, DictionaryEx<string, List<ImageInfo>>>();
	public DictionaryEx<string,List<ImageInfo>> typeInfos = new DictionaryEx<string, List<ImageInfo>>();
	public List<ImageInfo> infos = new List<ImageInfo> ();

	public override void Init()
	{
		base.Init ();
		infos.Clear ();
		for (int i = 0; i < data.Length; i++) {
			infos.Add (data [i]);
			DictionaryEx<string, List<ImageInfo>> subTypeInfo = null;
			if (!subTypeInfos.TryGetValue (data [i].Type, out subTypeInfo)) {
				subTypeInfos.Add (data [i].Type, new DictionaryEx<string, List<ImageInfo>> ());
				subTypeInfo = subTypeInfos [data [i].Type];
			}

			List<ImageInfo> infoL = null;
			if (subTypeInfo.TryGetValue (data [i].SubType, out infoL)) {
				infoL.Add (data [i]);
			} else {
				subTypeInfo.Add (data [i].SubType, new List<ImageInfo> ());
				subTypeInfo [data [i].SubType].Add (data [i]);
			}
				
			List<ImageInfo> infoM = null;
			if (typeInfos.TryGetValue (data [i].Type, out infoM)) {
				infoM.Add (data [i]);
			} else {
				typeInfos.Add (data [i].Type, new List<ImageInfo> ());
				typeInfos [data [i].Type].Add (data [i]);
			}
		}
	}

	public void Sort(ImageInfo info)
	{
		int sortindex = 0;
		// Throws KeyNotFoundException unless Init has seen an image with this Type and SubType.
		List<ImageInfo> classType = subTypeInfos [info.Type] [info.SubType];
		List<int> classOthorIndex = new List<int> ();
		for (int i = 0; i < classType.Count; i++) {
			classOthorIndex.Add (i);
		}
		List<int> allSortIndex = new List<int> ();
		List<ImageInfo> classTypeAll = typeInfos [info.Type];
		for (int i = 0; i < classTypeAll.Count; i++) {
			allSortIndex.Add (i);
		}
		// The cap is the smallest of 5, the number of distinct Types in subTypeInfos, and the
		// subtype list size. For example, 3 types and 7 subtype images give 3 picks, each moved to
		// the front of infos.
		for (int i = 0, max = Mathf.Min(Mathf.Min(5, subTypeInfos.Count), classType.Count); i < max; i++) {
			// Random.Range with ints excludes the upper bound, so the result is a valid position in
			// classOthorIndex, which holds the indexes into classType not picked yet.
			int randomSort = classOthorIndex [UnityEngine.Random.Range (0, classOthorIndex.Count)];
			classOthorIndex.Remove (randomSort);
			ImageInfo sort = classType [randomSort];
			// Drops the pick from the type-wide pool so the second loop cannot choose it again.
			allSortIndex.Remove (classTypeAll.IndexOf(sort));
			infos.Remove (sort);
			infos.Insert (0, sort);
			sortindex++;
		}
		// Fills up to 8 leading slots in total. Each pick is inserted at sortindex, right after
		// the subtype picks, which pushes earlier type picks back.
		for (int i = 0, max = Mathf.Min(8 - sortindex, allSortIndex.Count); i < max; i++) {
			int randomSort = allSortIndex [UnityEngine.Random.Range (0, allSortIndex.Count)];
			allSortIndex.Remove (randomSort);
			ImageInfo sort = classTypeAll [randomSort];
			infos.Remove (sort);
			infos.Insert (sortindex, sort);
		}
		// Moving info last puts it at index 0 whether or not it was picked above.
		infos.Remove (info);
		infos.Insert (0, info);
	}
}

namespace Assets.Scripts.Launch.Template
{
    interface ITemplate<T>
    {
        T GetKey();
        void Init();
    }
}
