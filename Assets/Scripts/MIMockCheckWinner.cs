/*
 * Stands in for MICheckWinner without a network call. It picks a fixed JSON response from the code
 * inside the particulars and delivers it to the controller's OnJSONAcquired through SendMessage,
 * all inside Execute.
 */
using UnityEngine;
using SimpleJSON;

public class MIMockCheckWinner : ICheckWinner
{
	private ARImageTarget mController;

	private string mCurrentCode = string.Empty;

	public override void SetController (ARImageTarget controller)
	{
		mController = controller;
	}

	public override void Execute (string person)
	{
		JSONNode jsonNode = JSON.Parse (person);
		if (jsonNode != null) {
			WWWForm form = new WWWForm ();
			form.AddField ("name", (string)jsonNode ["name"]);
			form.AddField ("ic", (string)jsonNode ["ic"]);
			form.AddField ("contact", (string)jsonNode ["contact"]);
			form.AddField ("email", (string)jsonNode ["email"]);
			form.AddField ("code", (string)jsonNode ["code"]);
			mCurrentCode = (string)jsonNode ["code"];

			string response = "{}";

			// Only these two fixed codes win, with animation "1"; any other code, including a
			// missing one, gets animation "4".
			if("93c14410b30a0c0eb9ce172d56febd03".Equals(mCurrentCode) || "0793215f0050f4c97ebd3d92a9d1017a".Equals(mCurrentCode))
			{
				response = "{\"response\":\"1\",\"animation\":\"1\",\"message\":\"Congratulation!.\"}";
			} 
			else {
				response = "{\"response\":\"1\",\"animation\":\"4\",\"message\":\"Better luck next time.\"}";
			}

			JSONNode J = JSON.Parse (response);  
			// SendMessage runs OnJSONAcquired immediately, so the pose is shown before CheckWinner
			// returns.
			mController.SendMessage ("OnJSONAcquired", new MICheckResult (mCurrentCode, response, J));

		} else {
			// Unparseable particulars always lose; the code reported is the one kept from an
			// earlier call, or empty.
			string response = "{\"response\":\"1\",\"animation\":\"4\",\"message\":\"Better luck next time.\"}";

			JSONNode J = JSON.Parse (response); 
			mController.SendMessage ("OnJSONAcquired", new MICheckResult (mCurrentCode, response, J));
		}


	}

}
