/*
 * Fills one shop entry and buys it. The Init overload taking an index reads a gold entry from
 * listGroundData.structItemList or a seed entry from itemSeedList, builds the description from the
 * BaseItem template and sets the currency icon and frame. The overload without an index shows a
 * gem or in-app offer straight from the BaseItem and clears structItem. Both finish with
 * CheckPrice, which enables or greys the button by comparing structItem.price with Profit or Seed,
 * and OnEnable runs it again. Buy acts on the currency stored in stateBase and sends the purchase
 * to GameManager or IapControl.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ItemShopItem : MonoBehaviour
{
    public Image avaImg, coinImg, farmeImg, btImg;
    //coin 0 gold ; 1 seed; 2 gem
    //farme 0 gold; 1 seed; 2 gem

    public Text desTxt, priceTxt;
    /// <summary>
    /// Assigned only by the index overload for gold and seed; the BaseItem overload sets it to
    /// null, and CheckPrice then treats the entry as affordable.
    /// </summary>
    public StructItemList structItem;
    public Button bt;
    /// <summary>
    /// Set only by the BaseItem overload; Buy reads its basePrice, idTypeItem and name in the gem
    /// and iap branches.
    /// </summary>
    BaseItem baseItem;
    /// <summary>
    /// Currency chosen by the last Init call; it alone selects the branch Buy takes.
    /// </summary>
    BaseItem.State stateBase;

    /// <summary>
    /// Only the gold and seed states assign structItem here, so b supplies just the text template
    /// and the sprites. For any other state structItem keeps whatever value it already held.
    /// </summary>
    public void Init(int index, BaseItem b, BaseItem.State state)
    {
        switch (state)
        {
            case BaseItem.State.gold:
                structItem = GameManager.Instance.listGroundData.structItemList[index];
                coinImg.sprite = GameManager.Instance.uIControl.sprIconItmeShop[0];
                coinImg.SetNativeSize();
                farmeImg.sprite = GameManager.Instance.uIControl.sprFrameItemShop[0];
                break;
            case BaseItem.State.seed:
                structItem = GameManager.Instance.listGroundData.itemSeedList[index];
                coinImg.sprite = GameManager.Instance.uIControl.sprIconItmeShop[1];
                coinImg.SetNativeSize();
                farmeImg.sprite = GameManager.Instance.uIControl.sprFrameItemShop[1];
                break;
        }
        // The iap overload hides the coin icon, so a gold or seed entry turns it back on.
        if (!coinImg.gameObject.activeInHierarchy)
        {
            coinImg.gameObject.SetActive(true);

        }

        stateBase = state;
        string s = string.Empty;
        // Null only when state was neither gold nor seed and structItem was already null, for
        // example after a gem or iap Init; then only CheckPrice runs.
        if (structItem != null)
        {
            priceTxt.text = GameManager.Instance.GetTextUnit(structItem.price);
            // Descriptions are built by replacing the literal placeholders "Product" and "Value",
            // quotes included, in b.txtItem. For example, with structItem.value 3 every "Value"
            // becomes 3.
            switch (structItem.idItem)
            {
                //Nang suat
                case (int)StructItemList.IdItem.upSale:
                    // The product name is found through the ground slot structItem.index:
                    // listGroundData.data[index].idProduct is passed to GetBaseProduct.
                    desTxt.text = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).nameProduct);
                    avaImg.sprite =b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                //hut dat
                case (int)StructItemList.IdItem.speed:
                    desTxt.text = b.txtItem.Replace("\"Value\"", structItem.value.ToString());
                    avaImg.sprite = b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                // may hut
                case (int)StructItemList.IdItem.sale:
                    desTxt.text = b.txtItem.Replace("\"Value\"", structItem.value.ToString());
                    avaImg.sprite = b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                //sx

                case (int)StructItemList.IdItem.sxPro:
                    s = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).nameProduct);
                    desTxt.text = s.Replace("\"Value\"", structItem.value.ToString());
                    avaImg.sprite = b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                // This case ignores structItem.value and always writes 20 into the "Value"
                // placeholder.
                case (int)StructItemList.IdItem.sxPro20:
                    s = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).nameProduct);
                    desTxt.text = s.Replace("\"Value\"", "20");
                    avaImg.sprite = b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                //Boss Speed
                case (int)StructItemList.IdItem.bossSpeed:
                    desTxt.text = b.txtItem.Replace("\"Value\"", structItem.value.ToString());
                    // A value of 2 shows sprAva; any other value shows sprAvax3.
                    if(structItem.value == 2)
                    {
                        avaImg.sprite = b.sprAva;
                    }
                    else
                    {
                        avaImg.sprite = b.sprAvax3;
                    }
                    avaImg.SetNativeSize();
                    break;
                //Gold Sale
                case (int)StructItemList.IdItem.goldSale:
                    desTxt.text = b.txtItem.Replace("\"Value\"", structItem.value.ToString());
                    avaImg.sprite = b.sprAva;
                    avaImg.SetNativeSize();
                    break;
                //Details or Sale
                case (int)StructItemList.IdItem.detailssSale:
                    desTxt.text = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).nameProduct);
                    // Here the avatar is the product's defaultGroundSpr rather than b.sprAva.
                    avaImg.sprite = GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).defaultGroundSpr;
                    avaImg.SetNativeSize();
                    break;
                default:
                    // Ids below 15 find their ground through structItem.index. Ids of 15 and above
                    // derive it from the id itself as idItem - 16, so idItem 17 reads data[1] and
                    // idItem 16 reads data[0].
                    if (structItem.idItem < 15)
                    {
                        s = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).nameProduct);
                        desTxt.text = s.Replace("\"Value\"", structItem.value.ToString());
                        avaImg.sprite = GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[structItem.index].idProduct).defaultGroundSpr;
                        avaImg.SetNativeSize();
                    }
                    else
                    {
                        s = b.txtItem.Replace("\"Product\"", GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[(structItem.idItem - 15) -1].idProduct).nameProduct);
                        desTxt.text = s.Replace("\"Value\"", structItem.value.ToString());
                        avaImg.sprite = GameManager.Instance.GetBaseProduct(GameManager.Instance.listGroundData.data[(structItem.idItem - 15) - 1].idProduct).defaultGroundSpr;
                        avaImg.SetNativeSize();
                    }
                    break;
            }
        }
        // Runs last so the button state matches the price and balance just shown.
        CheckPrice();
    }

    /// <summary>
    /// Fills a gem or in-app offer from b alone. Any other state stores b and clears structItem but
    /// leaves stateBase and the visuals unchanged.
    /// </summary>
    public void Init(BaseItem b,BaseItem.State state) {
        baseItem = b;
        structItem = null;
        switch (state) {
            case BaseItem.State.gem:
                stateBase = BaseItem.State.gem;
                if (!coinImg.gameObject.activeInHierarchy) {
                    coinImg.gameObject.SetActive(true);

                }
                
                    // Index 2 is the gem icon and frame.
                    coinImg.sprite = GameManager.Instance.uIControl.sprIconItmeShop[2];
                    coinImg.SetNativeSize();
                farmeImg.sprite = GameManager.Instance.uIControl.sprFrameItemShop[2];

                switch (b.idTypeItem) {
                    case (int) TypeItemOffer.typeCoin:
                        // The gem price is shown as the raw number, not passed through GetTextUnit
                        // as gold and seed prices are.
                        priceTxt.text = b.basePrice.ToString();
                        // For coin offers the "Value" placeholder is filled with
                        // dataConfig.scaleProfitGem formatted by GetTextUnit.
                        desTxt.text = b.txtItem.Replace("\"Value\"", GameManager.Instance.GetTextUnit(GameManager.Instance.dataConfig.scaleProfitGem));
                        avaImg.sprite = b.sprAva;
                        avaImg.SetNativeSize();
                        break;
                    default:
                        priceTxt.text = b.basePrice.ToString();
                        desTxt.text = b.txtItem;
                        avaImg.sprite = b.sprAva;
                        avaImg.SetNativeSize();
                        break;
                }
                break;
            case BaseItem.State.iap:
                stateBase = BaseItem.State.iap;
               
                // Real-money offers have no in-game currency icon, and the price is shown as
                // basePrice prefixed by "$".
                if (coinImg.gameObject.activeInHierarchy)
                {
                    coinImg.gameObject.SetActive(false);

                }
                priceTxt.text = "$" + b.basePrice;
                desTxt.text = b.txtItem;
                avaImg.sprite = b.sprAva;
                avaImg.SetNativeSize();
                // Frame index 3 is used only for in-app offers.
                farmeImg.sprite = GameManager.Instance.uIControl.sprFrameItemShop[3];
                break;

        }
        CheckPrice();
    }

    /// <summary>
    /// Checks affordability again each time the entry becomes active, so the button reflects the
    /// balance at that moment.
    /// </summary>
    void OnEnable()
    {
        CheckPrice();
    }

    /// <summary>
    /// Returns whether the entry can be bought and styles the button to match: interactable, sprite
    /// 0, full-opacity coin and price alpha 255 when it can; not interactable, sprite 1, coin alpha
    /// 0.5 and price alpha 122 when it cannot. Only a gold structItem (price against Profit) or a
    /// seed structItem (price against Seed) can fail. For example, price 500 with Profit 499 greys
    /// the button and returns false.
    /// </summary>
    public bool CheckPrice()
    {
        // An inactive object skips the comparison and is left in the enabled style.
        if (gameObject.activeSelf)
        {
            if (structItem != null)
            {
                switch (structItem.state)
                {
                    case BaseItem.State.gold:
                        if (structItem.price <= GameManager.Instance.Profit)
                        {
                            bt.interactable = true;
                            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
                            coinImg.color = new Vector4(1, 1, 1, 1);
                            priceTxt.color = new Color32(62, 62, 62, 255);
                            return true;
                        }
                        else
                        {
                            bt.interactable = false;
                            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[1];
                            coinImg.color = new Vector4(1, 1, 1, 0.5f);
                            priceTxt.color = new Color32(62, 62, 62, 122);
                            return false;
                        }
                    case BaseItem.State.seed:
                        if (structItem.price <= GameManager.Instance.Seed)
                        {
                            bt.interactable = true;
                            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
                            coinImg.color = new Vector4(1, 1, 1, 1);
                            priceTxt.color = new Color32(62, 62, 62, 255);
                            return true;
                        }
                        else
                        {
                            bt.interactable = false;
                            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[1];
                            coinImg.color = new Vector4(1, 1, 1, 0.5f);
                            priceTxt.color = new Color32(62, 62, 62, 122);
                            return false;
                        }
                }
            }
            else {
                bt.interactable = true;
                btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
                coinImg.color = new Vector4(1, 1, 1, 1);
                priceTxt.color = new Color32(62, 62, 62, 255);
                return true;
            }
        }
        else
        {
            bt.interactable = true;
            btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
            coinImg.color = new Vector4(1, 1, 1, 1);
            priceTxt.color = new Color32(62, 62, 62, 255);
            return true;
        }
        // Reached when structItem.state is neither gold nor seed; such entries are treated as
        // affordable.
        bt.interactable = true;
        btImg.sprite = GameManager.Instance.uIControl.btShopSpr[0];
        coinImg.color = new Vector4(1, 1, 1, 1);
        priceTxt.color = new Color32(62, 62, 62, 255);
        return true;
    }

    /// <summary>
    /// Each branch checks the balance again before spending, so a call made while funds are short
    /// does nothing for gold and seed.
    /// </summary>
    public void Buy() {
        switch (stateBase) {
            case BaseItem.State.gold:
                if (structItem.price <= GameManager.Instance.Profit) {
                        GameManager.Instance.buyItemGold(structItem);
                        GameManager.Instance.audioControl.BuyGold();
                   
                }
                break;
            case BaseItem.State.seed:
                if (structItem.price <= GameManager.Instance.Seed)
                {
                    // True when the price is more than half the seed balance. For example, Seed
                    // 150 with price 100 gives a quotient below 2 and takes the BuyItemSeedOver50
                    // path with a voice line. Seed 300 with price 100 gives 3 and uses
                    // buyItemSeed.
                    if (GameManager.Instance.Seed / structItem.price < 2)
                    {
                        GameManager.Instance.audioControl.Discover((int)AudioControl.Talk.ading);
                        GameManager.Instance.BuyItemSeedOver50(structItem);
                    }
                    else {
                        GameManager.Instance.buyItemSeed(structItem);
                        GameManager.Instance.audioControl.BuySeed();
                    }
                }
                break;
            case BaseItem.State.gem:
                // An affordable gem buy records the offer name in nameCashClick. Otherwise the
                // shortage panel opens and a "_no_cash" event is logged under the offer name.
                if (baseItem.basePrice <= GameManager.Instance.Gem)
                {
                    GameManager.Instance.BuyItemGem(baseItem.idTypeItem);
                        GameManager.Instance.nameCashClick = baseItem.name;
                }
                else
                {
                    GameManager.Instance.OpenThieuGem();
                        // send complete event for no cash in GemPanel
                        GameManager.Instance.LogEventClickTabCash(baseItem.name, baseItem.name + "_no_cash");
                }
                break;
            case BaseItem.State.iap:
                // Each offer type maps to a fixed store product id and a separate analytics label.
                // Types not listed here do nothing.
                switch (baseItem.idTypeItem)
                {
                    case (int)TypeItemOffer.catTray:
                        IapControl.Instance.BuyProductID("cattray");
                        GameManager.Instance.LogEventClickTabIap("Cat_Tray");
                        break;
                    case (int)TypeItemOffer.dogBowl:
                        IapControl.Instance.BuyProductID("dogbowl");
                            GameManager.Instance.LogEventClickTabIap("Valise_Cash");
                            break;
                    case (int)TypeItemOffer.fishTank:
                        IapControl.Instance.BuyProductID("fishtank");
                            GameManager.Instance.LogEventClickTabIap("Gum_Cash");
                            break;
                    case (int)TypeItemOffer.foxTank:
                        IapControl.Instance.BuyProductID("foxtank");
                            GameManager.Instance.LogEventClickTabIap("Drone_Cash");
                            break;
                    case (int)TypeItemOffer.pony:
                        IapControl.Instance.BuyProductID("pony");
                            GameManager.Instance.LogEventClickTabIap("Bin_Cash");
                            break;
                    case (int)TypeItemOffer.planet:
                        IapControl.Instance.BuyProductID("planet");
                            GameManager.Instance.LogEventClickTabIap("Car_Cash");
                            break;
                }
                break;
        }
    }
}
