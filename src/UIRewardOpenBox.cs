/*
 * Shows the reward popup after a box is opened. Change sets the box image, the product entry and a
 * new or duplicate badge. It then crops the product's default ground texture on a material so only
 * the piece at index is visible, using a grid that grows with the product tier. It also records
 * which opening sound belongs to that tier. ActiveProduct stops the particles and plays that
 * recorded sound, and Close plays the back sound and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIRewardOpenBox : MonoBehaviour
{
    public ItemChoseProduct itemChoseProduct;

    public GameObject newPiece;
    public GameObject duplicatePiece;
    public Material material;
    public Image bg;
    public ParticleSystem par;
    public Image imgBox;
    /// <summary>
    /// Written by Change and read by ActiveProduct, so ActiveProduct plays the sound of the most
    /// recent Change. Before any Change it is 0.
    /// </summary>
    private int indexAudio;

    public void Change( DataZiggProduct d, int index, bool isUpgrade, bool isDuplicate, int indexBox)
    {
        GameManager.Instance.audioControl.openPiceSource.Play();
        this.gameObject.SetActive(true);
        imgBox.sprite = GameManager.Instance.uIControl.boxSpr[indexBox];

          itemChoseProduct.Init(d);
        // The two badges are toggled opposite to each other, so exactly one of new or duplicate is
        // shown.
        if (isDuplicate)
        {
            if (newPiece.activeSelf)
            {
                newPiece.SetActive(false);
            }

            if (!duplicatePiece.activeSelf)
            {
                duplicatePiece.SetActive(true);
            }
        }
        else
        {
            if (!newPiece.activeSelf)
            {
                newPiece.SetActive(true);
            }

            if (duplicatePiece.activeSelf)
            {
                duplicatePiece.SetActive(false);
            }
        }

        material.SetTexture("_MainTex", GameManager.Instance.GetBaseProduct(d.idProduct).defaultGroundSpr.texture);
        // When isUpgrade is set, the unlock counter is increased and the tier used below is
        // d.index - 1. For example, d.index 3 with isUpgrade selects case 2.
        if (isUpgrade)
        {
            GameManager.Instance.CountProductUnlock ++;
        }
        switch (isUpgrade ? d.index - 1 : d.index)
        {
            case 0:
                indexAudio = 0;
                // 2x2 grid: the column is index % 2 and the row is index / 2, using integer
                // division. Index 3 gives offset (0.5, 0.5), and index 2 gives (0, 0.5). UV y
                // grows upward, so row 0 is the bottom of the texture.
                material.SetTextureOffset("_MainTex", new Vector2(index % 2 * 0.5f, index / 2 * 0.5f));
                material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                bg.color = GameManager.Instance.frameColor[0];
                break;

            case 1:
                indexAudio = 1;
                material.SetTextureOffset("_MainTex", new Vector2(index % 2 * 0.5f, index / 2 * 0.5f));
                material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                bg.color = GameManager.Instance.frameColor[1];
                break;

            case 2:
                indexAudio = 2;
                // 3x3 grid with cells one third wide: index 5 gives column 2 and row 1, so the
                // offset is (2/3, 1/3).
                material.SetTextureOffset("_MainTex",
                    new Vector2((index % 3) / 3f, (index / 3) / 3f));
                material.SetTextureScale("_MainTex", new Vector2(0.33333333f, 0.33333333f));
                bg.color = GameManager.Instance.frameColor[2];
                break;

            case 3:
                indexAudio = 3;
                material.SetTextureOffset("_MainTex",
                    new Vector2((index % 3) / 3f, (index / 3) / 3f));
                material.SetTextureScale("_MainTex", new Vector2(0.33333333f, 0.33333333f));
                bg.color = GameManager.Instance.frameColor[3];
                break;

            case 4:
                indexAudio = 4;
                // 4x4 grid with quarter cells: index 6 gives column 2 and row 1, so the offset is
                // (0.5, 0.25).
                material.SetTextureOffset("_MainTex",
                    new Vector2((index % 4) / 4f, (index / 4) / 4f));
                material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
                bg.color = GameManager.Instance.frameColor[4];
                break;
            // Tiers above 4 reuse the 4x4 grid and sound 4. The background alternates with the
            // tier: odd tiers use frameColor[5] and even tiers use frameColor[4]. A tier of -1,
            // from d.index 0 with isUpgrade, also lands here, and because -1 % 2 is -1 in C#, it
            // gets frameColor[4].
            default:
                indexAudio = 4;
                material.SetTextureOffset("_MainTex",
                    new Vector2((index % 4) / 4f, (index / 4) / 4f));
                material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
                if (((isUpgrade ? d.index - 1 : d.index) % 2) == 1)
                {
                    bg.color = GameManager.Instance.frameColor[5];
                }
                else
                {
                    bg.color = GameManager.Instance.frameColor[4];
                }

                break;
        }
    }

    /// <summary>
    /// Stops the reveal particles and plays the sound that the last Change chose.
    /// </summary>
    public void ActiveProduct()
    {
       par.Stop();
       GameManager.Instance.audioControl.OpenPiece(indexAudio);
    }

    /// <summary>
    /// Plays the back-button sound, then hides the popup.
    /// </summary>
    public void Close()
    {
        GameManager.Instance.audioControl.OpenButtonBack();
        this.gameObject.SetActive(false);
    }

}
