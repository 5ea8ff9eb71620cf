/*
 * Picks which timed sale offer the player sees and opens its panel, and grants one-off rewards for
 * visiting social pages. The choice lives in dataConfig: indexSale names the offer, idProfitsSale
 * holds the product that some offers carry, and firstTime and timeShowSale are the timestamps that
 * pace re-rolls. Both CallSale overloads re-roll only on the first run or once two hours have
 * passed since timeShowSale. They show saleBt only when indexTur is above 9 and then open the
 * chosen panel, while GetNewSale re-rolls at once without opening one. During the first day the
 * pick depends on scaleSun, scaleCloud and scaleLoa; after that it is drawn from the offers the
 * player still qualifies for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Purchasing;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Shared handle to the game manager. GetOffline reaches every game call through
    /// GameManager.Instance, so those calls throw while this is null.
    /// </summary>
    public static GameManager Instance = null;
    public enum StateGame
    {
        normal, upgrade, reset, high
    };
    public enum StateUpgrade
    {
        one, ten, max
    };
    /// <summary>
    /// The members run K, M, B, T, then three groups of two-letter names. Their declaration order
    /// fixes their integer values, so inserting or reordering a member shifts the value of every
    /// later one.
    /// </summary>
    private enum UnitString
    {
        K, M, B, T,
        aa, bb, cc, dd, ee, ff, gg, hh, ii, jj, kk, ll, mm, nn, oo, pp, qq, rr, ss, tt, uu, vv, ww, xx, yy, zz,
        Aa, Ab, Ac, Ad, Ae, Af, Ag, Ah, Ai, Aj, Ak, Al, Am, An, Ao, Ap, Aq, Ar, As, At, Au, Av, Aw, Ax, Ay, Az,
        AA, BB, CC, DD, EE, FF, GG, HH, II, JJ, KK, LL, MM, NN, OO, PP, QQ, RR, SS, TT, UU, VV, WW, XX, YY, ZZ
    };

    /// <summary>
    /// Re-rolls the offer if one is due, then sets the sale button's visibility; with show true it
    /// also opens the chosen panel. Returns false when no offer qualifies or indexTur is 9 or
    /// below. Otherwise it returns true, even when show is false or indexSale matches no panel
    /// case. GetOffline.Close uses a false result to call CloseGetOffLine instead.
    /// </summary>
    public bool CallSale(bool show)
    {
        // An empty firstTime marks the very first call. Both timestamps are stamped with the same
        // moment, so the two-hour re-roll clock and the one-day clock start together.
        if (dataConfig.firstTime == string.Empty)
        {
            dataConfig.firstTime = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
            // Unity's integer Range excludes its maximum, so the first offer is 0, 1 or 2 with
            // equal odds.
            dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
            if (dataConfig.indexSale == 2)
            {
                dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
            }
        }
        else if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.timeShowSale)).TotalHours >= 2)
        {
            // timeShowSale is restamped before the pick. The next re-roll therefore waits a
            // further two hours even if this call returns early because no offer qualifies.
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
            // Once a day has passed since firstTime, the pick is drawn from checkSale, a list of
            // offer indexes the player still qualifies for.
            if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.firstTime)).TotalDays >= 1)
            {
                // An index can appear more than once, which raises its odds. Example: scaleSun,
                // scaleCloud and scaleLoa all 2, listLock empty, indexOpenLastGround below 5 and
                // buyMonthPack true give the list [1, 0, 0], so offer 0 comes up two times in
                // three.
                List<int> checkSale = new List<int>();

                // 0
                if (dataConfig.scaleSun == 2)
                {
                    checkSale.Add(1);
                }
                // 1
                if (dataConfig.scaleCloud == 2)
                {
                    checkSale.Add(0);
                }
                // 2
                if (dataConfig.scaleLoa == 2)
                {
                    checkSale.Add(0);
                }
                // 3
                if (listLock.Count > 0)
                {
                    // Offer 2 becomes a candidate only when listLock has entries, so on this path
                    // the listLock draw in the switch below has an element to index.
                    checkSale.Add(2);
                }
                // 4
                if (dataConfig.indexOpenLastGround >= 5)
                {
                    // From indexOpenLastGround 5 upward, offers 4 and 5 are always added, since
                    // their blocks carry no condition. Offer 3 is added only while SunRain100 is
                    // false.
                    if (!dataConfig.SunRain100)
                    {
                        checkSale.Add(3);
                    }
                    // 5
                    {
                        checkSale.Add(4);
                    }
                    // 6
                    {
                        checkSale.Add(5);
                    }
                }
                // 7
                if (!dataConfig.buyMonthPack)
                {
                    checkSale.Add(6);
                }
                // With no candidates the button is hidden and false is returned before the
                // indexTur check; indexSale keeps its previous value.
                if (checkSale.Count == 0)
                {
                    uIControl.saleBt.SetActive(false);
                    return false;
                }
                else
                {
                    dataConfig.indexSale = checkSale[UnityEngine.Random.Range(0, checkSale.Count)];
                }

            }
            else if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
            {
                // First-day path when all three scales are 2: offers 0, 1 and 2 with equal odds.
                dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
            }
            else if (dataConfig.scaleSun == 2)
            {
                // scaleSun is 2 but the three scales are not all 2: Range(1, 3) yields offer 1 or
                // 2.
                dataConfig.indexSale = UnityEngine.Random.Range(1, 3);
            }
            else
            {
                if (dataConfig.scaleCloud == 2)
                {
                    dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
                    if (dataConfig.indexSale == 1)
                    {
                        dataConfig.indexSale = 0;
                    }
                }
                else
                {
                    dataConfig.indexSale = 2;
                }
                // This scaleLoa test sets indexSale last, so it decides the branch's result. At 2
                // a roll of 1 maps to 0, leaving offer 0 two chances in three and offer 2 one;
                // otherwise the offer is 2.
                if (dataConfig.scaleLoa == 2)
                {
                    dataConfig.indexSale = UnityEngine.Random.Range(0, 3);
                    if (dataConfig.indexSale == 1)
                    {
                        dataConfig.indexSale = 0;
                    }
                }
                else
                {
                    dataConfig.indexSale = 2;
                }
            }

            // Attaches a product to the offers that need one. The other cases leave idProfitsSale
            // as it was.
            switch (dataConfig.indexSale)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    // Tiered draw for offer 5. Legendary wins 1 in 4. Otherwise rare wins 1 in 3
                    // of the remaining 3/4, which is 1/4 overall. Otherwise common and uncommon
                    // split the rest evenly, 1/4 each overall.
                    if (UnityEngine.Random.Range(0, 4) == 0)
                    {
                        dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 3) == 0)
                    {
                        dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
                    }
                    else
                    {
                        dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
                    }
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
                default:
                    break;
            }



        }

        // The indexTur gate runs after the pick, so the chosen offer and the new timestamps are
        // kept even when the button stays hidden and false is returned.
        if (dataConfig.indexTur <= 9)
        {
            uIControl.saleBt.SetActive(false);
            return false;
        }
        if (!uIControl.saleBt.activeSelf)
        {
            uIControl.saleBt.SetActive(true);
        }


        // With show false the method stops here, having only updated the button. A caller can
        // refresh the sale state this way without opening a panel.
        if (show)
        {
            ChangeActiveAnimationProduct(false);
            if (uIControl.obj.activeSelf)
            {
                uIControl.obj.SetActive(false);
            }
            if (!uIControl.gameplayObj.activeSelf)
            {
                uIControl.gameplayObj.SetActive(true);
            }
            // Each offer's panel prefab is instantiated once under uIControl's transform and
            // cached in its saleNScripts field. Later calls reuse it, re-running Init and starting
            // another countdown. Offers 2 and 5 pass idProfitsSale to Init.
            switch (dataConfig.indexSale)
            {
                case 0:
                    if (sale0Scripts == null)
                    {
                        sale0Scripts = Instantiate(sale0, uIControl.transform).GetComponent<Sale0>();
                    }
                    sale0Scripts.Init();
                    // StartCoroutine is called on the game manager, so the countdown coroutine
                    // belongs to this component rather than to the panel object.
                    StartCoroutine(sale0Scripts.CountDownTimeSale());
                    break;
                case 1:
                    if (sale1Scripts == null)
                    {
                        sale1Scripts = Instantiate(sale1, uIControl.transform).GetComponent<Sale1>();
                    }
                    sale1Scripts.Init();
                    StartCoroutine(sale1Scripts.CountDownTimeSale());
                    break;
                case 2:
                    if (sale2Scripts == null)
                    {
                        sale2Scripts = Instantiate(sale2, uIControl.transform).GetComponent<Sale2>();
                    }
                    sale2Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale2Scripts.CountDownTimeSale());
                    break;
                case 3:
                    if (sale3Scripts == null)
                    {
                        sale3Scripts = Instantiate(sale3, uIControl.transform).GetComponent<Sale3>();
                    }
                    sale3Scripts.Init();
                    StartCoroutine(sale3Scripts.CountDownTimeSale());
                    break;
                case 4:
                    if (sale4Scripts == null)
                    {
                        sale4Scripts = Instantiate(sale4, uIControl.transform).GetComponent<Sale4>();
                    }
                    sale4Scripts.Init();
                    StartCoroutine(sale4Scripts.CountDownTimeSale());
                    break;
                case 5:
                    if (sale5Scripts == null)
                    {
                        sale5Scripts = Instantiate(sale5, uIControl.transform).GetComponent<Sale5>();
                    }
                    sale5Scripts.Init(dataConfig.idProfitsSale);
                    StartCoroutine(sale5Scripts.CountDownTimeSale());
                    break;
                case 6:
                    if (sale6Scripts == null)
                    {
                        sale6Scripts = Instantiate(sale6, uIControl.transform).GetComponent<Sale6>();
                    }
                    sale6Scripts.Init();
                    StartCoroutine(sale6Scripts.CountDownTimeSale());
                    break;
                case 7:
                    if (sale7Scripts == null)
                    {
                        sale7Scripts = Instantiate(sale7, uIControl.transform).GetComponent<Sale7>();
                    }
                    sale7Scripts.Init();
                    StartCoroutine(sale7Scripts.CountDownTimeSale());
                    break;
                case 8:
                    if (sale8Scripts == null)
                    {
                        sale8Scripts = Instantiate(sale8, uIControl.transform).GetComponent<Sale8>();
                    }
                    sale8Scripts.Init();
                    StartCoroutine(sale8Scripts.CountDownTimeSale());
                    break;
                case 9:
                    if (sale9Scripts == null)
                    {
                        sale9Scripts = Instantiate(sale9, uIControl.transform).GetComponent<Sale9>();
                    }
                    sale9Scripts.Init();
                    StartCoroutine(sale9Scripts.CountDownTimeSale());
                    break;
                case 10:
                    if (sale10Scripts == null)
                    {
                        sale10Scripts = Instantiate(sale10, uIControl.transform).GetComponent<Sale10>();
                    }
                    sale10Scripts.Init();
                    StartCoroutine(sale10Scripts.CountDownTimeSale());
                    break;
                default:
                    break;
            }
        }
        return true;
    }


    /// <summary>
    /// Button-handler variant. It logs the click with the current indexSale before any re-roll and
    /// draws from a wider offer set that includes 7 to 10. Unless no offer qualifies or indexTur is
    /// 9 or below, it always opens the panel.
    /// </summary>
    public void CallSale()
    {
        // The index logged is the offer on display at the click, because any re-roll happens after
        // this call. The second argument is the "icon" PlayerPrefs string.
        LogEventClickButtonSale(dataConfig.indexSale.ToString(), PlayerPrefs.GetString("icon"));

        if (dataConfig.firstTime == string.Empty)
        {
            dataConfig.firstTime = WriteTimestamp(UnbiasedTime.Instance.Now());
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
            // Range(0, 100) gives 100 values, and each remainder mod 4 occurs 25 times. Rolls 0, 1
            // and 2 become those offers and roll 3 becomes offer 10, one chance in four each.
            int randSale = UnityEngine.Random.Range(0, 100) % 4;
            if (randSale < 3)
            {
                dataConfig.indexSale = randSale;
                if (dataConfig.indexSale == 2)
                {
                    dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
                }
            }
            else
            {
                dataConfig.indexSale = 10;
            }

        }
        else if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.timeShowSale)).TotalHours >= 2)
        {
            dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());

            if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.firstTime)).TotalDays >= 1)
            {

                // Unlike CallSale(bool), scaleLoa at 2 adds offer 10 rather than a second 0.
                // Offers 9 (indexOpenLastGround 9 or more), 7 (x5Offline false) and 8 (buyFullAds
                // false) can also join the list.
                List<int> checkSale = new List<int>();

                // 0
                if (dataConfig.scaleSun == 2)
                {
                    checkSale.Add(1);
                }
                // 1
                if (dataConfig.scaleCloud == 2)
                {
                    checkSale.Add(0);
                }
                // 2
                if (dataConfig.scaleLoa == 2)
                {
                    checkSale.Add(10);
                }
                // 3
                if (listLock.Count > 0)
                {
                    checkSale.Add(2);
                }
                // 4
                if (dataConfig.indexOpenLastGround >= 5)
                {
                    // 4
                    if (!dataConfig.SunRain100)
                    {
                        checkSale.Add(3);
                    }
                    // 5
                    {
                        checkSale.Add(4);
                    }
                    // 6
                    {
                        checkSale.Add(5);
                    }
                }
                // 7
                if (dataConfig.indexOpenLastGround >= 9)
                {
                    checkSale.Add(9);
                }
                // 8
                if (!dataConfig.buyMonthPack)
                {
                    checkSale.Add(6);
                }
                // 9
                if (!dataConfig.x5Offline)
                {
                    checkSale.Add(7);
                }
                // 10
                if (!dataConfig.buyFullAds)
                {
                    checkSale.Add(8);
                }


                // Returning here leaves the button hidden and no panel opened, with timeShowSale
                // already restamped.
                if (checkSale.Count == 0)
                {
                    uIControl.saleBt.SetActive(false);
                    return;
                }
                else
                {
                    dataConfig.indexSale = checkSale[UnityEngine.Random.Range(0, checkSale.Count)];
                }
            }
            else
            {

                if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
                {
                    // Remainders mod 4 over 0..99 are even: offers 0, 1, 2 and 10 each get 25
                    // chances in 100.
                    int randomSale = UnityEngine.Random.Range(0, 100) % 4;
                    if (randomSale < 3)
                    {
                        dataConfig.indexSale = randomSale;
                    }
                    else
                    {
                        dataConfig.indexSale = 10;
                    }
                }
                else if (dataConfig.scaleCloud == 4)
                {
                    // 2 2 0 0
                    if (dataConfig.scaleLoa == 4 || dataConfig.scaleSun == 4)
                    {
                        // 2 2 4 4 or 2 2 4 0 or 2 2 0 4
                        if (dataConfig.scaleLoa == 4)
                        {
                            // 2 2 4 4 or 2 2 4 0
                            int randomSale = UnityEngine.Random.Range(0, 100) % 2;
                            // 0..99 holds 50 even and 50 odd values, so offers 2 and 1 have equal
                            // odds.
                            if (randomSale == 0)
                            {
                                dataConfig.indexSale = 2;
                            }
                            else
                            {
                                dataConfig.indexSale = 1;
                            }
                        }
                        else
                        {
                            // 2 2 4 4 or 2 2 0 4
                            int randomSale = UnityEngine.Random.Range(0, 100) % 2;
                            if (randomSale == 0)
                            {
                                dataConfig.indexSale = 2;
                            }
                            else
                            {
                                dataConfig.indexSale = 10;
                            }
                        }
                    }
                    else // 2 2 0 0
                    {
                        // Remainders mod 3 over 0..99 are uneven: 0 occurs 34 times, 1 and 2 occur
                        // 33 times each. Offers 1, 2 and 10 therefore get 34, 33 and 33 chances in
                        // 100.
                        int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                        if (randomSale < 2)
                        {
                            dataConfig.indexSale = randomSale + 1;
                        }
                        else
                        {
                            dataConfig.indexSale = 10;
                        }
                    }
                }
                else if (dataConfig.scaleLoa == 4)
                {
                    // 4 2 2 2 or 4 2 0 2 or 4 0 2 2 or 4 0 0 2
                    if (dataConfig.scaleSun == 2)
                    {
                        // 4 2 2 2 or 4 2 0 2
                        int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                        // The same mod 3 spread gives offers 0, 1 and 2 chances of 34, 33 and 33
                        // in 100.
                        dataConfig.indexSale = randomSale;
                    }
                    else
                    {
                        // 4 0 0 2 or 4 0 2 2
                        dataConfig.indexSale = 2;
                    }
                }
                else
                {
                    // 0 2 2 2 or 0 2 2 0 or 0 2 0 2 or 0 0 2 2 or 0 2 0 0 or 0 0 2 0 or 0 0 0 2 or 0 0 0 0
                    int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                    // Roll 1 becomes offer 10, so offers 0, 10 and 2 get 34, 33 and 33 chances in
                    // 100.
                    if (randomSale == 1)
                    {
                        dataConfig.indexSale = 10;
                    }
                    else
                    {
                        dataConfig.indexSale = randomSale;
                    }
                }
            }

            // Same product attachment as in CallSale(bool). Offer 10 needs no product and falls to
            // default.
            switch (dataConfig.indexSale)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    if (UnityEngine.Random.Range(0, 4) == 0)
                    {
                        dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 3) == 0)
                    {
                        dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
                    }
                    else if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
                    }
                    else
                    {
                        dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
                    }
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                default:
                    break;
            }



        }

        // As in CallSale(bool), the indexTur gate follows the pick, so the saved offer survives
        // even when the button stays hidden.
        if (dataConfig.indexTur <= 9)
        {
            uIControl.saleBt.SetActive(false);
            return;
        }

        if (!uIControl.saleBt.activeSelf)
        {
            uIControl.saleBt.SetActive(true);
        }

        ChangeActiveAnimationProduct(false);
        if (uIControl.obj.activeSelf)
        {
            uIControl.obj.SetActive(false);
        }
        if (!uIControl.gameplayObj.activeSelf)
        {
            uIControl.gameplayObj.SetActive(true);
        }
        // Uses the same lazily created, cached panels as CallSale(bool), here with no show flag to
        // skip opening.
        switch (dataConfig.indexSale)
        {
            case 0:
                if (sale0Scripts == null)
                {
                    sale0Scripts = Instantiate(sale0, uIControl.transform).GetComponent<Sale0>();
                }
                sale0Scripts.Init();
                StartCoroutine(sale0Scripts.CountDownTimeSale());
                break;
            case 1:
                if (sale1Scripts == null)
                {
                    sale1Scripts = Instantiate(sale1, uIControl.transform).GetComponent<Sale1>();
                }
                sale1Scripts.Init();
                StartCoroutine(sale1Scripts.CountDownTimeSale());
                break;
            case 2:
                if (sale2Scripts == null)
                {
                    sale2Scripts = Instantiate(sale2, uIControl.transform).GetComponent<Sale2>();
                }
                sale2Scripts.Init(dataConfig.idProfitsSale);
                StartCoroutine(sale2Scripts.CountDownTimeSale());
                break;
            case 3:
                if (sale3Scripts == null)
                {
                    sale3Scripts = Instantiate(sale3, uIControl.transform).GetComponent<Sale3>();
                }
                sale3Scripts.Init();
                StartCoroutine(sale3Scripts.CountDownTimeSale());
                break;
            case 4:
                if (sale4Scripts == null)
                {
                    sale4Scripts = Instantiate(sale4, uIControl.transform).GetComponent<Sale4>();
                }
                sale4Scripts.Init();
                StartCoroutine(sale4Scripts.CountDownTimeSale());
                break;
            case 5:
                if (sale5Scripts == null)
                {
                    sale5Scripts = Instantiate(sale5, uIControl.transform).GetComponent<Sale5>();
                }
                sale5Scripts.Init(dataConfig.idProfitsSale);
                StartCoroutine(sale5Scripts.CountDownTimeSale());
                break;
            case 6:
                if (sale6Scripts == null)
                {
                    sale6Scripts = Instantiate(sale6, uIControl.transform).GetComponent<Sale6>();
                }
                sale6Scripts.Init();
                StartCoroutine(sale6Scripts.CountDownTimeSale());
                break;
            case 7:
                if (sale7Scripts == null)
                {
                    sale7Scripts = Instantiate(sale7, uIControl.transform).GetComponent<Sale7>();
                }
                sale7Scripts.Init();
                StartCoroutine(sale7Scripts.CountDownTimeSale());
                break;
            case 8:
                if (sale8Scripts == null)
                {
                    sale8Scripts = Instantiate(sale8, uIControl.transform).GetComponent<Sale8>();
                }
                sale8Scripts.Init();
                StartCoroutine(sale8Scripts.CountDownTimeSale());
                break;
            case 9:
                if (sale9Scripts == null)
                {
                    sale9Scripts = Instantiate(sale9, uIControl.transform).GetComponent<Sale9>();
                }
                sale9Scripts.Init();
                StartCoroutine(sale9Scripts.CountDownTimeSale());
                break;
            case 10:
                if (sale10Scripts == null)
                {
                    sale10Scripts = Instantiate(sale10, uIControl.transform).GetComponent<Sale10>();
                }
                sale10Scripts.Init();
                StartCoroutine(sale10Scripts.CountDownTimeSale());
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Forces a re-roll now. It restamps timeShowSale without checking the two-hour gap or an empty
    /// firstTime and follows the same candidate and odds rules as CallSale(). It opens no panel; an
    /// empty candidate list hides saleBt and leaves indexSale unchanged.
    /// </summary>
    public void GetNewSale()
    {
        dataConfig.timeShowSale = WriteTimestamp(UnbiasedTime.Instance.Now());
        // The day test still reads firstTime, so during the first day the scale-based branches
        // below decide the pick.
        if (UnbiasedTime.Instance.Now().Subtract(ReadTimestamp(dataConfig.firstTime)).TotalDays >= 1)
        {

            List<int> checkSale = new List<int>();

            // 0
            if (dataConfig.scaleSun == 2)
            {
                checkSale.Add(1);
            }
            // 1
            if (dataConfig.scaleCloud == 2)
            {
                checkSale.Add(0);
            }
            // 2
            if (dataConfig.scaleLoa == 2)
            {
                checkSale.Add(10);
            }
            // 3
            if (listLock.Count > 0)
            {
                checkSale.Add(2);
            }
            // 4
            if (dataConfig.indexOpenLastGround >= 5)
            {
                if (!dataConfig.SunRain100)
                {
                    checkSale.Add(3);
                }
                // 5
                {
                    checkSale.Add(4);
                }
                // 6
                {
                    checkSale.Add(5);
                }
            }
            // 7
            if (dataConfig.indexOpenLastGround >= 9)
            {
                checkSale.Add(9);
            }
            // 8
            if (!dataConfig.buyMonthPack)
            {
                checkSale.Add(6);
            }
            // 9
            if (!dataConfig.x5Offline)
            {
                checkSale.Add(7);
            }
            // 10
            if (!dataConfig.buyFullAds)
            {
                checkSale.Add(8);
            }


            if (checkSale.Count == 0)
            {
                uIControl.saleBt.SetActive(false);
                return;
            }
            else
            {
                dataConfig.indexSale = checkSale[UnityEngine.Random.Range(0, checkSale.Count)];
            }
        }
        else
        {
            if (dataConfig.scaleSun == 2 && dataConfig.scaleCloud == 2 && dataConfig.scaleLoa == 2)
            {
                int randomSale = UnityEngine.Random.Range(0, 100) % 4;
                if (randomSale < 3)
                {
                    dataConfig.indexSale = randomSale;
                }
                else
                {
                    dataConfig.indexSale = 10;
                }
            }
            else if (dataConfig.scaleCloud == 4)
            {
                // 2 2 0 0
                if (dataConfig.scaleLoa == 4 || dataConfig.scaleSun == 4)
                {
                    // 2 2 4 4 or 2 2 4 0 or 2 2 0 4
                    if (dataConfig.scaleLoa == 4)
                    {
                        // 2 2 4 4 or 2 2 4 0
                        int randomSale = UnityEngine.Random.Range(0, 100) % 2;
                        if (randomSale == 0)
                        {
                            dataConfig.indexSale = 2;
                        }
                        else
                        {
                            dataConfig.indexSale = 1;
                        }
                    }
                    else
                    {
                        // 2 2 4 4 or 2 2 0 4
                        int randomSale = UnityEngine.Random.Range(0, 100) % 2;
                        if (randomSale == 0)
                        {
                            dataConfig.indexSale = 2;
                        }
                        else
                        {
                            dataConfig.indexSale = 10;
                        }
                    }
                }
                else
                {
                    // 2 2 0 0
                    int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                    if (randomSale < 2)
                    {
                        dataConfig.indexSale = randomSale + 1;
                    }
                    else
                    {
                        dataConfig.indexSale = 10;
                    }

                }
            }
            else if (dataConfig.scaleLoa == 4)
            {
                // 4 2 2 2 or 4 2 0 2 or 4 0 2 2 or 4 0 0 2
                if (dataConfig.scaleSun == 2)
                {
                    // 4 2 2 2 or 4 2 0 2
                    int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                    dataConfig.indexSale = randomSale;
                }
                else
                {
                    // 4 0 0 2 or 4 0 2 2
                    dataConfig.indexSale = 2;
                }
            }
            else
            {
                // 0 2 2 2 or 0 2 2 0 or 0 2 0 2 or 0 0 2 2 or 0 2 0 0 or 0 0 2 0 or 0 0 0 2 or 0 0 0 0
                int randomSale = UnityEngine.Random.Range(0, 100) % 3;
                if (randomSale == 1)
                {
                    dataConfig.indexSale = 10;
                }
                else
                {
                    dataConfig.indexSale = randomSale;
                }
            }
        }

        // Refreshes idProfitsSale for offers 2 and 5, so the next CallSale shows the new product.
        // Offer 10 falls to default.
        switch (dataConfig.indexSale)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                dataConfig.idProfitsSale = listLock[UnityEngine.Random.Range(0, listLock.Count)].idProduct;
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                if (UnityEngine.Random.Range(0, 4) == 0)
                {
                    dataConfig.idProfitsSale = listLegendary[UnityEngine.Random.Range(0, listLegendary.Count)].idProduct;
                }
                else if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    dataConfig.idProfitsSale = listRare[UnityEngine.Random.Range(0, listRare.Count)].idProduct;
                }
                else if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    dataConfig.idProfitsSale = listComon[UnityEngine.Random.Range(0, listComon.Count)].idProduct;
                }
                else
                {
                    dataConfig.idProfitsSale = listUnComon[UnityEngine.Random.Range(0, listUnComon.Count)].idProduct;
                }
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            default:
                break;
        }

    }
    public void showRate()
    {
        popupRate.SetActive(true);
    }

    /// <summary>
    /// Spawns six coins at the mission image one tenth of a second apart, so the last appears half
    /// a second after the first.
    /// </summary>
    IEnumerator runInitCoin()
    {
        for (int i = 0; i < 6; i++)
        {
            InitCoin(uIControl.missionImg.gameObject.transform);
            yield return new WaitForSeconds(0.1f);
        }
    }






    /// <summary>
    /// One-time reward. PlayerPrefs.GetInt returns 0 for a missing key, so the first call opens the
    /// share page, sets "shareFB" to 1, adds 30 to Gem and to CashEarn, spawns gem effects and
    /// hides the button. Later calls only open the page.
    /// </summary>
    public void shareFB()
    {
        if (PlayerPrefs.GetInt("shareFB") == 0)
        {
            Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https%3A//play.google.com/store/apps/details?id=com.example.idlegame");
            PlayerPrefs.SetInt("shareFB", 1);
            Gem += 30;
            CashEarn += 30;
            // i runs from 0 through 6 inclusive, spawning seven gem effects.
            for (int i = 0; i <= 6; i++)
            {
                InitGem(btnShareFB.transform);
            }
            btnShareFB.SetActive(false);
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https%3A//play.google.com/store/apps/details?id=com.example.idlegame");
        }
    }
    /// <summary>
    /// Same one-time pattern as shareFB, keyed on "subYoutube" and the channel page. It grants the
    /// same 30 Gem and CashEarn and the same seven effects.
    /// </summary>
    public void yotube()
    {
        if (PlayerPrefs.GetInt("subYoutube") == 0)
        {
            Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
            PlayerPrefs.SetInt("subYoutube", 1);
            Gem += 30;
            CashEarn += 30;
            for (int i = 0; i <= 6; i++)
            {
                InitGem(btnYoutube.transform);
            }
            btnYoutube.SetActive(false);
        }
        else
        {
            Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
        }
    }
}
