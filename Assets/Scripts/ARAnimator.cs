/*
 * Wraps a group of Animators so a pose can be shown, hidden and restarted together.
 */
using UnityEngine;

public class ARAnimator : MonoBehaviour 
{	
    public string m_DefaultState;
    public string m_Trigger;

	public Animator[] m_Animators;
    // Use this for initialization
    void Start ()
    {
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
    // Update is called once per frame
    void Update () 
    {
    }

    /// <summary>
    /// Every animator is first forced into m_DefaultState, and only then given m_Trigger, so each
    /// triggered transition starts from the same state.
    /// </summary>
    public void Play()
    {
        foreach (Animator animator in m_Animators)
        {
            animator.Play(m_DefaultState);
        }

        foreach (Animator animator in m_Animators)
        {
            animator.SetTrigger(m_Trigger);
        }
    }
}
