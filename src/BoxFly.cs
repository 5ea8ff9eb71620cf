using UnityEngine;

public class BoxFly : MonoBehaviour
{
    /// <summary>
    /// Like CoinFly: out of the pool while it flies for one second to the box button, back in the
    /// pool once there.
    /// </summary>
    public void Init(Vector3 trs)
    {
        gameObject.SetActive(true);
        if (GameManager.Instance.boxFlyList.Contains(this))
        {
            GameManager.Instance.boxFlyList.Remove(this);
        }
        transform.position = trs;
        LeanTween.move(gameObject, GameManager.Instance.uIControl.btnBox.transform.position, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
            gameObject.SetActive(false);
            GameManager.Instance.boxFlyList.Add(this);
        });
    }
}
