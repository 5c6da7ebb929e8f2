using UnityEngine;

public class IntHitTarget : MonoBehaviour 
{
    public IntAnimator m_Animator;

    public IntImageTarget m_ImageTarget;
    // Use this for initialization
    void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void OnHit()
    {
        // The GameObject's name selects the action, so renaming it changes behaviour.
        m_Animator.OnHit(this);
        if (m_ImageTarget != null)
        {
        }
    }
}
