/*
 * Forwards animation event calls to a CowFly or NgoaiCanh reference, skipping any reference left
 * unassigned.
 */
using UnityEngine;

public class CowFlyChil : MonoBehaviour {

    public CowFly c;
    public NgoaiCanh nc;
	public void EndIdle ()
    {
        if (c != null)
            c.EndIdle();
    }

    public void EndIdleMake ()
    {
        if (c != null)
            c.EndIdleMake();
    }

    public void OnIdle ()
    {
        if (nc != null)
            nc.OnIdle();
    }
}
