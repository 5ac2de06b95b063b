/*
 * Shows and hides a promotional icon ad. PushClick waits for the SDK. Only when the ad location is
 * open and the icon is ready does it enable the image and close button, set the sprite and report
 * show events. PushIconClose hides both images and asks TJMain to refresh the icon ad data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using BelviNia.TJAndroid;

using BelviNia.TJAndroid.TJMiniAd;


public class PushIconPanel : MonoBehaviour {
	public Image icon_image;
	public Image icon_close;

	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static PushIconPanel Instance;

	void Awake(){
		Instance = this;
		Debug.Log ("----------PushIconPanel-------awake-----------------");
	}
	// Use this for initialization
	void Start () {
		Debug.Log ("--------------------互推开始-------------------------");
	}

	// Update is called once per frame
	void Update () {
	}

	public void PushClick(){
		Debug.Log ("---------开始互推-----------");
		StartCoroutine ("PushMiniIconAdShow");
	}

	IEnumerator PushMiniIconAdShow(){
		yield return new WaitForSeconds (1F);
		// Gives one extra 2 second wait for the icon; the ready state is checked again below.
		if (!TJMain.Instance.isIconReady ()) {
			yield return new WaitForSeconds (2f);
		}
		if (TJSDKBase.Instance.GetAdLocState () == BelviNia.TJAndroid.Ads.AdLocation.AdLocState.Open) {
			if ( TJMain.Instance.isIconReady ()) {
				Debug.Log ("-----------互推Icon准备好--------------");
				icon_image.enabled = true;
				icon_close.enabled = true;
				icon_image.sprite = TJMain.Instance.GetIconData ().iconSprite;
				TJMain.Instance.ShowIconEvent ();
				TJSDKBase.Instance.AnalyzeEvent ("Ad_Push", null);
                
            } else {
				Debug.Log ("-------------互推Icon 没有准备好----------");
			}
		} 
	}

	public void PushIconClickUrl(){
		Debug.Log ("------打开互推的链接---------");
		TJMain.Instance.OpenIconUrl ();
	}

	public void PushIconClose(){
		StartCoroutine ("PushIconDelayClose");
	}

	IEnumerator PushIconDelayClose(){
		yield return new WaitForSeconds (0.1F);
		// When the icon was never shown, waits 2 seconds more before hiding and refreshing.
		if (!this.icon_image.enabled) {
			yield return new WaitForSeconds (2f);
		}
		Debug.Log ("-------互推结束--------------------------");
		icon_image.enabled = false;
		icon_close.enabled = false;

		// Icon ad data is refreshed on every close, whether or not the icon was shown.
		TJMain.Instance.FreshAdData (ADTYPE.icon);
		TJMain.Instance.FreshIcon ();
		icon_image.enabled = false;
		icon_close.enabled = false;
	}
}
