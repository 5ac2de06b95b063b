/*
 * Registers each component in LanguageManager.languageItems while alive, refreshing on Start.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {
	protected void OnDestroy() {
		LanguageManager.languageItems.Remove (this);
	}

	protected void Awake() {
		LanguageManager.languageItems.Add (this);
	}

	protected void Start() {
		Refresh ();
	}

	public virtual void Refresh() {}
}
