/*
 * A page is opened and closed only by switching its object active; subclasses can override both
 * steps.
 */
using UnityEngine;

/// <summary>
/// 页面基类: UIMgr按id切换页面, 打开时显示页面对象, 关闭时隐藏
/// </summary>
public class UIPage : MonoBehaviour
{
    public UIPageID id;

    public UIPage(UIPageID id)
    {
        this.id = id;
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
