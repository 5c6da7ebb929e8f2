using UnityEngine;

[System.Serializable]
public partial class activateTrigger2 : MonoBehaviour {

	//this variable saves a reference to Unity Animator component
	public Animator animator;
	public virtual void Start () 
	{
		// Same lookup as activateTrigger; a missing Animator makes Update throw every frame.
		animator = (Animator) GetComponent("Animator");
	}
	
	//These functions check for input by a user to trigger the Animation
	public virtual void Update () 
	{

	
		//Trigger "next" animation by pressing "q".
		if(Input.GetKey("q")) //Check input
		{
			// Also reads "q", so an object holding both scripts sets "wakeup" and "next" together.
			animator.SetBool("next",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "q" key it not pressed, return the Bool to false on the animator
		else
		{
			// Reset every frame the key is up, so "next" is true only while "q" is held.
			animator.SetBool("next",false);  
			print("false"); //Show output in console
		}
		
	}
}
