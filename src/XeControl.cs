/*
 * Switches the animator between "Idle" and "Run". EndMove hands off to GameManager.Reset.
 */
using UnityEngine;

public class XeControl : MonoBehaviour
{
    public Animator anim;
    public void  EndMove()
    {
        GameManager.Instance.Reset();
    }
    public void PlayIdle()
    {
        anim.Play("Idle");
    }
    public void PlayRun()
    {
        anim.Play("Run");
    }
    
}
