using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ixvavel;

public class UIScanPage : UIPage
{
    public GameObject btnDown = null;

    string logStr = "";
    public UIScanPage()
        :base(UIPageID.ScanPage)
    {

    }
    void Log(string log)
    {
        logStr = log;
        Debug.Log(logStr);
    }
    public override void OnOpen()
    {
        base.OnOpen();
        RunCoroutine.Run(RequestCameraPermission(() => {
            ARControllerFact.Ins.Start();
        }));

        var handleBvr = ArSceneController.Inst.GetBehaviorHandler(9999);
        if (null != handleBvr)
        {
            handleBvr.Show(false);
        }

        btnDown.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    public void OnPressDown()
    {
        string path = Application.dataPath + "/Raw/WechatIMG66.jpeg";
        UISnapOverPage.SavePhoto(path);
    }

    public void ClickToSave(string saveAddr_)
    {
        string path = Application.dataPath + "/Raw" + saveAddr_;
        UISnapOverPage.SavePhoto(path);
    }

    IEnumerator ShouldDown()
    {
        WWWForm form = new WWWForm();
        form.AddField("secretKey", "SECRET_KEY_PLACEHOLDER");
        WWW postData = new WWW("http://review.example/baby/playful/reviewios?secretKey=SECRET_KEY_PLACEHOLDER");
        yield return postData;

        Debug.Log("BtnDown SetActive: " + postData.text + " " + postData.error);
        if (null != postData.text && postData.text.Contains("false"))
        {
            btnDown.SetActive(true);
        }
        else
        {
            btnDown.SetActive(false);
        }
    }

    /// <summary>
    /// Requests the permission for iOS ,Android.
    /// </summary>
    IEnumerator RequestCameraPermission(System.Action finCB)
    {
        #if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            var camStatus = AndroidRuntimePermissions.CheckPermission("android.permission.CAMERA");
            switch(camStatus)
            {
                case AndroidRuntimePermissions.Permission.ShouldAsk:
                    Log("ShouldAsk! 摄像机需要申请使用");
                    var result = AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");
                    if (result != AndroidRuntimePermissions.Permission.Granted)
                    {
                        Log("错误！摄像机权限获取失败，无法拍摄！");
                    }
                    else
                    {
                        Log("Granted! 摄像机可以使用！");
                    }
                    break;
                case AndroidRuntimePermissions.Permission.Granted:
                    Log("Granted! 摄像机可以使用！");
                    break;
                case AndroidRuntimePermissions.Permission.Denied:
                    Log("Denied! 摄像机无法使用！");
                    break;
            }
        }
        #endif

        yield return new WaitForSeconds(1.0f);

        if (null != finCB)
        {
            finCB();
        }
    }

}
