/*
 * Localizes a Text by looking up its initial content and optionally formatting it with formats.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTextItem : LanguageItem {
	private string source;
	private Text text;

	public string[] formats;

	new private void Awake() {
		base.Awake();
		text = GetComponent<Text>();
		source = text.text;
		for(int i = 0; i < formats.Length; ++i) {
			// Turns the two typed characters backslash and n into real newlines.
			formats [i] = formats [i].Replace ("\\n", "\n");
		}
	}

	public override void Refresh() {
		base.Refresh();
		if (formats != null && formats.Length > 0) {
			text.text = string.Format (LanguageManager.Get (source), formats);
		} else {
			text.text = LanguageManager.Get (source);
		}
	}
}
