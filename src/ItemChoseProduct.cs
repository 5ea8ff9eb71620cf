/*
 * Fills one card of a product chooser and lets a click on it buy the product it shows. Both Init
 * overloads pick a tier by an index, 0 to 4 or any other value. The tier sets the grid to 2x2, 3x3
 * or 4x4 cells, tints the cells, background and frame from GameManager.Instance.frameColor and
 * frameSpr, and from tier 2 on shows a boost percentage. Init(data, index) takes the tier from its
 * argument and paints every cell in the tier's plain colour, while Init(data) takes it from
 * data.index and marks each cell from that tier's flag array. Both leave the data in shownProduct
 * and usually the matching baseProducts position in indexProduct, and ClickMe acts on whatever
 * those two fields hold after the last Init call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemChoseProduct : MonoBehaviour
{
    /// <summary>
    /// imgFrame is an overlay that only Init(data) can turn on, and only when at least one cell of
    /// the tier is filled. imgBg takes the tier's base colour, and imgAva shows the product's
    /// defaultGroundSpr at its native size.
    /// </summary>
    public Image imgFrame, imgAva,imgBg;
    public GameObject txtObj;
    public GameObject objLock;
    /// <summary>
    /// imgColor holds the grid cells in order, and cells past the tier's count are switched off.
    /// imgLock holds a lock icon for each tier-0 cell plus a fifth one at index 4, which is shown
    /// when no tier-0 cell is filled.
    /// </summary>
    public Image[] imgColor;
    public Image[] imgLock;
    public GridLayoutGroup gridLayout;
    /// <summary>
    /// rect gives the area split into cells: each cell's width and height are the rect's divided by
    /// 2, 3 or 4 by tier, so a 300x300 rect gives cells of 150, 100 or 75 units.
    /// </summary>
    public RectTransform rect;
    public Text txtBoots;
    /// <summary>
    /// Both Init overloads set this field. ClickMe reads its index, not the index argument passed
    /// to Init(data, index).
    /// </summary>
    private DataZiggProduct shownProduct;
    /// <summary>
    /// anim is optional: Init(data) plays it for every tier except 0 when it is assigned, and
    /// Init(data, index) never plays it.
    /// </summary>
    public Animation anim;
    /// <summary>
    /// Position in GameManager.Instance.baseProducts whose idProduct matched the last data. When
    /// nothing matches, or when tier 0 of Init(data, index) runs, it keeps its earlier value, and
    /// ClickMe then uses that value.
    /// </summary>
    private int indexProduct;

    /// <summary>
    /// Shows a tier as a plain preview: the tier comes from the index argument, every cell gets the
    /// tier's base colour and the frame overlay stays hidden. A null dataZiggProduct turns the card
    /// into the locked placeholder whatever the index.
    /// </summary>
    public void Init(DataZiggProduct dataZiggProduct, int index)
    {
        // Null data clears shownProduct, so a card that was filled earlier does nothing on ClickMe.
        if (dataZiggProduct == null)
        { /* Khởi tạo data chưa có */
            shownProduct = null;
            // The locked placeholder hides the grid of the product shown before.
            if (gridLayout.gameObject.activeSelf == true)
            {
                gridLayout.gameObject.SetActive(false);
            }

            if (objLock.activeSelf == false)
            {
                objLock.SetActive(true);
            }

            // Every lock icon, the fifth at index 4 included, is switched on without checking its
            // current state.
            for (int i = 0; i < imgLock.Length; i++)
            {
                imgLock[i].gameObject.SetActive(true);
            }

            if(txtObj.activeSelf)
            {
                txtObj.SetActive(false);
            }

            // The frame sprite is reset to frameSpr[0] before the frame is hidden. Every data path
            // in this overload keeps the frame hidden.
            imgFrame.sprite = GameManager.Instance.frameSpr[0];

            if (imgFrame.gameObject.activeSelf == true)
            {
                imgFrame.gameObject.SetActive(false);
            }
        }
        else
        {
            shownProduct = dataZiggProduct;
            // The grid a placeholder hid is shown again.
            if (gridLayout.gameObject.activeSelf == false)
            {
                gridLayout.gameObject.SetActive(true);
            }


            int count = 0;
            // The tier comes from the index argument, not from dataZiggProduct.index. The default
            // branch is the exception: it still reads dataZiggProduct.index for its colour parity
            // and boost.
            switch (index) /* Order */
            {
                // Tier 0 keeps the lock overlay and the fifth lock icon on over a 2x2 grid. It
                // leaves the cell colours, imgAva and indexProduct as they were and shows no boost
                // text.
                case 0:

                    gridLayout.cellSize = new Vector2(rect.rect.width / 2, rect.rect.height / 2);
                    if (!objLock.activeSelf)
                    {
                        objLock.SetActive(true);
                    }

                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);

                    count = 0;

                    // imgLock must have at least five entries for this line.
                    imgLock[4].gameObject.SetActive(true);

                    if (imgFrame.gameObject.activeSelf == true)
                    {
                        imgFrame.gameObject.SetActive(false);
                    }

                    imgBg.color = GameManager.Instance.frameColor[0];

                    if (txtObj.activeSelf)
                    {
                        txtObj.SetActive(false);
                    }

                    break;
                // Tier 1 is an unlocked 2x2 grid. Cells 0 to 3 are shown in frameColor[0], the
                // same colour as the background, and no boost text is shown.
                case 1: /* Free */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 2, rect.rect.height / 2);

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);


                    for (int i = 0; i < 4; i++)
                    {
                        imgColor[i].color = GameManager.Instance.frameColor[0];
                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }

                    }
                   
                    // Cells from 4 to the end are hidden, so a grid left at 3x3 or 4x4 by an
                    // earlier Init shows only its first four cells.
                    for (int i = 4; i < imgColor.Length; i++)
                    {
                     
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[0];

                    // Linear search of baseProducts by idProduct. The first match sets the avatar
                    // sprite, resizes imgAva to that sprite's native size and stores the position
                    // for ClickMe. Without a match, the avatar and indexProduct stay as the
                    // previous Init left them.
                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    if (txtObj.activeSelf)
                    {
                        txtObj.SetActive(false);
                    }

                    break;
                // Tier 2 is a 3x3 grid in frameColor[1]. It is the first tier that shows a boost,
                // taken from StartBootsQuality[1].
                case 2: /* Silver */

                    // Dividing by 3 makes room for the nine cells coloured below.
                    gridLayout.cellSize = new Vector2(rect.rect.width / 3, rect.rect.height / 3);

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);

                    for (int i = 0; i < 9; i++)
                    {
                        imgColor[i].color = GameManager.Instance.frameColor[1];
                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }

                    }
                    

                    // Cells 9 and up are hidden, so imgColor needs at least nine entries for the
                    // loop above.
                    for (int i = 9; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[1];

                    // Same idProduct lookup as in tier 1.
                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    // GetTextUnit formats the boost value and a percent sign is appended.
                    // StartBootsQuality is read one below the tier number, so tiers 2, 3 and 4
                    // read entries 1, 2 and 3.
                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[1]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
                // Tier 3 repeats tier 2 with frameColor[2] and StartBootsQuality[2].
                case 3: /* Gold */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 3, rect.rect.height / 3);

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);

                    for (int i = 0; i < 9; i++)
                    {
                        imgColor[i].color = GameManager.Instance.frameColor[2];
                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }

                    }
                    

                    for (int i = 9; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[2];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[2]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
                // Tier 4 fills a 4x4 grid in frameColor[3]. All sixteen cells are used, so there
                // is no loop hiding later cells, and imgColor must have at least sixteen entries.
                case 4: /* Diamond */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 4, rect.rect.height / 4);

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);

                    for (int i = 0; i < 16; i++)
                    {
                        imgColor[i].color = GameManager.Instance.frameColor[3];
                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }

                    }

                   
                    imgBg.color = GameManager.Instance.frameColor[3];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }


                    // The boost is read from StartBootsQuality[3], one step past tier 3's entry.
                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[3]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }

                    break;
                // Every index other than 0 to 4 lands here, negatives included. The grid is 4x4,
                // and the colour depends on the parity of dataZiggProduct.index: odd values use
                // frameColor[4], all others frameColor[5].
                default:

                    gridLayout.cellSize = new Vector2(rect.rect.width / 4, rect.rect.height / 4);
                    if (imgFrame.gameObject.activeSelf == true)
                        imgFrame.gameObject.SetActive(false);

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    // In C# -1 % 2 is -1, so a negative odd index also takes the else branch. For
                    // example, 7 gives frameColor[4] and 8 gives frameColor[5].
                    if (dataZiggProduct.index % 2 == 1)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[4];
                            if (!imgColor[i].gameObject.activeSelf)
                            {
                                imgColor[i].gameObject.SetActive(true);
                            }
                            
                        }
                        
                        imgBg.color = GameManager.Instance.frameColor[4];
                    }
                    else
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[5];
                            if (!imgColor[i].gameObject.activeSelf)
                            {
                                imgColor[i].gameObject.SetActive(true);
                            }
                            
                        }
                        imgBg.color = GameManager.Instance.frameColor[5];
                    }

                    // Same idProduct lookup as the tiers above.
                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    // The boost grows linearly from index 5 as baseBoots + (index - 5) *
                    // speedBoots. Index 5 shows baseBoots and index 8 shows baseBoots + 3 *
                    // speedBoots. This uses dataZiggProduct.index even when the index argument
                    // differs.
                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.baseBoots + (dataZiggProduct.index - 5) * GameManager.Instance.speedBoots) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the data's own tier, taken from dataZiggProduct.index, and marks the filled cells from
    /// that tier's flag array: normal, Cu, silver, gold, blue or blue1. An empty cell takes the
    /// tier's base colour and a filled one the next tier's colour, and the frame overlay appears
    /// only if at least one cell is filled.
    /// </summary>
    public void Init(DataZiggProduct dataZiggProduct)
    {
        // The null path builds the same locked placeholder as in Init(data, index).
        if (dataZiggProduct == null)
        { /* Khởi tạo data chưa có */
            shownProduct = null;
            if (gridLayout.gameObject.activeSelf == true)
            {
                gridLayout.gameObject.SetActive(false);
            }

            if (objLock.activeSelf == false)
            {
                objLock.SetActive(true);
            }

            for (int i = 0; i < imgLock.Length; i++)
            {
                imgLock[i].gameObject.SetActive(true);
            }

            if(txtObj.activeSelf)
            {
                txtObj.SetActive(false);
            }

            imgFrame.sprite = GameManager.Instance.frameSpr[0];

            if (imgFrame.gameObject.activeSelf == true)
            {
                imgFrame.gameObject.SetActive(false);
            }
        }
        else
        {
            shownProduct = dataZiggProduct;
            if (gridLayout.gameObject.activeSelf == false)
            {
                gridLayout.gameObject.SetActive(true);
            }


            // count starts at zero and drops by one for each filled cell, so it stays zero only
            // when no cell in the tier is filled. After the cell loop, count decides whether the
            // frame is shown.
            int count = 0;
            switch (dataZiggProduct.index) /* Order */
            {
                // Tier 0 keeps the lock overlay on and, unlike the other tiers, shows a lock icon
                // on each unfilled cell.
                case 0:

                    gridLayout.cellSize = new Vector2(rect.rect.width / 2, rect.rect.height / 2);
                    if (!objLock.activeSelf)
                    {
                        objLock.SetActive(true);
                    }

                    // The frame is switched on here and may be switched off again once count is
                    // known.
                    if (!imgFrame.gameObject.activeSelf)
                        imgFrame.gameObject.SetActive(true);

                    count = 0;

                    imgFrame.sprite = GameManager.Instance.frameSpr[0];

                    for (int i = 0; i < 4; i++)
                    {
                        // Here any non-zero normal[i] counts as filled, while the higher tiers
                        // test for exactly 1. Unfilled cells are drawn black with their lock icon,
                        // and filled ones take frameColor[0] and hide the icon.
                        if (dataZiggProduct.normal[i] == 0)
                        {
                            imgColor[i].color = Color.black;
                            
                            if (!imgLock[i].gameObject.activeSelf)
                            {
                                imgLock[i].gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[0];
                            count--;
                            if (imgLock[i].gameObject.activeSelf)
                            {
                                imgLock[i].gameObject.SetActive(false);
                            }
                        }
                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }
                    }

                    // Example: normal = {1, 0, 1, 0} leaves count at -2, so the fifth lock icon is
                    // hidden and the frame shown. All zeros leave count at 0, which shows the
                    // fifth lock icon and hides the frame.
                    if (count == 0)
                    {
                        imgLock[4].gameObject.SetActive(true);
                        if (imgFrame.gameObject.activeSelf == true)
                            imgFrame.gameObject.SetActive(false);
                    }
                    else
                    {
                        imgLock[4].gameObject.SetActive(false);
                        if (!imgFrame.gameObject.activeSelf)
                            imgFrame.gameObject.SetActive(true);
                    }

                    // Cells past the 2x2 grid are hidden, as in tier 1.
                    for (int i = 4; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[0];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    if (txtObj.activeSelf)
                    {
                        txtObj.SetActive(false);
                    }

                    break;
                // Tiers 1 and up hide the lock overlay and play anim when it is set. Tier 1 uses
                // the first frame sprite over a 2x2 grid.
                case 1: /* Free */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 2, rect.rect.height / 2);
                    if (anim != null)
                    {
                        anim.Play();
                    }

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    

                    imgFrame.sprite = GameManager.Instance.frameSpr[0];

                    for (int i = 0; i < 4; i++)
                    {
                        // Only a value of exactly 1 marks a cell as filled. A filled cell takes
                        // frameColor[1], the colour of tier 2, while any other value keeps the
                        // tier's own frameColor[0].
                        if (dataZiggProduct.Cu[i] == 1)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[1];
                            count--;
                        }
                        else
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[0];
                        }

                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }
                    }

                    for (int i = 4; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    // The frame overlay appears once any cell is filled: with Cu = {0, 1, 0, 0},
                    // count ends at -1 and the frame is shown.
                    if (count == 0)
                    {
                        
                        if (imgFrame.gameObject.activeSelf == true)
                            imgFrame.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!imgFrame.gameObject.activeSelf)
                            imgFrame.gameObject.SetActive(true);
                    }
                    imgBg.color = GameManager.Instance.frameColor[0];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    if (txtObj.activeSelf)
                    {
                        txtObj.SetActive(false);
                    }

                    break;
                // Tier 2 pairs frameSpr[1] with a 3x3 grid read from silver. Filled cells take
                // frameColor[2], the next tier's colour, and the boost reads StartBootsQuality[1].
                case 2: /* Silver */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 3, rect.rect.height / 3);
                    if (anim != null)
                    {
                        anim.Play();
                    }

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }
                    

                    imgFrame.sprite = GameManager.Instance.frameSpr[1];

                    // The loop reads nine entries, so silver must hold at least nine.
                    for (int i = 0; i < 9; i++)
                    {
                        if (dataZiggProduct.silver[i] == 1)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[2];
                            count--;
                        }
                        else
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[1];
                        }

                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }
                    }

                    if (count == 0)
                    {
                        
                        if (imgFrame.gameObject.activeSelf == true)
                            imgFrame.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!imgFrame.gameObject.activeSelf)
                            imgFrame.gameObject.SetActive(true);
                    }

                    // Cells 9 and up are hidden so a grid left at 4x4 shows only nine.
                    for (int i = 9; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[1];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[1]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
                // Tier 3 is tier 2 one step up: it reads the gold flags, paints filled cells
                // frameColor[3] and empty cells and the background frameColor[2], and shows boost
                // StartBootsQuality[2].
                case 3: /* Gold */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 3, rect.rect.height / 3);
                    if (anim != null)
                    {
                        anim.Play();
                    }

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    imgFrame.sprite = GameManager.Instance.frameSpr[1];

                    for (int i = 0; i < 9; i++)
                    {
                        // As with silver, only an entry equal to 1 counts as filled, and gold must
                        // hold at least nine entries.
                        if (dataZiggProduct.gold[i] == 1)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[3];
                            count--;
                        }
                        else
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[2];
                        }

                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }
                    }

                    if (count == 0)
                    {
                        
                        if (imgFrame.gameObject.activeSelf == true)
                            imgFrame.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!imgFrame.gameObject.activeSelf)
                            imgFrame.gameObject.SetActive(true);
                    }

                    for (int i = 9; i < imgColor.Length; i++)
                    {
                        if (imgColor[i].gameObject.activeSelf == true)
                        {
                            imgColor[i].gameObject.SetActive(false);
                        }
                    }

                    imgBg.color = GameManager.Instance.frameColor[2];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[2]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
                // Tier 4 switches to frameSpr[2] and a 4x4 grid read from blue. Filled cells take
                // frameColor[4], and empty cells and the background take frameColor[3].
                case 4: /* Diamond */

                    gridLayout.cellSize = new Vector2(rect.rect.width / 4, rect.rect.height / 4);
                    

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    if (anim != null)
                    {
                        anim.Play();
                    }

                    imgFrame.sprite = GameManager.Instance.frameSpr[2];

                    // Sixteen entries of blue are read and all sixteen cells shown, so no later
                    // cells need hiding.
                    for (int i = 0; i < 16; i++)
                    {
                        if (dataZiggProduct.blue[i] == 1)
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[4];
                            count--;
                        }
                        else
                        {
                            imgColor[i].color = GameManager.Instance.frameColor[3];
                        }

                        if (!imgColor[i].gameObject.activeSelf)
                        {
                            imgColor[i].gameObject.SetActive(true);
                        }
                    }

                    if (count == 0)
                    {
                        
                        if (imgFrame.gameObject.activeSelf == true)
                            imgFrame.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (!imgFrame.gameObject.activeSelf)
                            imgFrame.gameObject.SetActive(true);
                    }

                    imgBg.color = GameManager.Instance.frameColor[3];

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }


                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.StartBootsQuality[3]) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }

                    break;
                // Indices other than 0 to 4 keep frameSpr[2] and the 4x4 grid, but swap the flag
                // array and colours by parity.
                default:

                    gridLayout.cellSize = new Vector2(rect.rect.width / 4, rect.rect.height / 4);
                    if (anim != null)
                    {
                        anim.Play();
                    }

                    if (objLock.activeSelf == true)
                    {
                        objLock.SetActive(false);
                    }

                    imgFrame.sprite = GameManager.Instance.frameSpr[2];

                    // Odd indices read blue1, paint filled cells frameColor[5] and empty ones and
                    // the background frameColor[4]. For example, index 5 with blue1[0] == 1 shows
                    // cell 0 in frameColor[5] on a frameColor[4] card.
                    if (dataZiggProduct.index % 2 == 1)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            if (dataZiggProduct.blue1[i] == 1)
                            {
                                imgColor[i].color = GameManager.Instance.frameColor[5];
                                count--;
                            }
                            else
                            {
                                imgColor[i].color = GameManager.Instance.frameColor[4];
                            }

                            if (!imgColor[i].gameObject.activeSelf)
                            {
                                imgColor[i].gameObject.SetActive(true);
                            }
                        }

                        if (count == 0)
                        {
                            
                            if (imgFrame.gameObject.activeSelf == true)
                                imgFrame.gameObject.SetActive(false);
                        }
                        else
                        {
                            if (!imgFrame.gameObject.activeSelf)
                                imgFrame.gameObject.SetActive(true);
                        }
                        imgBg.color = GameManager.Instance.frameColor[4];
                    }
                    else
                    {
                        // Even indices, and negative odd ones since -1 % 2 is -1 in C#, read the
                        // tier-4 array blue, with filled cells in frameColor[4] on a frameColor[5]
                        // card.
                        for (int i = 0; i < 16; i++)
                        {
                            if (dataZiggProduct.blue[i] == 1)
                            {
                                imgColor[i].color = GameManager.Instance.frameColor[4];
                                count--;
                            }
                            else
                            {
                                imgColor[i].color = GameManager.Instance.frameColor[5];
                            }

                            if (!imgColor[i].gameObject.activeSelf)
                            {
                                imgColor[i].gameObject.SetActive(true);
                            }
                        }

                        if (count == 0)
                        {
                            
                            if (imgFrame.gameObject.activeSelf == true)
                                imgFrame.gameObject.SetActive(false);
                        }
                        else
                        {
                            if (!imgFrame.gameObject.activeSelf)
                                imgFrame.gameObject.SetActive(true);
                        }
                        imgBg.color = GameManager.Instance.frameColor[5];
                    }

                    for (int i = 0; i < GameManager.Instance.baseProducts.Length; i++)
                    {
                        if (dataZiggProduct.idProduct == GameManager.Instance.baseProducts[i].idProduct)
                        {
                            imgAva.sprite = GameManager.Instance.baseProducts[i].defaultGroundSpr;
                            imgAva.SetNativeSize();
                            indexProduct = i;
                            break;
                        }
                    }

                    // Same linear boost as the other overload: index 6 gives baseBoots +
                    // speedBoots, and index 5 gives baseBoots.
                    txtBoots.text = GameManager.Instance.GetTextUnit(GameManager.Instance.baseBoots + (dataZiggProduct.index - 5) * GameManager.Instance.speedBoots) + "%";

                    if (!txtObj.activeSelf)
                    {
                        txtObj.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Nothing happens while the last Init had no data. Index 0 is ignored. Profit is
    /// reduced without any check against the price, so it can go negative.
    /// </summary>
    public void ClickMe()
    {
        if (shownProduct == null)
            return;

        // The tier checked is shownProduct.index, the data's own index. A card filled by
        // Init(data, index) with a different index argument is therefore gated by the data's
        // value.
        if (shownProduct.index > 0)
        {
            // The price is picked by the indexGround of the product found by the last Init. The
            // same indexGround then picks the productControl entry whose PlantCallBack receives
            // that product.
            GameManager.Instance.Profit -= GameManager.Instance.priceUnlock[GameManager.Instance.baseProducts[indexProduct].indexGround];
            GameManager.Instance.productControl[GameManager.Instance.baseProducts[indexProduct].indexGround].PlantCallBack(GameManager.Instance.baseProducts[indexProduct]);
            // After planting, the gameplay UI objects are shown and only then is the chooser
            // closed.
            GameManager.Instance.uIControl.obj.SetActive(true);
            GameManager.Instance.uIControl.gameplayObj.SetActive(true);
            GameManager.Instance.choseProductControl.Close();
        }
    }
}
