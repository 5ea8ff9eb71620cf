/*
 * A pooled seed icon that flies to the HUD's seedAnim position. When the move ends it hides
 * itself, rejoins GameManager.seedFlyList and plays "scalenhe" on coinAnim.
 */
using UnityEngine;

public class SeedFly :MonoBehaviour
{
    public void Init(Vector3 trs)
    {
        this.gameObject.SetActive(true);
        // The icon leaves the pool while it is flying and is added back in the completion handler,
        // so it is never listed twice.
        if (GameManager.Instance.seedFlyList.Contains(this))
        {
            GameManager.Instance.seedFlyList.Remove(this);
        }
        this.transform.position = trs;
            LeanTween.move(this.gameObject, GameManager.Instance.uIControl.seedAnim.transform.position, 1f).setEase(LeanTweenType.easeInQuad)
                .setOnComplete(() => {
                    this.gameObject.SetActive(false);
                    GameManager.Instance.seedFlyList.Add(this);
                    GameManager.Instance.uIControl.coinAnim.Play("scalenhe");
                });

    }
}
