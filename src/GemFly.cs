/*
 * Moves a gem from a given position to the UI gem icon over one second, then hides it and returns
 * it to GameManager's gemFlyList pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemFly : MonoBehaviour {

	public void Init (Vector3 trs) 
    {
        gameObject.SetActive(true);
        // The gem leaves the list while flying and is added back on completion, so the list holds
        // only idle gems.
        if (GameManager.Instance.gemFlyList.Contains(this))
            GameManager.Instance.gemFlyList.Remove(this);
        transform.position = trs;
       
        LeanTween.move(this.gameObject, GameManager.Instance.uIControl.gemAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(()=>
        {
            gameObject.SetActive(false);
            GameManager.Instance.gemFlyList.Add(this);
            GameManager.Instance.uIControl.gemAnim.Play("scalenhe");
        });
	}
}
