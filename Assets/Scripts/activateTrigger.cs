using UnityEngine;

[System.Serializable]
public partial class activateTrigger : MonoBehaviour {

	//this variable saves a reference to Unity Animator component
	public Animator animator;
	public virtual void Start () 
	{
		// Looked up once here; if the object has no Animator this cast yields null and every
		// SetBool in Update throws.
		animator = (Animator) GetComponent("Animator");
	}
	
	//These functions check for input by a user to trigger the Animation
	public virtual void Update () 
	{

		//Trigger "wakeup" animation by pressing "q".
		if(Input.GetKey("q")) //Check input
		{
			// GetKey is true on every frame the key is held, so the bool stays true only while
			// held and the animator must use it as a held condition, not a one-shot trigger.
			animator.SetBool("wakeup",true); //Trigger animation by setting Boollean to true
			// Each of the six blocks prints once per frame, so the console gets six lines every
			// frame.
			print("true"); //Show output in console
		}
		//If the "q" key it not pressed, return the Bool to false on the animator
		else
		{
			// Written false on every frame the key is up, so a value set elsewhere is overwritten
			// on the next frame.
			animator.SetBool("wakeup",false);  
			print("false"); //Show output in console
		}
		
		//Trigger "eat" animation by pressing "w".
		if(Input.GetKey("w")) //Check input
		{
			animator.SetBool("eat",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "w" key it not pressed, return the Bool to false on the animator
		else
		{
			animator.SetBool("eat",false);  
			print("false"); //Show output in console
		}
		
		//Trigger "tickle_screenL" animation by pressing "e".
		if(Input.GetKey("e")) //Check input
		{
			// Each key drives its own parameter and several can be true at once; which state wins
			// then depends on the Animator's transition order.
			animator.SetBool("tickle_screenL",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "e" key it not pressed, return the Bool to false on the animator
		else
		{
			animator.SetBool("tickle_screenL",false);  
			print("false"); //Show output in console
		}
		
		//Trigger "tickle_screenR" animation by pressing "r".
		if(Input.GetKey("r")) //Check input
		{
			animator.SetBool("tickle_screenR",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "r" key it not pressed, return the Bool to false on the animator
		else
		{
			animator.SetBool("tickle_screenR",false);     
			print("false"); //Show output in console
		}

		//Trigger "NDP" animation by pressing "t".
		if(Input.GetKey("t")) //Check input
		{
			// Parameter names must match the Animator Controller exactly, case included, or
			// SetBool only logs a warning.
			animator.SetBool("NDP",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "t" key it not pressed, return the Bool to false on the animator
		else
		{
			animator.SetBool("NDP",false);  
			print("false"); //Show output in console
		}

		//Trigger "xmas" animation by pressing "y".
		if(Input.GetKey("y")) //Check input
		{
			animator.SetBool("xmas",true); //Trigger animation by setting Boollean to true
			print("true"); //Show output in console
		}
		//If the "y" key it not pressed, return the Bool to false on the animator
		else
		{
			animator.SetBool("xmas",false);  
			print("false"); //Show output in console
		}
		
	}
}
