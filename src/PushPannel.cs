/*
 * Runs the icon panel flow for the insert ad. PushInertClick shows the insert image and close
 * button with the insert sprite, but only when the ad location is open and the insert is ready.
 * PushInertClose hides them and refreshes the insert ad data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

using BelviNia.TJAndroid;
using BelviNia.TJAndroid.TJMiniAd;



public class PushPannel : MonoBehaviour {
	public static PushPannel Instance;
	public Image Insert_image;
	public Image Insert_close;

	void Awake(){
		Instance = this;
	}
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}


	//==========================Insert related===============================

	public void PushInertClick(){
		// Starts the coroutine by name, so the string must match PushMiniInsertAdShow.
		StartCoroutine ("PushMiniInsertAdShow");
	}

	IEnumerator PushMiniInsertAdShow(){
		yield return new WaitForSeconds (1F);
		if (!TJMain.Instance.isInsertReady ()) {
			yield return new WaitForSeconds (2f);
		}
		// The waits add up: 1, 2 and 1 seconds give at most 4 seconds before the final check.
		if (TJSDKBase.Instance.GetAdLocState () != BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open) {
			yield return new WaitForSeconds (1f);
		}
		if (TJSDKBase.Instance.GetAdLocState () == BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open) {
			if ( TJMain.Instance.isInsertReady ()) {
				Debug.Log ("-----------互推Icon准备好--------------");
				Insert_image.enabled = true;
				Insert_close.enabled = true;
				Insert_image.sprite = TJMain.Instance.GetInsertData ().iconSprite;
				TJMain.Instance.ShowInsertEvent ();
			} else {
				Debug.Log ("-------------互推Icon 没有准备好----------");
			}
		} 
	}

	public void PushInertClickUrl(){
		Debug.Log ("------打开互推的链接---------");
		TJMain.Instance.OpenInsertUrl ();
	}

	public void PushInertClose(){
		StartCoroutine ("PushInertDelayClose");
	}

	IEnumerator PushInertDelayClose(){
		yield return new WaitForSeconds (0.1F);
		// If the insert was not shown, closing waits 2.1 seconds in total before hiding and
		// refreshing.
		if (!this.Insert_image.enabled) {
			yield return new WaitForSeconds (2f);
		}
		Debug.Log ("-------互推结束--------------------------");
		Insert_image.enabled = false;
		Insert_close.enabled = false;

		TJMain.Instance.FreshAdData (ADTYPE.insert);
		TJMain.Instance.FreshInsert ();
		Insert_image.enabled = false;
		Insert_close.enabled = false;
	}
}
