/*
 * Drives the interactive character's Animators from hits on named targets. OnHit turns a target
 * name into an action bool set on every child animator. Update clears all action bools once the
 * main animator's layer 0 state changes. PlayIdle runs every 2 s and marks the character asleep
 * after 10 s with no action, and while asleep only "Click" does anything, as a wake-up.
 */
using UnityEngine;

public class IntAnimator : MonoBehaviour 
{
    /// <summary>
    /// Every child Animator, found in Start; action bools are set on all of them together.
    /// </summary>
    private Animator[] mAnimators;

    private float mLastActionTime = 0;
    // Use this for initialization

    public Animator m_MainAnimator;

    protected long mAnimatorState;

    /// <summary>
    /// Starts true, so the first "Click" wakes the character instead of feeding it.
    /// </summary>
    private bool mSleeping = true;
    public IntImageTarget m_ImageTarget;



    void Start () 
    {
        mAnimators = this.GetComponentsInChildren<Animator>();
        // Polled every 2 s, so sleep begins 10 to 12 s after the last action. For example, an
        // action at t=3 is marked asleep by the check at t=14.
        InvokeRepeating("PlayIdle", 0.0f, 2.0f);
    }

    /// <summary>
    /// Clears mSleeping and restarts the idle timer, so any action keeps the character awake.
    /// </summary>
    private void sendAction(string action)
    {
        mSleeping = false;
        foreach (Animator anim in mAnimators)
        {
            anim.SetBool(action, true);
        }

        mLastActionTime = Time.time;
    }

    private void PlayIdle()
    {
        if (Time.time - mLastActionTime > 10.0f)
        {

            mSleeping = true;
        }

    }


    // Update is called once per frame
    void Update () 
    {

        // Once the main animator has moved to a new state, every action bool is reset, so an
        // action fires one transition instead of staying set.
        if (mAnimatorState != m_MainAnimator.GetCurrentAnimatorStateInfo(0).nameHash)
        {
            foreach (Animator anim in mAnimators)
            {
                anim.SetBool("wakeup", false);
                anim.SetBool("eat", false);
                anim.SetBool("tickle_screenL", false);
                anim.SetBool("tickle_screenR", false);
                anim.SetBool("NDP", false);
                anim.SetBool("xmas", false);

            }
            mAnimatorState = m_MainAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
        }
    }

    public void OnHit(IntHitTarget target)
    {
        // Hits are told apart by game object name; names not listed are ignored.
        switch (target.gameObject.name)
        {
            case "Click":

                Debug.Log("is sleeping = " + mSleeping);
                if (mSleeping)
                {
                    if (m_ImageTarget != null)
                    {
                        // The image target is told only on the transition from sleeping to awake.
                        m_ImageTarget.OnAwake();
                    }
                    this.sendAction("wakeup");
                }
                else
                {
                    this.sendAction("eat");
                }
                break;
            case "NDP":
                if (!mSleeping)
                {
                    this.sendAction("NDP");
                }
                break;
            case "Left":
                if (!mSleeping)
                {
                    this.sendAction("tickle_screenL");
                }
                break;
            case "Right":
                if (!mSleeping)
                {
                    this.sendAction("tickle_screenR");
                }
                break;
            case "Hearts":
                if (!mSleeping)
                {
                    this.sendAction("xmas");
                }
                break;
        }
    }

}
