using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneSelector : MonoBehaviour {

    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeInteractive(string level)
    {
        // Replaces all loaded scenes; level must name a scene in the build.
        SceneManager.LoadScene(level);
    }
}
