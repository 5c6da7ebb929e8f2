using UnityEngine;

public class TestLoadScene : MonoBehaviour {

    public Camera mCamera;
    public string m_LevelName;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnHit()
    {
        Debug.Log("OnMouseDown");

        // mCamera must be assigned; the current scene stays loaded beneath the added level.
        mCamera.gameObject.SetActive(false);
        Application.LoadLevelAdditive(m_LevelName);
    }
}
