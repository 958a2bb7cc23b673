/*
 * A MonoBehaviour with an empty Start, so attaching it has no runtime effect.
 */
using UnityEngine;

namespace cn.sharesdk.unity3d.sdkporter
{
    public class ManagePlatforms : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
