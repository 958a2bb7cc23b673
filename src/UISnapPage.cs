/*
 * Camera page before a snapshot: opening it hides the flip button and stops any loud sound on the
 * handler for id 9999, and the flip handler asks the AR controller which camera is active and
 * switches to the other one. Snap opens the photo result page and back returns to the main page.
 */
using UnityEngine;

public class UISnapPage : UIPage ,BackHandle{
    
    public GameObject flipCameraBtn;
    
        
    public UISnapPage()
        :base(UIPageID.SnapPage)
    {

    }

    public override void OnOpen()
    {
        base.OnOpen();
        flipCameraBtn.SetActive(false);
        

        var handler = ArSceneController.Inst.GetBehaviorHandler(9999);
        if (handler)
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
        UIMgr.inst.SwitchPage(UIPageID.MainPage);
    }

    public void OnPressCameraFlip()
    {
        CamPos pos = ARControllerFact.Ins.GetCameraPos();
        switch(pos)
        {
            case CamPos.BackFace:
                ARControllerFact.Ins.FlipCamera(CamPos.FrontFace);
                break;
            case CamPos.FrontFace:
                ARControllerFact.Ins.FlipCamera(CamPos.BackFace);
                break;
            default:
                // Any other camera position is logged, and the camera is left unchanged.
                Debug.LogError("错误！未知摄像机位置类型 " + pos);
                break;
        }
    }

    public void OnPressSnap()
    {
        UIMgr.inst.SwitchPage(UIPageID.SnapOverPage);
    }
}
