/*
 * Swaps an Image's sprite for the current language, picking sprites[LanguageManager.LanguageId].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageImageItem : LanguageItem {
    private Image image;
    public bool nativeSize;
    public List<Sprite> sprites;

    new private void Awake() {
        base.Awake();
        // Pads sprites with nulls so that every language index can be read.
        for (int i = sprites.Count; i < LanguageManager.Languages.Length; ++i) {
            sprites.Add(null);
        }
        image = GetComponent<Image>();
    }

    public override void Refresh() {
        image.overrideSprite = sprites[LanguageManager.LanguageId];
        if (nativeSize) {
            image.SetNativeSize();
        }
    }
}
