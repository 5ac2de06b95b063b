using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI ToggleTab
/// </summary>
public class ToggleTab
{
    public Button m_TabBtn;     //ToggleBtn
    public Text m_TabText;    //ToggleText
    public Image m_ActiveObj;     //活动image
    public GameObject m_NoActiveObj;    //非活动gameobj
    public GameObject m_TabPanel;   //界面
    public Action m_ToggleAction;  //回调
    /// <summary>
    /// Unlike m_ToggleAction, this delegate returns a bool, so callers can ask whether switching is
    /// allowed.
    /// </summary>
    public ToggleEnableAction m_ToggleEnableAction; //条件
    public float m_ProtectTime; //保护时间
    /// <summary>
    /// Func 带返回
    /// </summary>
    public delegate bool ToggleEnableAction();
}
