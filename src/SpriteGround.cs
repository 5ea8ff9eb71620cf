/*
 * Drives one plot's visuals. It swaps the renderer among the three GameManager.groundSpr sprites,
 * tints them, toggles a particle effect and resets the product's animator.
 */
using UnityEngine;

public class SpriteGround : MonoBehaviour
{
    public Animator animator;
    public SpriteRenderer render;
    public ParticleSystem par;

    /// <summary>
    /// A null productObj keeps the animator that is already assigned.
    /// </summary>
    public void Init(GameObject productObj)
    {
        if (productObj != null)
        {
            animator = productObj.GetComponentInChildren<Animator>();
        }
        par.gameObject.SetActive(false);
    }

    /// <summary>
    /// Index 0 shows groundSpr[0] in white. Any other index replaces the sprite with groundSpr[2]
    /// tinted green. In every case the particle effect is switched off.
    /// </summary>
    public void ChangeImageLock(int index)
    {
        render.sprite = GameManager.Instance.groundSpr[0];

        if (index == 0)
        {
            render.color = Color.white;
        }
        else
        {
            render.sprite = GameManager.Instance.groundSpr[2];
            render.color = Color.green;
        }

        par.gameObject.SetActive(false);
    }

    public void ChangeToHigh()
    {
        render.color = Color.gray;
    }

    /// <summary>
    /// One index chooses both the sprite tint and the particle start color from frameColor. It
    /// switches to groundSpr[1] and turns the particles on, so index must be valid for frameColor.
    /// </summary>
    public void ChangeImageGroudn(int index)
    {
        render.color = GameManager.Instance.frameColor[index];
        par.startColor = GameManager.Instance.frameColor[index];
        render.sprite = GameManager.Instance.groundSpr[1];
        par.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the "change" parameter to 0. This needs an animator, either one assigned in the
    /// inspector or one found by Init.
    /// </summary>
    public void ChangeAnimation()
    {
        animator.SetInteger("change", 0);
    }
}
