/*
 * A pooled sprite that flies from a given position to the animXe object. On arrival it calls
 * GameManager.ThungCallBack, hides itself and returns to GameManager.resetObjControls, the pool
 * list.
 */
using UnityEngine;

public class ResetObjControl :MonoBehaviour
{
    public SpriteRenderer spr;

    public void Init(Sprite sprt, Vector3 pos, bool c)
    {
        this.gameObject.SetActive(true);
        // While the object is in flight it is taken out of the pool list, and the tween's
        // completion handler puts it back.
        if (GameManager.Instance.resetObjControls.Contains(this))
        {
            GameManager.Instance.resetObjControls.Remove(this);
        }
        spr.sprite = sprt;
        this.transform.position = pos;
       
        // When x2Seed is set and c is false, no tween starts. The object then stays visible and
        // out of the pool, and no callback fires.
        if (GameManager.Instance.dataConfig.x2Seed && !c)
        {
          
        }
        else
        {
        LeanTween.move(this.gameObject, GameManager.Instance.animXe.transform.position, 1f).setEase(LeanTweenType.easeInQuad)
            .setOnComplete(() =>

            {
                
                GameManager.Instance.ThungCallBack();
                this.gameObject.SetActive(false);
                GameManager.Instance.resetObjControls.Add(this);
            });
        }
    }
}
