/*
 * Connects the interactive character's image target to the native platform link. Tracking found or
 * lost unmutes or mutes every child AudioSource and tells the platform whether the avatar is
 * shown. It reports photos either by polling for a Unity screenshot file, with a 30 s limit, or
 * through the TakeSnapshot coroutine, which reads and saves the screen itself. Waking the
 * character sends an empty ticket.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using System.Collections.Generic;
using System.IO;


public class IntImageTarget : MonoBehaviour, ITrackableEventHandler
{
	
    private AudioSource[] mAudioSources;
    /// <summary>
    /// Replaced in Awake by the Android or iOS link on those platforms; elsewhere the base
    /// PlatformLink stays in use.
    /// </summary>
    private PlatformLink mPlatformLink = new PlatformLink();


    private bool mScreenshot = false;
    string mFile;
	
    float mStartWait;

    /// <summary>
    /// Awake runs before any Start, so the platform link is chosen before tracking events or calls
    /// from other scripts arrive.
    /// </summary>
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mPlatformLink = new AndroidPlatformLink();
			
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mPlatformLink = new IOSLinking();
        }
    }

    // Use this for initialization
    void Start() 
    {
        mAudioSources = GetComponentsInChildren<AudioSource>();
        TrackableBehaviour trackableBehaviour = GetComponent<TrackableBehaviour>();
        if (trackableBehaviour)
        {
            trackableBehaviour.RegisterTrackableEventHandler(this);
        }

        foreach (AudioSource audio in mAudioSources)
        {
            // Sound stays muted until the target is first tracked.
            audio.mute = true;
        }
    }


    // Update is called once per frame
    void Update() 
    {
        CheckScreenShot();
    }

    public void OnAwake() //called when the character is woken up
    {
        // Sends "{}" as the ticket, because a wake-up carries no result data.
        mPlatformLink.OnTicketDetermined("{}");
    }
	
    public void OnTrackableStateChanged(
        TrackableBehaviour.Status previousStatus,
        TrackableBehaviour.Status newStatus)
    {
        // DETECTED, TRACKED and EXTENDED_TRACKED count as visible; every other status mutes the
        // audio.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            mPlatformLink.OnAvatarDisplayed(true);
            foreach (AudioSource audio in mAudioSources)
            {
                audio.mute = false;
            }

        }
        else
        {
            mPlatformLink.OnAvatarDisplayed(false);
            foreach (AudioSource audio in mAudioSources)
            {
                audio.mute = true;
            }
        }
    }
	
	public void TakeScreenShot(string file)
    {
        mScreenshot = true;
        Application.CaptureScreenshot(file);
        // The name is relative; the poll looks for it under persistentDataPath.
        mFile = Application.persistentDataPath + "/" + file;
        mStartWait = Time.realtimeSinceStartup;

    }
    /// <summary>
    /// Polled from Update. For example, a request at 10 s with no file after 40 s reports "EMPTY";
    /// the limit is 30 s here against 5 s in ARImageTarget.
    /// </summary>
    public void CheckScreenShot()
    {
        if (!mScreenshot)
        {
            return;
        }
        if (File.Exists(mFile))
        {
            mScreenshot = false;
            mPlatformLink.OnPhotoAcquired(mFile);
			
        }
        else if (Time.realtimeSinceStartup - mStartWait > 30.0f)
        {
            mScreenshot = false;
            mPlatformLink.OnPhotoAcquired("EMPTY");
            
        }
    }

    public void SendEscape()
    {
        mPlatformLink.OnSendEscape();
    }
	
	 /// <summary>
	 /// Must be started with StartCoroutine; it reports the saved path at once instead of polling.
	 /// </summary>
	 public IEnumerator TakeSnapshot(string file)
    {
        // Waiting for the end of the frame lets rendering finish, so ReadPixels copies the
        // completed image.
        yield return new WaitForEndOfFrame();
		
        int width = Screen.width;
        int height = Screen.height;
		// A full-screen RGB24 texture with no mipmaps.
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        
        texture.Apply();

        byte[] bytes = texture.EncodeToPNG();
        // The texture is destroyed once it is encoded, since only the PNG bytes are needed.
        Destroy(texture);

        File.WriteAllBytes(Application.persistentDataPath + "/" + file, bytes); 
        mPlatformLink.OnPhotoAcquired(Application.persistentDataPath + "/" + file);
    }

}
