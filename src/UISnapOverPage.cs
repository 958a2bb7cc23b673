/*
 * Captures one photo of the AR view each time the page is enabled, then shows, saves and shares
 * it. OnOpen builds a screen-sized render texture shown in the RawImage. Update counts frames: on
 * frame 10 it points both cameras at the texture, and on frame 11 it detaches them and SavePic
 * writes the texture out as a PNG at pathNow, the path that Share and OnPressSave use. OnDisable
 * resets the counter so that the next opening captures again.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public class UISnapOverPage : UIPage, BackHandle
{
    public Camera sceneCamera = null;
    public Camera modelCamera = null;
    public RenderTexture rtex = null;
    public RawImage image = null;
    public GameObject[] buttons = null;
    public ShareSDK ssdk = null;
    public Tip tip = null;

    String pathNow = null;
    int index = 0;

    float width = 1136f;
    float height = 640f;


    int startIndx = 10;

    public UISnapOverPage() : base(UIPageID.SnapOverPage) { }


    public override void OnOpen()
    {
        base.OnOpen();
        float xScal = (float)Screen.width / Screen.height;
        float yScal = width / height;

        Debug.Log(" " + xScal + " " + yScal + " " + xScal / yScal);
        // A new texture is made on each opening, at the current screen size, with a 16-bit depth
        // buffer; the previous opening's texture is destroyed first.
        if (rtex != null)
        {
            Destroy(rtex);
        }
        rtex = new RenderTexture(Screen.width, Screen.height, 16);

        // The shown height is the screen aspect over the 1136/640 reference aspect; a 2048x1536
        // screen gives 1.333 / 1.775, about 0.75, so the image shows the texture from its bottom
        // edge up to three quarters.
        image.uvRect = new Rect(0, 0, 1, xScal / yScal);
        image.texture = rtex;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public static void SavePhoto(String readAddr)
    {
        Debug.Log("save photo to " + readAddr);
        
    }

    bool IsIPad()
    {
        return false;
    }



    void Update()
    {
        int indexLn = 1;

        // Work stops once index passes 11 (startIndx + indexLn); frames 0 to 9 do nothing, then
        // the cameras draw into rtex and the next frame reads it.
        if (index <= indexLn + startIndx)
        {
            if (index == startIndx)
            {
                sceneCamera.targetTexture = rtex;
                modelCamera.targetTexture = rtex;
            }
            else if (index == indexLn + startIndx)
            {
                // The cameras go back to drawing to the screen, while rtex keeps the frame they
                // drew, which SavePic reads and the RawImage shows.
                sceneCamera.targetTexture = null;
                modelCamera.targetTexture = null;
                SavePic();//save now captrue

                Debug.Log(image.GetComponent<RectTransform>().rect + " " + rtex.width + " " + rtex.height);
            }
            ++index;
        }
    }

    void OnDisable()
    {
        index = 0;
        Debug.Log("OnDisable");
    }


    //onpress
    public void OnPressBack()
    {
        UIMgr.inst.SwitchPage(UIPageID.SnapPage);
    }

    public void OnPressShare()
    {
        // All buttons are toggled together, following the first one's state, so buttons must have
        // at least one element.
        if (buttons[0].activeSelf)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(true);
            }
        }
    }

    private void Share(PlatformType plat)
    {
        Debug.Log("Share" + plat);
        ShareContent content = new ShareContent();

        content.SetImagePath(pathNow);

        content.SetComment("");

        content.SetShareType((int)ContentType.Image);
        // The handler is set before sharing so that the result reaches ShareResultHandler.
        ssdk.shareHandler = ShareResultHandler;
        ssdk.ShareContent(plat, content);

    }

    public void OnPressWechat()
    {
        Share(PlatformType.WeChat);
    }

    public void OnPressGroups()
    {
        Share(PlatformType.WeChatMoments);
    }
    public void OnPressQQ()
    {
        Share(PlatformType.QQ);
    }
    public void OnPressQQZone()
    {
        Share(PlatformType.QZone);
    }
    public void OnPressSave()
    {
        const String cls = "com.tq.pic.Helper";

        // Calls static methods on a Java helper class, first checking storage and then passing the
        // saved file's path.
        AndroidJavaClass javaObj = new AndroidJavaClass(cls);
        if (javaObj != null)
        {
            javaObj.CallStatic("checkSdcard");

            javaObj.CallStatic("updatePics", pathNow);
            javaObj.Dispose();
        }
    }

    private void SavePic()
    {
        DateTime now = DateTime.Now;
        // The name is the current time with slashes, spaces and colons turned into underscores, so
        // it contains no path separators; its exact form follows the current culture's date
        // format.
        string pictureName = now.ToString();
        pictureName = pictureName.Trim();
        pictureName = pictureName.Replace("/", "_");
        pictureName = pictureName.Replace(" ", "_");
        pictureName = pictureName.Replace(":", "_");
        pictureName = "Screenshot" + pictureName + ".png";

        // ReadPixels copies from the active render texture, so rtex is made active for the read
        // and cleared afterwards.
        RenderTexture.active = rtex;

        Texture2D captured = new Texture2D(rtex.width, rtex.height);  
        captured.ReadPixels(new Rect(0, 0, rtex.width, rtex.height), 0, 0);
        captured.Apply();
        RenderTexture.active = null;
        byte[] bytes = captured.EncodeToPNG();
        Destroy(captured);

        // User save all image
        pathNow = null;
        // Photos go to a fixed directory on the device's external storage, which is created if it
        // is missing.
        string rootdir = "/sdcard/DCIM/ARphoto";
        
        // create the directory if not exist
        if (!(Directory.Exists(rootdir)))
        {
            Directory.CreateDirectory(rootdir);
        }
        pathNow = rootdir + "/" + pictureName;
        Debug.Log(pathNow);
        if (pathNow != null)
        {
            File.WriteAllBytes(pathNow, bytes);
        }
    }

    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable data)
    {
        switch (state)
        {
            case ResponseState.Success:
                {
                    break;
                }
            case ResponseState.Fail:
                {
                    // Only failures show a tip, asking the user to install WeChat or QQ for the
                    // matching platforms; success and cancel are ignored.
                    if (type == PlatformType.WeChat || type == PlatformType.WeChatMoments)
                    {
                        tip.ShowTip("请先安装微信");
                    }
                    else if (type == PlatformType.QQ || type == PlatformType.QZone)
                    {
                        tip.ShowTip("请先安装QQ");
                    }
                    break;
                }
            case ResponseState.Cancel:
                {
                    break;
                }
        }
    }
}
