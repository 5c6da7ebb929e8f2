/*
 * Keeps the Vuforia camera in continuous autofocus, forces a one-shot autofocus on each new tap or
 * click, and forwards the Android back key to the image target's SendEscape.
 */
using UnityEngine;
using Vuforia;


public class CameraImageAccess : MonoBehaviour
{

    // Configure this
    public ARImageTarget mImageTarget;

    #region PUBLIC_METHODS

    public void OnInitialized()
    {

    }

    #endregion PUBLIC_METHODS
    // Use this for initialization

    void Start()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public void AdjustFocus(string str)
    {
        // Puts the camera back into continuous focus after a tap has switched it to triggered
        // focus.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    /// <summary>
    /// Only captures the screen; unlike ARImageTarget.TakeScreenShot, it neither polls for the file
    /// nor reports it.
    /// </summary>
    public void TakeScreenShot(string file)
    {
        Debug.Log("Application.dataPath = " + Application.dataPath);
        Debug.Log("Application.persistentDataPath = " + Application.persistentDataPath);
        Application.CaptureScreenshot(file);
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            mImageTarget.SendEscape();
        }

        bool hit;

        GetInput(out hit);
        if (hit)
        {
            // The camera stays out of continuous mode until AdjustFocus or Start sets it again.
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }

    }



    /// <summary>
    /// On Android, iOS and the Windows editor only touches that began this frame count, and the
    /// first one found wins, so a mouse click in the Windows editor returns no action. Mouse button
    /// 0 is read only on other platforms. With no input, action is false and Vector3.zero is
    /// returned.
    /// </summary>
    private Vector3 GetInput(out bool action)
    {
        action = false;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WindowsEditor)
        {
            for (int ii = 0; ii < Input.touchCount; ++ii)
            {
                if (Input.GetTouch(ii).phase.Equals(TouchPhase.Began))
                {
                    Debug.Log("Touch occured");
                    action = true;
                    return Input.GetTouch(ii).position;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            action = true;
            return Input.mousePosition;
        }
        return Vector3.zero;
    }
}
