/*
 * Drives an Animator. On start, an object named "LightOn" plays its click state. At the end of an
 * idle, one of two idle states is picked at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class denTran : MonoBehaviour
{
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.name == "LightOn") {
            anim.Play("Click");
            anim.SetInteger("type", 1);
        }
    }
    public void EndIdle() {
        // Range(0, 100) yields 0 to 99, so "Idle 2" is chosen for 51 of the 100 values.
        if (Random.Range(0, 100) <= 50) {
            anim.Play("Idle 2");
        } else {
            anim.Play("Idle");
        }
    }
    public void click() {
        anim.SetInteger("type", 1);
    }
    /// <summary>
    /// When it is run as a coroutine, this resets "type" to 0 two seconds after a click.
    /// </summary>
    IEnumerator endClick() {
        yield return new WaitForSeconds(2);
        anim.SetInteger("type", 0);
    }
    IEnumerable changeIdle() {
        yield return new WaitForSeconds(5);
        anim.Play("Idle 2");
    }
}
