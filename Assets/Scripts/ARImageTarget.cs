/*
 * Reads QR codes from the Vuforia camera feed while this image target is tracked, and drives the
 * pose animators and a native platform link from the results. Tracking events set mTracking, and
 * while it is true Update decodes grayscale frames with ZXing. A code that differs from
 * mCurrentCode hides every pose and passes the text to the platform link. CheckWinner takes a
 * particulars JSON string and starts a real or mock checker, which reports back through
 * OnJSONAcquired to show and play one animator. Losing the target for 2 s, or calling StopAll,
 * hides the poses and clears the code.
 */
using UnityEngine;
using Vuforia;
using System;
using System.IO;
using SimpleJSON; 

using com.google.zxing.common;
using com.google.zxing.client.result;
using com.google.zxing;
using com.google.zxing.qrcode;




[AddComponentMenu("System/VuforiaScanner")]
public class ARImageTarget : MonoBehaviour, ITrackableEventHandler
{

    private bool isFrameFormatSet = false;

    /// <summary>
    /// Indexed from 1 by the "animation" value in OnJSONAcquired, so element 0 answers "1".
    /// </summary>
    public ARAnimator[] mAnimators;

    /// <summary>
    /// The checker from the latest CheckWinner call; it is detached before being replaced.
    /// </summary>
    private ICheckWinner mCheckWinner;

    /// <summary>
    /// Text of the last code acted on; a decode that matches it is ignored until ResetQRCode,
    /// LostTrackEnd or StopAll clears it.
    /// </summary>
    private string mCurrentCode = string.Empty;

    /// <summary>
    /// Set by tracking events; Update scans only while it is true, and LostTrackEnd reads it to
    /// skip the reset if the target came back.
    /// </summary>
    private bool mTracking = false;

    public bool barcode;

    public UnityEngine.GameObject target;


    /// <summary>
    /// Set before a decode starts and cleared after a result or an exception, so Update does not
    /// begin a second decode while it is set.
    /// </summary>
    bool decoding = false;
    /// <summary>
    /// True once the grayscale request is queued; the queued call overwrites it with
    /// SetFrameFormat's result, so a failed request is queued again on a later frame.
    /// </summary>
    bool initGray = false;

    // VuforiaBehaviour, which exposes some functions important for this example:
    public VuforiaBehaviour vuforia;



    // reader instance 
    private com.google.zxing.MultiFormatReader mfReader;
    private com.google.zxing.qrcode.QRCodeReader qrReader;


    /// <summary>
    /// Screenshot polling state: whether a capture is pending, the full path expected, and the
    /// realtime when it was requested.
    /// </summary>
    bool mScreenshot = false;
    string mFile;

    float mStartWait;

    /// <summary>
    /// Runs after the field initializer, so mPlatformLink already holds a base PlatformLink here.
    /// </summary>
    void Start()
    {

        mfReader = new com.google.zxing.MultiFormatReader();
        qrReader = new com.google.zxing.qrcode.QRCodeReader();

        TrackableBehaviour trackableBehaviour = GetComponent<TrackableBehaviour>();
        if (trackableBehaviour)
        {
            trackableBehaviour.RegisterTrackableEventHandler(this);
        }


        // Hide all virtual Poses
        foreach (ARAnimator poser in mAnimators)
        {
            // Poses stay hidden until OnJSONAcquired shows one.
            poser.SetActive(false);
        }


        // On any other platform the base PlatformLink from the field initializer stays in use.
        if (Application.platform == RuntimePlatform.Android)
        {
            mPlatformLink = new AndroidPlatformLink();

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mPlatformLink = new IOSLinking();
        }

        mPlatformLink.DebugLog("mPlatformLink = " + mPlatformLink);

    }
    void Awake()
    {

    }

