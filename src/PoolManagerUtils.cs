using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of copies of a template object, one pool a key.
/// </summary>
public class PoolManagerUtils
{
    public enum PoolKey
    {
        ImageRoot
    }

    private static Dictionary<PoolKey, GameObject> templates = new Dictionary<PoolKey, GameObject>();
    private static Dictionary<PoolKey, Stack<GameObject>> pools = new Dictionary<PoolKey, Stack<GameObject>>();

    public static void Init()
    {
        templates.Clear();
        pools.Clear();
    }

    /// <summary>
    /// The template itself stays where it is, shown or hidden as templateActive says.
    /// </summary>
    public static void CreatePrefabPool(PoolKey key, GameObject template, bool templateActive)
    {
        template.SetActive(templateActive);
        templates[key] = template;
        pools[key] = new Stack<GameObject>();
    }

    public static GameObject PopPrefab(PoolKey key)
    {
        GameObject obj = pools[key].Count > 0 ? pools[key].Pop() : Object.Instantiate(templates[key], templates[key].transform.parent);
        obj.SetActive(true);
        return obj;
    }

    public static void PushPrefab(PoolKey key, GameObject obj)
    {
        obj.SetActive(false);
        pools[key].Push(obj);
    }
}
