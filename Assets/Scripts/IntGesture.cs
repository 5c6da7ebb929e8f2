/*
 * Turns taps into hits on scene objects for the interactive character. Each new touch or click is
 * raycast from the main camera, and the object that was hit gets an "OnHit" message, which
 * IntHitTarget passes to IntAnimator. Taps that hit nothing force a one-shot camera autofocus, and
 * the Android back key goes to IntImageTarget.SendEscape.
 */
using UnityEngine;
using Vuforia;

public class IntGesture : MonoBehaviour
{
    public IntImageTarget mImageTarget;
    private Vector3 startPosition;
    private float startTime = 0;


    // Use this for initialization
    void Start()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            mImageTarget.SendEscape();
        }

        bool hit;

        bool hitHappened = false;
        
        Vector3 pos = GetInput(out hit);

        // Read only when hitHappened is true.
        RaycastHit hitInfo = new RaycastHit();
        if (hit)
        {
            Ray ray = Camera.main.ScreenPointToRay(pos);
			hitHappened = Physics.Raycast (ray, out hitInfo);
        }
        if (hitHappened)
        {
            // Any no-argument OnHit on that object's components runs; with the default options,
            // Unity logs an error if none exists.
            hitInfo.transform.gameObject.SendMessage("OnHit");
        }
		else if (hit)
		{
			// Only taps that hit no collider refocus, so tapping the character does not change
			// focus.
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
		}
		
    }



    /// <summary>
    /// Same input rules as CameraImageAccess.GetInput: on touch platforms and the Windows editor
    /// only touches that began this frame count.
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

    public void AdjustFocus(string str)
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    /// <summary>
    /// Captures only; IntImageTarget.TakeScreenShot is the version that reports the file.
    /// </summary>
    public void TakeScreenShot(string file)
    {
        Application.CaptureScreenshot(file);
    }
}
