/*
 * Static helpers that configure a LoopScrollRect: Start clears its cells, sets the item count and
 * the per-item, spawn, despawn and optional move callbacks, then either starts a GridSizeFitter or
 * enables the rect. Clear and RefreshData forward to the rect and do nothing on null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 加载管理器
/// </summary>
public class LoopScrollManager
{
    /// <summary>
    /// 每一项回调
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    public delegate void LoopScrollCallBack(GameObject item, int index);

    //回收item池
    public delegate void DespawnCallBack(Transform item, int index);
    /// <summary>
    /// 创建item池
    /// </summary>
    /// <returns></returns>
    public delegate GameObject SpawnCallBack();

    public delegate void MoveDirCallback(MoveDirection dir);

    /// <summary>
    /// 开始
    /// </summary>
    /// <param name="component"></param>
    /// <param name="totalCount"></param>
    /// <param name="callBack"></param>
    public static void Start(UnityEngine.UI.LoopScrollRect component, int totalCount, LoopScrollCallBack callBack, DespawnCallBack despawnCall, SpawnCallBack spawnCall, MoveDirCallback moveCall = null)
    {
        if (component == null)
            return;
        // Clearing first lets Start be called again on the same rect with a new count.
        component.ClearCells();

        component.totalCount = totalCount;
        component.m_callBack = callBack;

        component.m_despawnCallBack = despawnCall;
        component.m_spawnCallBack = spawnCall;

        component.m_moveCallback = moveCall;

        GridSizeFitter sizeFitter = component.GetComponent<GridSizeFitter>();
        // With a GridSizeFitter present the rect is not enabled here; only StartFit is called.
        if (sizeFitter != null)
        {
            // 把涉及item大小的外部计算放在StartFit((行列),()=>{这里面});的回调里面执行
            //grid或content的sizeDelta都要根据item的数量和LoopScrollRect的大小进行改变且content的size需要小于LoopScrollRect
            sizeFitter.StartFit();
        }
        else
        {
            // Without a fitter, the rect is enabled directly once its data is set.
            component.enabled = true;
        }
    }

    public static void Clear(UnityEngine.UI.LoopScrollRect component)
    {
        if (component != null)
        {
            component.ClearCells();
        }
    }

    public static void RefreshData(UnityEngine.UI.LoopScrollRect component)
    {
        if (component != null)
        {
            component.RefreshData();
        }
    }
}
