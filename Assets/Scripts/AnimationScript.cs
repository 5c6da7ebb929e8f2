using UnityEngine;
using Vuforia;

public class AnimationScript : MonoBehaviour {

    // Configure this
    public ARImageTarget mImageTarget;


    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
    /// <summary>
    /// Forwards to ARImageTarget.OnClap, which reports a clap start to the native app.
    /// </summary>
    public void DoThings()
    {
        mImageTarget.OnClap();
    }


}
