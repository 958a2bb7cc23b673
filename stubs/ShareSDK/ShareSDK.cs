// Stand-in for the ShareSDK share service (cn.sharesdk.unity3d). It shares nothing: every share
// answers Fail, as a phone without the WeChat or QQ client does. Not ShareSDK.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, WeChatMoments, QQ, QZone }

    public enum ContentType { Image }

    public enum ResponseState { Success, Fail, Cancel }

    public class ShareContent
    {
        readonly Hashtable content = new Hashtable();
        public void SetImagePath(string imagePath) => content["imagePath"] = imagePath;
        public void SetComment(string comment) => content["comment"] = comment;
        public void SetShareType(int shareType) => content["type"] = shareType;
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;
        int reqID;

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            var error = new Hashtable { ["error_msg"] = platform + " client is not installed" };
            shareHandler?.Invoke(++reqID, ResponseState.Fail, platform, error);
            return reqID;
        }
    }
}
