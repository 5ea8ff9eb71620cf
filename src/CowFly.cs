/*
 * Moves a flying character through appear, run, idle and disappear animations by playing Animator
 * states and setting parameters. CowFlyChil forwards animation events to EndIdle and EndIdleMake.
 */
using UnityEngine;

public class CowFly : MonoBehaviour {

    public Animator anim;
    public Animator posAnim;
	// Use this for initialization
	public void Init () {
        gameObject.SetActive(true);
        anim.Play("Appear");
        posAnim.Play("Idle");
        // PlayRun is called by name 1.1 seconds after Appear starts, so renaming the method
        // silently breaks this call.
        Invoke("PlayRun", 1.1f);
	}

    public void PlayRun ()
    {
        posAnim.Play("Run");
        anim.Play("Fly");
    }

    public void OutRun ()
    {
        anim.SetBool("hacanh", true);
    }

    public void EndIdle()
    {
        // Integer Random.Range excludes its max, so this runs one time in five and sets intdex to
        // 0 or 1.
        if (Random.Range(0, 5) == 0)
        {
            anim.SetInteger("intdex", Random.Range(0, 2));
            anim.SetBool("hacanh", false);
        }
    }

    public void EndIdleMake()
    {
        anim.SetBool("hacanh", true);
    }

    public void Appaer ()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        anim.Play("Appear");
    }

    public void DisAppaer()
    {
        anim.Play("Disappear");
    }
}
