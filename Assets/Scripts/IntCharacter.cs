using UnityEngine;

/// <summary>
/// Has no behaviour in the code here.
/// </summary>
public class IntCharacter : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}
}
