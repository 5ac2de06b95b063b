/*
 * Runs a cross-promotion H5 display. PushH5Show waits one second, plus one more if the ad location
 * is not yet open. If the location is then open and the wawaji promo is ready, it shows the promo
 * and sets up H5Mgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelviNia.TJAndroid;
using BelviNia.TJAndroid.TJMiniAd;


public class PushH5:MonoBehaviour {
	public static PushH5 Instance;
	void Awake(){
		Instance = this;
		Debug.Log ("----------PushH5-------awake-----------------");
	}
	void Start () {

	}
	public  void PushH5Show(){
		Debug.Log ("---------开始H5互推-----------");
		// Starts the coroutine by name, so renaming DelayPushH5Show breaks this call.
		StartCoroutine ("DelayPushH5Show");
	}
	IEnumerator DelayPushH5Show(){
		yield return new WaitForSeconds (1F);
		// There is only one extra wait; if the location is still not open afterwards, nothing is
		// shown.
		if (TJSDKBase.Instance.GetAdLocState () != BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open) {
			yield return new WaitForSeconds (1f);
		}
		if (TJSDKBase.Instance.GetAdLocState () == BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open) {
			
			if (TJMain.Instance.isPromoReady("wawaji")) {
				Debug.Log ("Promo 准备好");
				TJMain.Instance.ShowPromoEvent("wawaji");
				H5Mgr.Instance.SetUp ();
				if (TJMain.Instance.GetPromoData("wawaji").showStyle == SHOWSTYLE.floating) {
					Debug.Log ("wawaji floating");
				} else if (TJMain.Instance.GetPromoData("wawaji").showStyle == SHOWSTYLE.icon) {
					Debug.Log ("wawaji icon");
				}
			} else {
				Debug.LogError ("Promo 没有准备好");
			}
		} 
	}

	void Update () {
		
	}
}
