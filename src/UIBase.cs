using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of every panel: binds buttons found by name and keeps the panel's own copies of its images' materials.
/// </summary>
public class UIBase : MonoBehaviour
{
    public enum ButtonAniType
    {
        none,
        shake
    }

    private List<Material> materials = new List<Material>();

    public void BindButton(string name, UnityAction action)
    {
        BindButton(gameObject.FindChild<Button>(name), action);
    }

    /// <summary>
    /// A new binding replaces the button's old one, so pooled rows can be bound again. With playAni the
    /// button shakes when clicked.
    /// </summary>
    public void BindButton(Button button, UnityAction action, ButtonAniType aniType = ButtonAniType.none, bool playAni = false)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (playAni && aniType == ButtonAniType.shake)
            {
                Vector3 pos = button.transform.position;
                button.transform.DOKill();
                button.transform.DOMove(pos + new Vector3(0, 8, 0), 0.05f).OnComplete(() => button.transform.DOMove(pos, 0.05f));
            }
            action();
        });
    }

    /// <summary>
    /// Gives every image below root a material of its own, so a panel's colour changes stay in the panel.
    /// </summary>
    public void FindMaterial(Transform root)
    {
        Graphic graphic = root.GetComponent<Graphic>();
        if (graphic != null && graphic.material != null)
        {
            graphic.material = new Material(graphic.material);
            materials.Add(graphic.material);
        }
        for (int i = 0; i < root.childCount; i++)
        {
            FindMaterial(root.GetChild(i));
        }
    }

    public void DestoryImageMaterial()
    {
        foreach (var material in materials)
        {
            Destroy(material);
        }
        materials.Clear();
    }
}
