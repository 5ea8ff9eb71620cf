/*
 * Central holder of HUD and panel references, assigned in the inspector, that other scripts reach
 * through GameManager.Instance.uIControl. For example, SeedFly uses seedAnim and coinAnim,
 * UIRewardOpenBox uses boxSpr, and thungRac writes timeThungRactxt. The class's own behaviour is
 * limited to the two ShowNoti overloads, which show the notification banner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;
using Toggle = UnityEngine.UI.Toggle;

public  class UIControl : MonoBehaviour
{
    public ExpControl expControl;
    public Text ProfitinShopTxt;
    public Text seedinShopTxt;
    public Text geminShopTxt;

    public Text ProfitTxt;
    public Text seedTxt;
    public Text powerSeedBonusTxt;
    public Text powerSeedTxt;
    public Text totalSeedReset;
    public Text txtProfitsPerSeconds;
    public Text gemTxt;
    public Text rainTimeTxt;
    public Text rainTimeOnAskTxt;
    public Text loaTimeTxt;
    public Text loaTimeOnAskTxt;
    public Text txtConfirmToMarket;
    public Text txtCountHarvest;
    public Text txtScaleHarvest;
    /// <summary>
    /// Labels for the crop counts at each tier.
    /// </summary>
    public Text unlockCropsTxt, bronzeCropsTxt, silverCropsTxt, goldCropsTxt, platinumCropsTxt;
    public Text txtCountProductUnlock;
    public Text txtEndHigh;
    public Text txtNoti;
    public Text txtTimeHigh;
    public Text txtTimeRainBow;
    public Text txtCountNotiBox;
    public Text missionTxt;
    public Text timeHarvestTxt;
    public Text scale28;
    public Text txtMonth ;
    public Text statsLevelTxt;
    public Text statsHarvestTxt ;
    public Text statsGoldTxt ;
    public Text statsCropTxt;
    public Text txtAskRain, txtAskLoa;
    /// <summary>
    /// Countdown text that thungRac sets to HH:MM:SS when the bin's cooldown starts.
    /// </summary>
    public Text timeThungRactxt;
    public Text txtGreenTrash, txtSupperTrash;

    /// <summary>
    /// SeedFly plays "scalenhe" on this when a flying seed arrives.
    /// </summary>
    public Animation coinAnim;
    public Animation expAnim;
    public Animation endHarvest;
    public Animation endHighObj;
    public Animation txtMissionAnim;
    public Animation gemAnim;
    /// <summary>
    /// SeedFly uses this object's position as the target for flying seeds.
    /// </summary>
    public Animation seedAnim;

    public UIRewardOpenBox uiRewardedOpenBox;

    public Image imgUpgradeBt;
    public Image upgradeTypeTxt;
    public Image imgAvaNoti, imgFrameNoti;
    public Image rainbowImg;
    public Image[] imgRainbow;
    public Image missionImg;
    public Image ava28, bg28, frame28;

    public Button rainBowBt;
    /// <summary>
    /// Avatar shown by the ShowNoti overload that takes only an index.
    /// </summary>
    public Sprite likeSpr;
    public Sprite[] sprUpgradeBt;
    public Sprite[] sprFrameItemShop;
    public Sprite[] sprIconItmeShop ;
    public Sprite[] claimSpr ;

    public Sprite[] frameMissionSpr;
    
    public Sprite[] btShopSpr;
    
    public Sprite [] upgradeTypeSpr ;
    public Sprite[] checkRainbowSpr;
    /// <summary>
    /// Banner frames, chosen by the index passed to either ShowNoti overload.
    /// </summary>
    public Sprite[] sprFrameNoti;
    /// <summary>
    /// Box artwork, chosen by the indexBox passed to UIRewardOpenBox.Change.
    /// </summary>
    public Sprite[] boxSpr;
    public Sprite[] rainbowSpr;
    public Sprite[] missionIcon;
    public GameObject seedInfo;
    public GameObject resetObj;
    public GameObject rainCountObj ;
    public GameObject rainAskObj ,rainCountObjOnAsk;
    public GameObject loaCountObj ;
    public GameObject loaAskObj ,loaCountObjAsk;

    public GameObject obj;
    public GameObject redCheckUpgrade;
    public GameObject gameplayObj;
    public GameObject confirmMarketObj;
    public GameObject listProductZiggObj;
    public GameObject listZiggObj;
    public GameObject openBoxObj;
    public GameObject Unlokclv9Obj;
    public GameObject btnResetObj;
    public GameObject btnMissionObj;
    public GameObject missionObj;

    public GameObject highObj;
    public GameObject btnRainObj;
    public GameObject btnHighObj;
    public GameObject confirmSeedObj;
    public GameObject confirmGemObj;
    public GameObject thankIap;
    public GameObject redDailyMission, greenDailyMission;
    public GameObject btnBox;
    public GameObject uiSeed,uiProfitPerSecond, uiZigg, uiGem;
    public GameObject btnUpgrade , btndailyBonus  ,btnShopItem, btnSetting;
    public GameObject handMoveObj;
    public GameObject thieuGemObj;

    public Animator animObj;
    public Animator animNoti;
    public GameObject dailyBonusObj;
    public GameObject notiRedDailyBonus;
    public Animator levelUpObj;
    public Animator btnClaimDailyBonus;

    public GameObject statsObj ;
    public GameObject settingObj;
    public GameObject onRewardObj;
    public GameObject offRewardObj;
    public Toggle togleHome;
    public Toggle toggleGem;
    public Toggle toggleZigg;
    public Toggle toggleBox;
    public RectTransform rectCotent;
    public GameObject saleBt;
    public GameObject panelFeedBack, panelExitGame;
    /// <summary>
    /// Product entries grouped by rarity.
    /// </summary>
    public List<ItemChoseProduct> itemCommon, itemUncommon, itemRare , itemLegendary;
    public MissionUIControl[] missionUI;
    public ItemOpenBox itemOpenBox;
    public ItemOpenBoxGold itemOpenBoxGold;
    public ButtonTur buttonTur;
    public GameObject[] collectedDaily;
    public Transform tomorrow;
    public Slider soundSlider, musicSlider;

    /// <summary>
    /// Activates the banner if it is hidden, then sets its frame, avatar and text. "notion1" is
    /// played on layer 0 from normalized time 0, so calling this again while the banner is showing
    /// restarts the animation from the beginning.
    /// </summary>
    public void ShowNoti(Sprite ava, string txt, int index)
    {
        if (!animNoti.gameObject.activeInHierarchy)
        {
            animNoti.gameObject.SetActive(true);
        }
        imgFrameNoti.sprite = sprFrameNoti[index];
        animNoti.Play("notion1", 0, 0);
        imgAvaNoti.sprite = ava;
        // SetNativeSize resizes the image to the new sprite's pixel size, so avatars of different
        // sizes are not stretched.
        imgAvaNoti.SetNativeSize();
        txtNoti.text = txt;
        
    }
    /// <summary>
    /// Shows the same banner with the fixed like avatar. index both selects the frame and picks the
    /// message: 1 gives the gold text, and any other value gives the seed text.
    /// </summary>
    public void ShowNoti( int index)
    {
        if (!animNoti.gameObject.activeInHierarchy)
        {
            animNoti.gameObject.SetActive(true);
        }
        imgFrameNoti.sprite = sprFrameNoti[index];
        animNoti.Play("notion1", 0, 0);
        imgAvaNoti.sprite = likeSpr;
        imgAvaNoti.SetNativeSize();
        if (index == 1)
        {
            txtNoti.text = "Gold Upgrade Bought";

        }
        else
        {
            txtNoti.text = "Seed Upgrade Bought";
        }
        
    }
}
