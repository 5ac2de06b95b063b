/*
 * Keeps the player's image name lists and a mark deadline in one static instance. They are loaded
 * from CSData.dat and saved back as comma-joined strings. Init must run before Player.main is
 * used.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Player{

	public static Player main;
	/// <summary>
	/// SoundControl skips all playback while this is 1.
	/// </summary>
	public int SoundOpen=0;
	public UserDelegate MarkDelegate=new UserDelegate();
	public List<string> ownedImage=new List<string>();
	public List<string> correntImage=new List<string>();
	public List<string> unlockImage=new List<string>();
	private bool mark=false;
	public DateTime  markTargetTime;
	/// <summary>
	/// True while the current local time is at or before markTargetTime. With no saved time the
	/// target is tick 0, so this is false.
	/// </summary>
	public bool Mark
	{
		get {
			DateTime dateTime = DateTime.Now;
			return dateTime.CompareTo(markTargetTime) <= 0;
		}
	}
	public static void Init()
	{
		main = new Player ();
		main.LoadConfig ();
	}

	public void LoadConfig()
	{
		CSData info;
		// A null result from SaveLoad falls back to a fresh CSData.
		object data = SaveLoad.LoadData (typeof(CSData), "CSData.dat");
		if (data == null) {
			info = new CSData ();
		} else {
			info = (CSData)data;
		}

		string ownedCache = info.ownedImage;
		// The lists are appended to, not cleared, so each LoadConfig call adds to what the
		// instance already holds.
		if (!string.IsNullOrEmpty (ownedCache)) {
			string[] names = ownedCache.Split (',');
			for (int i = 0; i < names.Length; i++) {
				ownedImage.Add (names [i]);
			}
		}
	    string correctCache = info.correctImage;
		if (!string.IsNullOrEmpty (correctCache)) {
			string[] names = correctCache.Split (',');
			for (int i = 0; i < names.Length; i++) {
				correntImage.Add (names [i]);
			}
		}
		string unlockCache = info.unlockImage;
		// With no saved unlock list, a fixed default set of names is used.
		if (string.IsNullOrEmpty (unlockCache)) {
            unlockCache = "1000010004,1000010005,1000020002,1001030002DogB,1001030004DogD,1001040002BirdB,1001050001Goldfish,1001050002FishA,1001050004Crocodile,1001050006TurtleA,1002000004E-Pet,1002010008BottleF,1002020002Gear,1002040006CarC,1002060001Rabbit,1002070008PistolB,1003030003DragonC,1004010002Two,1004020001Popsicles,1004020003Creamballs,1004030003Three,1004030005Five,1004040002,1004040005,1004040010,1004050006,1004050007,1005010004,1005010005,1005020004Castle,1005040001,1005040002,1005040004,1006010001,1006020001FlowerD,1006020008,1006020009,1006040001,1006040005Apple,1006040006,1006040011,1007010003Elsa,1007010004,1008000002,1008010006,1008030002,1008060004,1008060007";
		}
		string[] unlockNames = unlockCache.Split (',');
		for (int i = 0; i < unlockNames.Length; i++) {
			unlockImage.Add (unlockNames[i]);
		}

		// markTime holds DateTime ticks as text, as SaveConfig writes them; 0 is the fallback
		// passed to LongParse.
		markTargetTime=new DateTime(UtilTools.LongParse(info.markTime, 0L));
        // Passes the unlocked and correct image counts to TJGA.T0F from a timer named delay.
        TimerManager.AddDelayTimer("delay", 1, (parms) =>
        {
            TJGA.T0F(unlockImage.Count,correntImage.Count);

        });
	}

	public void SaveConfig()
	{
		CSData info = new CSData ();
	
		// Joins names for LoadConfig, which splits on ','. While saveString is still empty, the
		// next name is assigned instead of appended, so empty leading names are lost.
		string saveString = string.Empty;
		foreach (string s in ownedImage) {
			if (string.IsNullOrEmpty (saveString))
				saveString = s;
			else
				saveString += UtilTools.StringBuilder (',',s);
		}

		info.ownedImage = saveString;

	    saveString = string.Empty;
		foreach (string s in correntImage) {
			if (string.IsNullOrEmpty (saveString))
				saveString = s;
			else
				saveString += UtilTools.StringBuilder (',', s);
		}
		
		info.correctImage = saveString;

		saveString = string.Empty;
		foreach (string s in unlockImage) {
			if (string.IsNullOrEmpty (saveString))
				saveString = s;
			else
				saveString += UtilTools.StringBuilder (',',s);
		}
		info.unlockImage = saveString;
		
		// Stored as a tick count string for LoadConfig to parse back.
		info.markTime = markTargetTime.Ticks.ToString();
		SaveLoad.SaveData (info, typeof(CSData), "CSData.dat");
	}
}
