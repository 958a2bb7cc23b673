/*
 * Holds the current UI page and routes page changes and back presses. The instance registers
 * itself as inst in Awake, and Shutdown clears it. SwitchPage closes the current page before
 * opening the first entry in pages with a matching id, and PressBack forwards to the BackHandle
 * component on the current page's object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour
{
    #region 成员变量
    public List<UIPage> pages;

    private static UIMgr _inst;
    private UIPage _curPage;
    #endregion

    #region 公共属性

    public static UIMgr inst
    {
        get { return _inst; }
    }

    public UIPage curPage
    {
        get { return _curPage; }
    }
    
    #endregion

    #region 生命周期
    void Awake()
    {
        _inst = this;
    }

    public static void Shutdown()
    {
        _inst = null;
    }
    #endregion

    public void SwitchPage(UIPageID pageId)
    {
        if (null != _curPage)
        {
            _curPage.OnClose();
        }

        for (int i = 0; i < pages.Count; i++)
        {
            if (pages[i].id == pageId)
            {
                _curPage = pages[i];
                _curPage.OnOpen();
                return;
            }
        }

        // With no match, the previous page stays curPage although it has already been closed.
        Debug.LogError("错误 ! 打开无效PageId=" + pageId);
    }

    public void PressBack()
    {
        if (null != _curPage)
        {
            _curPage.gameObject.GetComponent<BackHandle>().OnPressBack();
        }
    }
}
