/*
 * Defines a base of empty virtual hooks for platform events such as tickets, photos and resets;
 * each does nothing here, so only subclasses overriding them give behavior.
 */
using System.Timers;

using UnityEngine;

using Newtonsoft.Json;


public class PlatformLink
{

    public PlatformLink()
    {
    }

	public virtual void RequestForParticular( string qrcode ) {

    }

    public virtual void OnTicketDetermined(string text)
    {
    }
    public virtual void OnAvatarDisplayed(bool visible)
    {
    }
    public virtual void OnClapStart()
    {
    }
    public virtual void OnReset()
    {
    }
    public virtual void OnPhotoAcquired(string file)
    {
    }
    public virtual void OnSendEscape()
    {
    }
    public virtual void DebugLog(string text)
    {
    }
}