    void Update()
    {
        // Screenshot polling runs every frame, whether or not the target is tracked.
        CheckScreenShot();

        if (mTracking)
        {
            if (!initGray)
            {
                initGray = true;
                // The frame format change goes through Loom with a 0.25 argument instead of being
                // made here, and initGray is set first so the frames in between do not queue it
                // again.
                Loom.QueueOnMainThread(() =>
                {
                    initGray = CameraDevice.Instance.SetFrameFormat(Image.PIXEL_FORMAT.GRAYSCALE, true);
                }, 0.25f);
            }

            if (CameraDevice.Instance != null && !decoding)
            {

                // May be null until the grayscale format is in effect; nothing is decoded on that
                // frame.
                Vuforia.Image image = CameraDevice.Instance.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE); // or RGB888

                if (image != null)
                {
                    decoding = true;
                    try
                    {
                        // The raw grayscale buffer becomes a ZXing luminance source at the
                        // buffer's own width and height, and HybridBinarizer turns it into black
                        // and white for the reader.
                        BinaryBitmap bitmap = new BinaryBitmap(new com.google.zxing.common.HybridBinarizer(new RGBLuminanceSource(image.Pixels, image.BufferWidth, image.BufferHeight, true)));

                        com.google.zxing.Result res;



                        //Use this for QR only
                        com.google.zxing.qrcode.QRCodeReader reader = new com.google.zxing.qrcode.QRCodeReader();
                        // A new QR-only reader is made for each frame.
                        res = reader.decode(bitmap);




                        if (res != null)
                        {
                            string Data = res.Text;
                            mPlatformLink.DebugLog("Data = " + Data);

                            if (!string.IsNullOrEmpty(Data))
                            {
                                mPlatformLink.DebugLog("mCurrentCode = " + mCurrentCode);
                                // The same code seen again while it is still current starts
                                // nothing, so one code leads to one request.
                                if (!mCurrentCode.Equals(Data))
                                {
                                    mPlatformLink.DebugLog("before for each");
                                    // The pose from the previous code is hidden before the new
                                    // request goes out.
                                    foreach (ARAnimator poser in mAnimators)
                                    {
                                        poser.SetActive(false);
                                    }


                                    mCurrentCode = Data;
                                    mPlatformLink.DebugLog("Requesting for platform particulars mPlatformLink = " + mPlatformLink);
                                    mPlatformLink.RequestForParticular(mCurrentCode);



                                }


                            }
                            decoding = false;



                        }

                    }
                    catch (Exception)
                    {
                        decoding = false;
                    }

                }

            }
        }

    }
    /// <summary>
    /// Clearing the code lets the same QR code start a new request the next time it is decoded.
    /// </summary>
    public void ResetQRCode()
    {
        mCurrentCode = string.Empty;
    }
    /// <summary>
    /// For example, {"mock":"1",...} picks MIMockCheckWinner, while any other or missing "mock"
    /// value picks MICheckWinner. The old checker's controller is set to null first, so a pending
    /// MICheckWinner request drops its result instead of reporting here.
    /// </summary>
    public void CheckWinner(string particulars)
    {
        JSONNode jsonNode = JSON.Parse(particulars);
        mPlatformLink.DebugLog("CheckWinner for " + particulars);
        if (mCheckWinner != null)
        {
            mCheckWinner.SetController(null);
        }

        if ("1".Equals((string)jsonNode["mock"]))
        {
            mCheckWinner = new MIMockCheckWinner();
        }
        else
        {
            mCheckWinner = new MICheckWinner();
        }


        mCheckWinner.SetController(this);
        // The whole particulars string is passed on; the checkers read name, ic, contact, email,
        // code and url from it.
        mCheckWinner.Execute(particulars);
    }
    /// <summary>
    /// Each call shrinks every pose by 0.01, using its local z scale as the base for all three
    /// axes. For example, local z 1.0 becomes a uniform 0.99. A pose stops shrinking once its z is
    /// below 0.
    /// </summary>
    public void Fade()
    {
        foreach (ARAnimator anim in mAnimators)
        {
            Debug.Log("scale = " + anim.gameObject.transform.lossyScale.z);
            if (anim.gameObject.transform.localScale.z >= 0.0f)
            {
                float scale = anim.gameObject.transform.localScale.z;
                scale -= 0.01f;
                Vector3 localScale = new Vector3(scale, scale, scale);
                anim.gameObject.transform.localScale = localScale;
            }
        }
    }


    /// <summary>
    /// DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status goes to
    /// OnTrackingLost.
    /// </summary>
    public void OnTrackableStateChanged(
    TrackableBehaviour.Status previousStatus,
    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #region PRIVATE_METHODS


    /// <summary>
    /// A LostTrackEnd still pending from an earlier loss is not cancelled here; it sees mTracking
    /// is true and does nothing.
    /// </summary>
    private void OnTrackingFound()
    {
        mTracking = true;

        if (mPlatformLink != null)
        {
            mPlatformLink.OnAvatarDisplayed(true);
        }
    }

    private void OnTrackingLost()
    {
        mTracking = false;

        // The reset runs 2 s after the latest loss and only if tracking has not returned. A dropout
        // shorter than that keeps the animation and the current code.
        CancelInvoke("LostTrackEnd");
        Invoke("LostTrackEnd", 2.0f);


        if (mPlatformLink != null)
        {
            mPlatformLink.OnAvatarDisplayed(false);
        }


    }

    #endregion // PRIVATE_METHODS

    /// <summary>
    /// Public and called through Invoke by its name string, so renaming it stops the delayed reset.
    /// </summary>
    public void LostTrackEnd()
    {
        if (!mTracking)
        {
            foreach (ARAnimator poser in mAnimators)
            {
                poser.SetActive(false);
            }

            mCurrentCode = string.Empty;


            if (mPlatformLink != null)
            {
                mPlatformLink.OnReset();
            }
        }

    }

    /// <summary>
    /// Does the same reset as LostTrackEnd at once, without checking whether the target is tracked.
    /// </summary>
    public void StopAll()
    {
        // Hide all virtual Poses
        foreach (ARAnimator poser in mAnimators)
        {
            poser.SetActive(false);
        }

        mCurrentCode = string.Empty;

        if (mPlatformLink != null)
        {
            mPlatformLink.OnReset();
        }
    }

    /// <summary>
    /// Reached through SendMessage from the checkers. For example, "animation":"4" gives index 3,
    /// which shows and plays the fourth pose; the value must lie between 1 and mAnimators.Length.
    /// </summary>
    public void OnJSONAcquired(MICheckResult result)
    {

        JSONNode animation = result.node["animation"];
        if (animation != null)
        {
            mPlatformLink.DebugLog("animation = " + (string)animation);
            int index = animation.AsInt;

            index--;
            mAnimators[index].SetActive(true);
            mAnimators[index].Play();
        }

        if (mPlatformLink != null)
        {
            // The raw response text is forwarded whole to the platform.
            mPlatformLink.OnTicketDetermined(result.json);
        }
    }

    /// <summary>
    /// Holds the parsed JSON from the latest SetPersonalInfo call.
    /// </summary>
    JSONNode mParticulars;






    public void SetPersonalInfo(string str)
    {
        mPlatformLink.DebugLog("particulars = " + str);
        mParticulars = JSON.Parse(str);
    }
    /// <summary>
    /// Replaced in Start by the Android or iOS link on those platforms.
    /// </summary>
    private PlatformLink mPlatformLink = new PlatformLink();


    /// <summary>
    /// The name is relative; the poll looks for it under persistentDataPath, and mStartWait starts
    /// the timeout.
    /// </summary>
    public void TakeScreenShot(string file)
    {
        mScreenshot = true;
        mPlatformLink.DebugLog("Application.dataPath = " + Application.dataPath);
        mPlatformLink.DebugLog("Application.persistentDataPath = " + Application.persistentDataPath);
        Application.CaptureScreenshot(file);
        mFile = Application.persistentDataPath + "/" + file;
        mStartWait = Time.realtimeSinceStartup;


    }


    public void SendEscape()
    {
        mPlatformLink.OnSendEscape();
    }



    /// <summary>
    /// Uses realtime, so time scale does not affect it. For example, a request at 10 s that finds
    /// no file after 15 s reports "EMPTY" instead of a path.
    /// </summary>
    public void CheckScreenShot()
    {
        if (mScreenshot)
        {
            if (File.Exists(mFile))
            {
                Debug.Log("File Exists");
                mScreenshot = false;
                if (mPlatformLink != null)
                {
                    mPlatformLink.OnPhotoAcquired(mFile);
                }
            }
            else if (Time.realtimeSinceStartup - mStartWait > 5.0f)
            {
                Debug.Log("File Not Exists");
                mScreenshot = false;
                if (mPlatformLink != null)
                {
                    Debug.Log("File Not Exists, Give up");
                    mPlatformLink.OnPhotoAcquired("EMPTY");
                }
            }
        }
    }
    /// <summary>
    /// Forwards a clap to the platform as an event with no data.
    /// </summary>
    public void OnClap()
    {
        if (mPlatformLink != null)
        {
            mPlatformLink.OnClapStart();
        }
    }
}
