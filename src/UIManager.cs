/*
 * Keeps at most one panel script per panel class under one Canvas root, made from its UI prefab on
 * the first CreatePanel and reopened on later calls. Hiding closes a panel, drops it from every
 * registry, then destroys or deactivates its object, so the next CreatePanel of that class makes a
 * new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UILayer
{
    Normal = 1,
    Top = 100
}

/// <summary>
/// Opens panels from UIPrefab/ under one UI root, one panel of a class at a time. Panels opened on the
/// top layer stay above the others.
/// </summary>
public class UIManager
{
    private static GameObject uiRoot;
    private static Dictionary<Type, PanelLogic> panels = new Dictionary<Type, PanelLogic>();
    private static HashSet<PanelLogic> topLayer = new HashSet<PanelLogic>();
    public static List<PanelLogic> topPanels = new List<PanelLogic>();

    /// <summary>
    /// A second Init builds another UIRoot and empties the registries without destroying the panels
    /// already made.
    /// </summary>
    public static void Init()
    {
        uiRoot = new GameObject("UIRoot");
        uiRoot.AddComponent<Canvas>();
        panels.Clear();
        topLayer.Clear();
        topPanels.Clear();
    }

    public static T CreatePanel<T>(bool isTop = false, params object[] showParams) where T : PanelLogic
    {
        T panel = GetPanelScript<T>();
        if (panel == null)
        {
            string name = typeof(T).Name;
            ResourceManager.LoadGameObject(ResourceDefine.UIPath + name, (prefab) =>
            {
                GameObject obj = UnityEngine.Object.Instantiate(prefab, uiRoot.transform);
                obj.name = name;
                panel = obj.AddComponent<T>();
                panels[typeof(T)] = panel;
                // isTop only counts when the panel is made; reopening an existing panel keeps the
                // layer it got then.
                if (isTop)
                {
                    topLayer.Add(panel);
                }
                panel.Init(name);
            });
        }
        panel.Open(showParams);
        return panel;
    }

    public static T GetPanelScript<T>() where T : PanelLogic
    {
        PanelLogic panel;
        panels.TryGetValue(typeof(T), out panel);
        return panel as T;
    }

    public static bool HasPanel<T>() where T : PanelLogic
    {
        return GetPanelScript<T>() != null;
    }

    public static void HidePanel(PanelLogic panel)
    {
        panel.Close();
        // Removed even when the object is only deactivated, so HasPanel turns false and the next
        // CreatePanel loads the prefab again.
        panels.Remove(panel.GetType());
        topLayer.Remove(panel);
        topPanels.Remove(panel);
        if (panel.bDestoryOnHide)
        {
            UnityEngine.Object.Destroy(panel.gameObject);
        }
        else
        {
            panel.gameObject.SetActive(false);
        }
    }

    public static UILayer GetPanelLayer(PanelLogic panel)
    {
        return topLayer.Contains(panel) ? UILayer.Top : UILayer.Normal;
    }

    public static int GetTopPanelIndex(PanelLogic panel)
    {
        // IndexOf gives -1 for a panel that is not in topPanels.
        return topPanels.IndexOf(panel);
    }

    /// <summary>
    /// The opened panel goes in front of the others of its layer.
    /// </summary>
    public static void OnPanelOpenFunc(PanelLogic panel)
    {
        panel.transform.SetAsLastSibling();
        // Each top panel is moved last in list order, so with topPanels [A, B] the siblings end as
        // panel, A, B, and B is frontmost.
        foreach (var top in topPanels)
        {
            top.transform.SetAsLastSibling();
        }
    }
}
