/*
 * Base checker; both members do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class ICheckWinner {

	public virtual void SetController(ARImageTarget controller)
    {
    }

    public virtual void Execute(string person)
    {
    }
}
