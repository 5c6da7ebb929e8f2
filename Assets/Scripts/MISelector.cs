/*
 * Loads a scene from UI callbacks unless mScene already names the requested mode.
 */
using UnityEngine;

public class MISelector : MonoBehaviour {

    public Camera mCamera;
    public string mScene;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartInteractive(string str)
    {
        if (mCamera != null)
        {
        }

        Debug.Log("StartInteractive " + str);

        // Equals is called on the literal, so a null mScene still loads rather than throwing.
        if ( ! "Interactive".Equals(mScene) )
        {
            Application.LoadLevel("ARpanda_Xmas_wip02");
        }
    }

    public void StartPrizeScanner(string str)
    {
        if (mCamera != null)
        {
        }

        // Same check as above, against "Prize".
        if (!"Prize".Equals(mScene))
        {
            Application.LoadLevel("exp_PrizeScan");
        }

    }

}
