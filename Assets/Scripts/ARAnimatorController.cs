using UnityEngine;

/// <summary>
/// In the code here this only holds an ARImageTarget reference and has no behaviour.
/// </summary>
public class ARAnimatorController : MonoBehaviour 
{
	public ARImageTarget m_Animator;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}
}
