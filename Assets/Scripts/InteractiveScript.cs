using UnityEngine;

public class InteractiveScript : MonoBehaviour {

    public IntImageTarget mImageTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    /// <summary>
    /// Does nothing, unlike AnimationScript.DoThings.
    /// </summary>
    public void DoThings()
    {
    }
    
}
