using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes a loop scroll's grid to its items before the scroll starts; here the items keep the sizes of
/// their view, so fitting only starts the scroll.
/// </summary>
public class GridSizeFitter : MonoBehaviour
{
    public void StartFit()
    {
        GetComponent<LoopScrollRect>().enabled = true;
    }
}
