/*
 * Main menu page: its handlers switch UIMgr to the intro, help and snap pages, or play the loud
 * and walk actions on the behavior handler fetched with id 9999, doing nothing when none is
 * returned. Opening it stops any loud sound, and back returns to the scan page.
 */
using UnityEngine;

public class UIMainPage : UIPage ,BackHandle{
    public UIMainPage()
        :base(UIPageID.MainPage)
    {

    }

    public override void OnOpen()
    {
        base.OnOpen();

        var handler = ArSceneController.Inst.GetBehaviorHandler(9999);
        if(handler)
        {
            handler.StopAnimLoud();
        }
    }


    public override void OnClose()
    {
        base.OnClose();
    }
    public void OnPressBack()
    {
        UIMgr.inst.SwitchPage(UIPageID.ScanPage);
    }

    /// <summary>
    /// 点击直接跳转到 介绍 页面
    /// </summary>
    public void OnPressELRERIX()
    {
        UIMgr.inst.SwitchPage(UIPageID.ProPage);
    }

    public void OnPressLoud()
    {
        var handler = ArSceneController.Inst.GetBehaviorHandler(9999);
        if(handler)
        {
            handler.PlayAnimLoud();
        }
    }

    public void OnPressWalk()
    {
        var handler = ArSceneController.Inst.GetBehaviorHandler(9999);
        if(handler)
        {
            handler.PlayAnimWalk();
        }
    }
    
    public void OnPressHelp()
    {
        UIMgr.inst.SwitchPage(UIPageID.HelpPage);
    }

    public void OnPressSnap()//拍照片
    {
        UIMgr.inst.SwitchPage(UIPageID.SnapPage);
    }
}
