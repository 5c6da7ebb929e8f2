/*
 * iOS version of the platform link: each override calls a native function of the same name,
 * turning flags into "YES"/"NO" strings. The native functions' bool results are ignored.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class IOSLinking : PlatformLink
{
    /// <summary>
    /// "__Internal" binds to functions that are statically linked into the iOS app rather than
    /// loaded from a separate library.
    /// </summary>
    [DllImport("__Internal")]
    extern public static bool _DebugLog(string text);

    [DllImport("__Internal")]
    extern public static bool _RequestForParticular(string qrcode);
    
    [DllImport("__Internal")]
    extern public static bool _OnTicketDetermined(string text);
    
    [DllImport("__Internal")]
    extern public static bool _OnAvatarDisplayed(string visible);
    
    [DllImport("__Internal")]
    extern public static bool _OnClapStart(string visible);
    
    [DllImport("__Internal")]
    extern public static bool _OnReset(string visible);
    
    [DllImport("__Internal")]
    extern public static bool _OnPhotoAcquired(string file);

    public IOSLinking()
    { 
    }

    public override void RequestForParticular(string qrcode)
    {
        _RequestForParticular(qrcode);
    }

    public override void OnTicketDetermined(string text)
    {
        _OnTicketDetermined(text);
    }

    public override void OnAvatarDisplayed(bool visible)
    {
        // True is sent as "YES" and false as "NO".
        _OnAvatarDisplayed(visible ? "YES" : "NO");
    }
    
    public override void OnClapStart()
    {
        // A constant "YES" is sent; only the call itself carries meaning.
        _OnClapStart("YES");
    }
    
    public override void OnReset()
    {
        _OnReset("YES");
    }
    
    public override void OnPhotoAcquired(string file)
    {
        // The file is a full path, or "EMPTY" when the screenshot poll timed out.
        _OnPhotoAcquired(file);
    }
    public override void DebugLog(string text)
    {
        // Unlike Android, iOS passes debug text to native code.
        _DebugLog(text);
    }   
}
