/*
 * Passes image-target events to the Android host activity. Each override reads the current
 * activity from UnityPlayer's static field and posts a runnable through runOnUiThread. Inside that
 * runnable it calls the same-named Java method with one java.lang.String argument. Flags and
 * events that carry no data are sent as text, either "YES"/"NO" or a fixed "YES".
 */
using UnityEngine;

public class AndroidPlatformLink : PlatformLink
{
    AndroidJavaObject mActivity;
    AndroidJavaObject mActivityContext;

    public AndroidPlatformLink()
    {}

    /// <summary>
    /// The decoded QR text goes unchanged to requestForParticulars.
    /// </summary>
    public override void RequestForParticular(string qrcode)
    {
        Debug.Log("RequestForParticular");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java method runs on the Android UI thread rather than on Unity's thread; the lambda
        // captures activity and qrcode.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", qrcode);
            activity.Call("requestForParticulars", param);
        }));
    }

    /// <summary>
    /// The text is the raw result JSON from OnJSONAcquired, or "{}" from IntImageTarget.OnAwake.
    /// </summary>
    public override void OnTicketDetermined(string text)
    {
        Debug.Log("OnTicketDetermined");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", text);
            activity.Call("onTicketDetermined", param);	
        }));
    }

    /// <summary>
    /// True is sent as "YES" and false as "NO".
    /// </summary>
    public override void OnAvatarDisplayed(bool visible)
    {
        Debug.Log("OnAvatarDisplayed");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", visible ? "YES" : "NO");
            activity.Call("onAvatarDisplayed", param);	
        }));
    }

    /// <summary>
    /// The argument is always "YES"; only the call itself carries meaning.
    /// </summary>
    public override void OnClapStart()
    {
        Debug.Log("OnAvatarDisplayed");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", "YES");
            activity.Call("onClapStart", param);	
        }));
    }
    /// <summary>
    /// Also sends a fixed "YES"; it follows a pose reset in ARImageTarget.
    /// </summary>
    public override void OnReset()
    {
        Debug.Log("OnAvatarDisplayed");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", "YES");
            activity.Call("onReset", param);	
        }));
    }
    /// <summary>
    /// The file is a full path under persistentDataPath, or "EMPTY" when the poll timed out.
    /// </summary>
    public override void OnPhotoAcquired(string file)
    {
        Debug.Log("OnAvatarDisplayed");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", file);
            activity.Call("onPhotoAcquired", param);	
        }));
    }
    /// <summary>
    /// Reached when the Android back key is pressed.
    /// </summary>
    public override void OnSendEscape()
    {
        Debug.Log("OnAvatarDisplayed");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject param = new AndroidJavaObject("java.lang.String", "YES");
            activity.Call("onSendEscape", param);	
        }));
    }


    /// <summary>
    /// On Android the debug text is discarded; IOSLinking forwards it.
    /// </summary>
    public override void DebugLog(string text)
    {
    }   
}
