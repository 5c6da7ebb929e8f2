/*
 * Sends the particulars as a form to the url inside them, or requests a fixed URL if they cannot
 * be parsed. The request is awaited in a coroutine run on the controller, and the parsed response
 * is delivered to the controller's OnJSONAcquired through SendMessage. MICheckResult bundles the
 * checked code, the raw response text and the parsed node for that call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Carries the code that was checked, the raw response text and its parsed JSON.
/// </summary>
public class MICheckResult
{
	public string code;
	public JSONNode node;
	public string json;

	public MICheckResult (string code, string json, JSONNode node)
	{
		this.code = code;
		this.node = node;
		this.json = json;
	}
}

public class MICheckWinner : ICheckWinner
{
	/// <summary>
	/// Set to null by ARImageTarget.CheckWinner when this checker is replaced.
	/// </summary>
	private ARImageTarget mController;
	private WWW mDownloader;
	private string mCurrentCode = string.Empty;

	public override void SetController (ARImageTarget controller)
	{
		mController = controller;
	}

	public override void Execute (string person)
	{
		JSONNode jsonNode = JSON.Parse (person);
		if (jsonNode != null) {
			// Passing a form makes WWW send a POST request with these fields.
			WWWForm form = new WWWForm ();
			form.AddField ("name", (string)jsonNode ["name"]);
			form.AddField ("ic", (string)jsonNode ["ic"]);
			form.AddField ("contact", (string)jsonNode ["contact"]);
			form.AddField ("email", (string)jsonNode ["email"]);
			form.AddField ("code", (string)jsonNode ["code"]);
			mCurrentCode = (string)jsonNode ["code"];
			mDownloader = new WWW ((string)jsonNode ["url"], form);
		} else {
			mDownloader = new WWW ("https://contest.example/api/contest?code=YOUR_CONTEST_CODE");
		}

		// The coroutine runs on the controller because this class is not a MonoBehaviour; it stops
		// if the controller's object is disabled or destroyed.
		mController.StartCoroutine (WaitForData ());

	}

	public IEnumerator WaitForData ()
	{
		// This request's own downloader and code, as a later Execute replaces the fields.
		WWW downloader = mDownloader;
		string code = mCurrentCode;
		// Yielding a WWW resumes once the request has finished.
		yield return downloader;
		if (downloader.text != null) {
			Debug.Log ("response = " + downloader.text);

			JSONNode J = JSON.Parse (downloader.text);  

			Debug.Log ("responseJ= " + (string)J);


			// Null once a newer CheckWinner has detached this checker, so an outdated response is
			// dropped.
			if (mController != null) {
				mController.SendMessage ("OnJSONAcquired", new MICheckResult (code, downloader.text, J));
			}
		}
		mDownloader = null;

	}
}
