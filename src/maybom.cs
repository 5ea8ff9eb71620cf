/*
 * Varies an Animator. Start sets parameters by GameObject name. EndIdle plays "Idle 2" with a
 * 1-in-10 chance and "Idle" otherwise. EndRun plays "Hoat dong" with a 1-in-15 chance. changeIdle
 * cycles idle from 0 to 11, since values up to 10 increase by one and 11 resets to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class maybom : MonoBehaviour
{
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.name == "loa" || gameObject.name == "dai")
        {
            anim.SetInteger("click", 0);
        }
        else if (gameObject.name == "maybomSale") {
            anim.SetInteger("type",1);
        }
    }

    public void EndIdle() {
        if (Random.Range(0, 10) == 0)
        {
            anim.Play("Idle 2");
        }
        else {
            anim.Play("Idle");
        }
    }

    public void EndRun() {
        if (Random.Range(0, 15) == 0) {
            anim.Play("Hoat dong");
        }
    }

    public void changeIdle() {
        if (anim.GetInteger("idle") <= 10)
        {
            anim.SetInteger("idle", anim.GetInteger("idle") + 1);
        }
        else {
            anim.SetInteger("idle", 0);
        }
    }
}
