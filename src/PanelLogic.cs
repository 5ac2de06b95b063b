/*
 * Base class for UI panels that tracks whether a panel is showing and sets its canvas sort order.
 * Init records the name, registers panels on the top layer with UIManager and sets the flag before
 * calling OnInit. Open calls OnOpen only on the first open after a close and calls OnRefresh on
 * every later one. Close clears the showing state so that the next Open runs OnOpen again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLogic : UIBase
{
    string _panelName;
    public bool isShowing = false;
    public bool bDestoryOnHide = false;   //控制UI快速开关的逻辑

    /// <summary>
    /// This value becomes the Canvas sortingOrder; it is changed through UIFlag so that ChangeFlag
    /// applies it.
    /// </summary>
    public int uiFlag = 1;
    public bool isSound = true;       //跳转某个面板的时候关闭不关闭前面的面板  - true关闭 false不关闭

    public PanelLogic(string prefabId)
    {
        _panelName = prefabId;
    }

    public string panelName
    {
        get { return _panelName; }
    }

    public int UIFlag
    {
        get { return uiFlag; }
        set
        {
            uiFlag = value;
            ChangeFlag();
        }
    }

    /// <summary>
    /// The panel is added to topPanels before UpdateUIFlag, which asks UIManager for this panel's
    /// index among the top panels.
    /// </summary>
    public void Init(string panelName)
    {
        _panelName = panelName;
        UILayer layer = UIManager.GetPanelLayer(this);

        bDestoryOnHide = true;

        if (layer == UILayer.Top)
        {
            UIManager.topPanels.Add(this);
        }

        UpdateUIFlag(layer);

        OnInit();
    }

    private void UpdateUIFlag(UILayer flag)
    {
        if (flag == UILayer.Top)
        {
            // Adds the panel's top-panel index to the layer value, so a top panel with index 2
            // sorts two steps above the base Top value.
            flag = flag + UIManager.GetTopPanelIndex(this);
        }
        UIFlag = (int)flag;

    }

    public void UpdateUIFlag()
    {
        UILayer flag = UIManager.GetPanelLayer(this);

        UpdateUIFlag(flag);
    }


    /// <summary>
    /// 打开界面，主动打开流程。
    /// 此态下OnRefresh不被调用。
    /// 子类实例不应该override此方法。
    /// </summary>
    public virtual void Open(params object[] showParams)
    {
        gameObject.SetActive(true);

        if (!isShowing)
        {
            isShowing = true;
            // An exception from OnOpen or the material setup is logged instead of thrown, so
            // UIManager.OnPanelOpenFunc below still runs.
            try
            {
                OnOpen(showParams);
                //设置补色
                FindMaterial(transform);
            }
            catch (System.Exception e)
            {
                LogSystem.LogError(e);
            }
        }
        else
        {
            OnRefresh(showParams);
        }

        UIManager.OnPanelOpenFunc(this);
    }

    /// <summary>
    /// 关闭界面，主动关闭流程，销毁。
    /// </summary>
    public virtual void Close(bool pushSelf = true)
    {
        if (isShowing)
        {
            // Resetting this flag lets the next Open go through OnOpen again, and the check stops
            // a second Close from running OnClose twice.
            isShowing = false;
            OnClose(pushSelf);
            DestoryImageMaterial();
        }
    }

    protected virtual void PlayOpenAudio()
    { }

    //————————————不要主动调用的回调.
    protected virtual void OnInit()
    { }

    /// <summary>
    /// OnOpen仅在第一次打开界面时（isOpen为false）被调用。
    /// 其他状态下，调用PlayerLogic.Open函数，OnOpen不被调用。
    /// </summary>
    /// <param name="showParams"></param>
    protected virtual void OnOpen(object[] showParams)
    { }

    protected virtual void OnClose(bool pushSelf)
    { }

    protected virtual void OnRefresh(object[] showParams)
    { }

    protected virtual void OnClick(GameObject sender, object param)
    { }

    protected virtual void OnClickClose()
    { }

    public void HideSelf(bool backPanel)
    {
        UIManager.HidePanel(this);
    }

    public void HideSelf()
    {
        UIManager.HidePanel(this);
    }

    public bool IsShow()
    {
        return isShowing;
    }

    void ChangeFlag()
    {
        if (this == null || gameObject == null)
            return;

        // The sort order only takes effect when a Canvas sits on the panel's own root object;
        // without one, the flag is stored but has no visual effect.
        var view = gameObject.GetComponent<Canvas>();

        if (view != null)
        {
            view.overrideSorting = true;
            view.sortingOrder = uiFlag;
        }
    }
}
