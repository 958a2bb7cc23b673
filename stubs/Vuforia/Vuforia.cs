// Stand-in for the Vuforia AR engine: the device camera's direction and an image target whose
// tracking the host sets. Not Vuforia; nothing is tracked here.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_BACK, CAMERA_FRONT }

        public static CameraDevice Instance { get; } = new CameraDevice();

        CameraDirection direction = CameraDirection.CAMERA_BACK;

        public bool Init(CameraDirection cameraDirection)
        {
            direction = cameraDirection;
            return true;
        }

        // There is no camera behind it to start or stop.
        public bool Start() => true;
        public bool Stop() => true;
        public CameraDirection GetCameraDirection() => direction;
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        public string TrackableName;
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>Stand-in only: the host says whether the target is seen.</summary>
        public void SetSeen(bool seen)
        {
            var previous = status;
            status = seen ? Status.TRACKED : Status.NO_POSE;
            handlers.ForEach(h => h.OnTrackableStateChanged(previous, status));
        }
    }
}
