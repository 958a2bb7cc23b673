/// <summary>
/// 帮助页面
/// </summary>
public class UIHelpPage : UIPage,BackHandle
{
    public UIHelpPage()
        :base(UIPageID.HelpPage)
    {

    }

    public override void OnOpen()
    {
        base.OnOpen();

        // Gestures are switched off while help is open so touches on this page raise none; OnClose
        // turns them back on.
        ArSceneController.Inst.inputModel.enabled = false;
    }

    public override void OnClose()
    {
        base.OnClose();
        ArSceneController.Inst.inputModel.enabled = true;
    }
    public void OnPressBack()
    {
        UIMgr.inst.SwitchPage(UIPageID.MainPage);
    }
}
