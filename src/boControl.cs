/*
 * Plays Animator states for an object that appears in one of two forms, depending on GameManager's
 * x2Seed setting, with occasional random idle variations.
 */
using UnityEngine;

public class boControl : MonoBehaviour {

    public Animator anim;
    // Use this for initialization

    public void CallStart ()
    {
        anim.Play("Market");
	}
	
    public void Appear ()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        if (GameManager.Instance.dataConfig.x2Seed)
            anim.Play("AppearCow");
        else
            anim.Play("Market");
    }

    public void DisAppear ()
    {
        // Nothing plays unless x2Seed is on and the game is not in the reset state.
        if (GameManager.Instance.dataConfig.x2Seed && GameManager.Instance.stateGame != GameManager.StateGame.reset)
            anim.Play("DisAppearCow");
    }

    public void EndIdle()
    {
        if (Random.Range(0, 5) == 0)
            anim.Play("Idle " + Random.Range(2, 4));
    }
}
