// Stand-in for the Vuforia AR SDK and the phone's camera, not the SDK: a target's tracking status is
// set by the host, and the camera shows the frame the host puts on it.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();
        Status mStatus = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { mHandlers.Add(handler); }

        /// <summary>The host's change of status, passed to every registered handler.</summary>
        public void SetStatus(Status status)
        {
            Status previous = mStatus;
            mStatus = status;
            foreach (ITrackableEventHandler handler in mHandlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
        }
    }

    public class VuforiaBehaviour : MonoBehaviour { }

    public class Image
    {
        public enum PIXEL_FORMAT { GRAYSCALE }
        public byte[] Pixels;
        public int BufferWidth, BufferHeight;
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_TRIGGERAUTO }

        public static readonly CameraDevice Instance = new CameraDevice();
        List<Image.PIXEL_FORMAT> mFormats = new List<Image.PIXEL_FORMAT>();

        /// <summary>What the camera sees, put there by the host.</summary>
        public Image frame;

        public void SetFocusMode(FocusMode mode) { Debug.Log("Camera focus mode " + mode); }

        public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
        {
            mFormats.Remove(format);
            if (enabled) mFormats.Add(format);
            return true;
        }

        public Image GetCameraImage(Image.PIXEL_FORMAT format) { return mFormats.Contains(format) ? frame : null; }
    }
}
