/*
 * Plays one sound at a time on the object's AudioSource. Each public method is parameterless, logs
 * the same message, assigns one of the inspector-set clip fields to the AudioSource, and then
 * starts playback. Every method shares that single AudioSource, so starting one sound replaces
 * whichever clip was playing before.
 */
using UnityEngine;

[System.Serializable]
public partial class audioEvent : MonoBehaviour {

	//Using this to study how to play sound from animation clips. Not sure this is a proper way of doing this.
	//https://docs.unity3d.com/Manual/animeditor-AddingEvents.html

	public AudioClip sleepingAudio, wakesUpAudio, awakeAudio, wavesAudio, eatsAudio, tickleLeftAudio, tickleRightAudio,
		fallingAsleepAudio, wavingLoopAudio, NdpAudio, heartsAudio, chinaAudio;

	/// <summary>
	/// Assigning the clip before Play matters, because Play starts whatever clip the source holds
	/// at that moment; swapping the two lines would replay the previous sound.
	/// </summary>
	public virtual void playSleepingAudio () {
		Debug.Log ("Animation event called");
		// The AudioSource is looked up on every call, so the GameObject must carry one whenever a
		// method runs.
		GetComponent<AudioSource>().clip = sleepingAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playWakesUpAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = wakesUpAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playAwakeAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = awakeAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playWavesAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = wavesAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playEatsAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = eatsAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playTickleLeftAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = tickleLeftAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playTickleRightAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = tickleRightAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playFallingAsleepAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = fallingAsleepAudio;
		GetComponent<AudioSource>().Play ();
	}

	/// <summary>
	/// Whether this clip repeats depends on the AudioSource's own loop setting, which this method
	/// leaves unchanged.
	/// </summary>
	public virtual void playWavingLoopAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = wavingLoopAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playNdpAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = NdpAudio;
		GetComponent<AudioSource>().Play ();
	}

	public virtual void playHeartsAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = heartsAudio;
		GetComponent<AudioSource>().Play ();
	}

	/// <summary>
	/// Only the field read differs between methods, so a new sound needs both a clip field and a
	/// matching method.
	/// </summary>
	public virtual void playChinaAudio () {
		Debug.Log ("Animation event called");
		GetComponent<AudioSource>().clip = chinaAudio;
		GetComponent<AudioSource>().Play ();
	}
}
