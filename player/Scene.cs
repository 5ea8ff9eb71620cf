using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the game scene as Unity loads it: the objects and components the scripts reference, their fields
    /// filled from data/scene.json (keyed by component type) and every other serialized reference a blank
    /// placeholder, all before any Awake runs; then the roots are activated, GameManager's first.
    /// </summary>
    public static class Scene
    {
        // Where the references go: "parent: item ..." with item = [-]field[=object]; '-' starts it hidden (for
        // arrays, the elements), "=object" names it ('.' is the parent itself); an array's object holds its
        // elements. Lines of GameManager and UIControl fields take paths from the scene's roots; "[Type]" lines
        // are relative to that component's own object.
        const string Layout = @"
UI: -buttonTur animObj -handMoveObj -popupRate -popupUpdateGame -Unlokclv9Obj obj gameplayObj -getOffline -choseProductControl=chooser -shop -seedInfo -resetObj -rainAskObj -loaAskObj -confirmMarketObj -uiRewardedOpenBox -highObj -confirmSeedObj -confirmGemObj -thankIap -thieuGemObj -dailyBonusObj -statsObj -settingObj -panelFeedBack -panelExitGame -missionObj -endHarvest -endHighObj -highTime -animNoti -levelUpObj
UI/obj: ProfitTxt coinAnim expControl expAnim uiGem uiSeed uiProfitPerSecond uiZigg btnBox btndailyBonus btnShopItem btnSetting -btnResetObj -btnMissionObj -saleBt -loaCountObj -txtTimeRainBow -timeThungRactxt -mission
UI/obj/uiGem: gemTxt gemAnim
UI/obj/uiSeed: seedTxt seedAnim
UI/obj/uiProfitPerSecond: txtProfitsPerSeconds
UI/obj/uiZigg: txtCountProductUnlock
UI/obj/btnBox: -boxBadge
UI/obj/btnBox/boxBadge: txtCountNotiBox
UI/obj/btndailyBonus: notiRedDailyBonus
UI/obj/btnShopItem: redCheckUpgrade
UI/obj/btnMissionObj: redDailyMission greenDailyMission
UI/obj/loaCountObj: loaTimeTxt
UI/obj/mission: missionImg missionTxt txtMissionAnim
UI/gameplayObj: btnUpgrade btnRainObj btnHighObj
UI/gameplayObj/btnUpgrade: imgUpgradeBt -upgradeTypeTxt
UI/gameplayObj/btnRainObj: rainCountObj
UI/gameplayObj/btnRainObj/rainCountObj: rainTimeTxt
UI/shop: ProfitinShopTxt seedinShopTxt geminShopTxt togleHome toggleGem toggleZigg toggleBox btnShareFB btnYoutube shopItemNormal itemShopNormal=shopItemNormal shopItem itemShopItems=shopItem -shopCow -openBoxObj -listZiggObj
UI/shop/shopItem: rectCotent
UI/shop/shopCow: cowX5 cowX2 cowNull txtGreenTrash txtSupperTrash
UI/shop/openBoxObj: itemOpenBox itemOpenBoxGold
UI/shop/listZiggObj: unlockCropsTxt bronzeCropsTxt silverCropsTxt goldCropsTxt platinumCropsTxt listProductZiggObj itemCommon=. itemUncommon=. itemRare=. itemLegendary=.
UI/seedInfo: powerSeedBonusTxt powerSeedTxt
UI/resetObj: totalSeedReset timeHarvestTxt
UI/rainAskObj: txtAskRain rainCountObjOnAsk
UI/rainAskObj/rainCountObjOnAsk: rainTimeOnAskTxt
UI/loaAskObj: txtAskLoa loaCountObjAsk
UI/loaAskObj/loaCountObjAsk: loaTimeOnAskTxt
UI/confirmMarketObj: txtConfirmToMarket
UI/dailyBonusObj: txtMonth onRewardObj offRewardObj btnClaimDailyBonus tomorrow ava28 bg28 frame28 scale28 collectedDaily=days
UI/statsObj: statsLevelTxt statsHarvestTxt statsGoldTxt statsCropTxt
UI/settingObj: soundSlider musicSlider
UI/missionObj: rainBowBt rainbowImg imgRainbow=. missionUI=.
UI/endHarvest: txtCountHarvest txtScaleHarvest seedIcon
UI/endHighObj: txtEndHigh
UI/highTime: txtTimeHigh
UI/animNoti: imgFrameNoti imgAvaNoti txtNoti
GameManager: -trailObj
Farm: bg bgRender=bg ground -rainbowObj -denHighObj productControl=. positionGround=. -ThungRac=. phunNuoc=. animMayBom=maybomSale lightAnimator=LightOn animLoa=loa animDai=dai -animXe=xe animThung=thung -Drone
Farm/xe: sprProfitXe
Prefabs: coinFly expFly resetObjFly boxFly gemFly seedFly sale0 sale1 sale2 sale3 sale4 sale5 sale6 sale7 sale8 sale9 sale10
[ProductControl]: -productObj -lockObj -upgradeObj
[SpriteGround]: -par
[CowFly]: anim=body posAnim=.
[ProductControl]/productObj: productSpr=. txtLevel txtProfit barCoolDown
[ProductControl]/lockObj: txtPriceUnlock
[ProductControl]/upgradeObj: txtLevelUpgrade txtPriceUpgrade imgUpgrade
[MissionUIControl]/lockObj: txtTime
[MissionUIControl]/unlockObj: txtCount txtDes
[ItemOpenBox]/freeObj: txtFreeCount
[ItemChoseProduct]/txtObj: txtBoots
[GetOffline]/doubleAds: txtProfitx2";

        // The components of the scene's own objects: "paths = types".
        const string Components = @"
GameManager = GameManager
UI = UIControl
MainCamera = Camera
IapControl = IapControl
Crashlytics = CrashlyticsInit
checkInstall = checkInstall
UI/shop/openBoxObj/goldBoxIap = ItemOpenBoxGoldIap
UI/obj/saleBt = testIconSale
Farm/ghe Farm/vanTruot Farm/house Farm/tree Farm/bunhin = Animator NgoaiCanh
Farm/LightOn = Animator denTran NgoaiCanh
Farm/loa Farm/dai Farm/maybomSale = Animator maybom
Farm/xe = Animator XeControl
Farm/thung = thungControl
Farm/cow = Animator CowFly
Farm/cow/body = Animator CowFlyChil
Farm/bo = Animator boControl
Prefabs/coinFly = CoinFly
Prefabs/expFly = ExpFly
Prefabs/gemFly = GemFly
Prefabs/seedFly = SeedFly
Prefabs/boxFly = BoxFly
Prefabs/resetObjFly = SpriteRenderer ResetObjControl";

        // Array sizes the code indexes, and element names: "field:size:name" (no size: see Size).
        const string Sizes = "productControl:9:plot positionGround:9:ground ThungRac:3:trash phunNuoc:4 itemShopNormal:4:normal " +
            "itemShopItems::item itemChoseProducts::choice collectedDaily:24:day imgColor:16 imgLock:5 missionUI:3:slot imgRainbow:5 " +
            "itemCommon::common itemUncommon::uncommon itemRare::rare itemLegendary::legendary";

        // The scene holds one of each; a reference of that type is to it.
        static readonly string[] Shared = { "GameManager", "UIControl", "AudioControl", "ChoseProductControl", "GetOffline", "FlyCam", "ReloadControl", "IapControl" };

        // Set by the crop when it is planted (SpriteGround.Init), so the scene leaves it empty.
        static readonly string[] Empty = { "SpriteGround.animator" };

        static Dictionary<string, string> data;
        static Dictionary<string, GameObject> paths;
        static Dictionary<GameObject, string> pathOf;
        static Dictionary<string, (string path, bool hide)> place;
        static Dictionary<Type, Component> shared;
        static Queue<Component> work;
        static List<GameObject> roots;
        static GameManager gm;

        /// <summary>
        /// Builds the game scene and activates it (Awake/OnEnable run; Start runs in the next frame). It is also
        /// Engine.SceneBuilder, so a scene load rebuilds it; a ReloadControl kept through the load is not built again.
        /// </summary>
        public static GameManager Build()
        {
            Engine.SceneBuilder = index => Build();
            data ??= LoadData();
            paths = new Dictionary<string, GameObject>();
            pathOf = new Dictionary<GameObject, string>();
            place = new Dictionary<string, (string, bool)>();
            shared = new Dictionary<Type, Component>();
            work = new Queue<Component>();
            roots = new List<GameObject>();
            foreach (var line in Lines(Layout))
            {
                string head = line.Substring(0, line.IndexOf(':')).Trim(), type = null;
                if (head.StartsWith("["))
                {
                    type = head.Substring(1, head.IndexOf(']') - 1);
                    head = head.Substring(head.IndexOf(']') + 1).TrimStart('/');
                }
                foreach (var item in Words(line.Substring(line.IndexOf(':') + 1)))
                {
                    bool hide = item.StartsWith("-");
                    string[] parts = item.TrimStart('-').Split('=');
                    string name = parts.Length > 1 ? parts[1] : parts[0];
                    string rel = name == "." ? head : head == "" ? name : head + "/" + name;
                    place[type == null ? parts[0] : type + "." + parts[0]] = (rel, hide);
                    if (type == null)
                    {
                        var go = Obj(rel);
                        if (hide && !IsList(FieldOf(typeof(GameManager), parts[0]) ?? FieldOf(typeof(UIControl), parts[0]))) go.SetActive(false);
                    }
                }
            }
            var kept = Engine.Objects.Select(g => g.GetComponent<ReloadControl>()).FirstOrDefault(r => r != null);
            shared[typeof(ReloadControl)] = kept ?? (ReloadControl)AddC(Obj("ReloadControl"), typeof(ReloadControl));
            foreach (var line in Lines(Components))
            {
                string[] sides = line.Split('=');
                foreach (var path in Words(sides[0]))
                    foreach (var type in Words(sides[1])) AddC(Obj(path), TypeOf(type));
            }
            for (int i = 0; i <= 10; i++) AddC(Obj("Prefabs/sale" + i), TypeOf("Sale" + i));
            gm = (GameManager)shared[typeof(GameManager)];
            while (work.Count > 0) Fill(work.Dequeue());
            foreach (var plot in gm.productControl) AddC(plot.productObj, typeof(Animator));
            var cow = paths["Farm/cow"].GetComponent<CowFly>();
            paths["Farm/cow/body"].GetComponent<CowFlyChil>().c = cow;
            foreach (var (name, index) in new[] { ("house", 0), ("tree", 1), ("bunhin", 2) })
                paths["Farm/" + name].GetComponent<NgoaiCanh>().index = index;
            foreach (var root in roots.OrderBy(r => r == paths["GameManager"] ? 0 : 1)) root.SetActive(true);
            return gm;
        }

        static IEnumerable<string> Lines(string s) => s.Split('\n').Select(l => l.Trim()).Where(l => l != "");
        static string[] Words(string s) => s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        static FieldInfo FieldOf(Type t, string name) => t.GetField(name);
        static bool IsList(FieldInfo f) => f != null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType));

        static Type TypeOf(string name) =>
            typeof(GameManager).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + name) ?? throw new ArgumentException("no type " + name);

        /// <summary>
        /// The object at that path, made if missing: roots start inactive (activated at the end of Build) and the
        /// children of "Prefabs" are prefabs (kept out of the scene for Instantiate).
        /// </summary>
        static GameObject Obj(string path)
        {
            if (paths.TryGetValue(path, out var go)) return go;
            int cut = path.LastIndexOf('/');
            string parent = cut < 0 ? null : path.Substring(0, cut), name = path.Substring(cut + 1);
            if (parent == "Prefabs") go = Engine.Prefab(name);
            else
            {
                go = new GameObject(name);
                if (parent == null)
                {
                    go.SetActive(false);
                    roots.Add(go);
                }
                else go.transform.parent = Obj(parent).transform;
            }
            pathOf[go] = path;
            return paths[path] = go;
        }

        static Component AddC(GameObject go, Type type)
        {
            var c = go.AddComponent(type);
            if (Shared.Contains(type.Name)) shared[type] = c;
            if (type.Assembly == typeof(GameManager).Assembly) work.Enqueue(c);
            return c;
        }

        /// <summary>
        /// The scene's content for this component, then a placeholder for each serialized reference left empty
        /// (a reference to a component the object itself carries is to that one), and blank sprites and clips
        /// inside its data.
        /// </summary>
        static void Fill(Component c)
        {
            var type = c.GetType();
            if (data.TryGetValue(type.Name, out var json)) JsonUtility.FromJsonOverwrite(json, c);
            for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || Empty.Contains(t.Name + "." + f.Name)) continue;
                    var ft = f.FieldType;
                    var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    var v = f.GetValue(c);
                    if (IsRef(ft))
                    {
                        if (v as UnityEngine.Object == null) f.SetValue(c, Make(ft, c, f.Name, -1));
                    }
                    else if (et != null && IsRef(et) && (v == null || ((IList)v).Count == 0) && (ft.IsArray || Spec(f.Name) != null))
                    {
                        int n = Size(f.Name);
                        IList list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < n; i++)
                            if (ft.IsArray) list[i] = Make(et, c, f.Name, i);
                            else list.Add(Make(et, c, f.Name, i));
                        f.SetValue(c, list);
                    }
                    else
                    {
                        if (v == null) f.SetValue(c, v = Default(ft));
                        Settle(v, 0);
                    }
                }
        }

        static bool IsRef(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t);
        static bool IsAsset(Type t) => IsRef(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t);

        static string[] Spec(string field) => Words(Sizes).Select(s => s.Split(':')).FirstOrDefault(s => s[0] == field);

        static int Size(string field)
        {
            var products = gm.baseProducts ?? new BaseProduct[0];
            string size = Spec(field)?[1];
            if (!string.IsNullOrEmpty(size)) return int.Parse(size);
            switch (field)
            {
                case "itemShopItems": return Math.Max(gm.baseItemGem.Length, gm.baseItemIap.Length);
                case "itemChoseProducts": return products.GroupBy(p => p.indexGround).Max(g => g.Count());
                case "itemCommon": return products.Count(p => p.qualityItem == 0);
                case "itemUncommon": return products.Count(p => p.qualityItem == 1);
                case "itemRare": return products.Count(p => p.qualityItem == 2);
                case "itemLegendary": return products.Count(p => p.qualityItem == 3);
            }
            return 12;
        }

        /// <summary>
        /// A placeholder for the reference owner.field (element index of an array, or -1): a blank asset, the
        /// scene's shared component, one on the owner's own object, or an object (named after the field, or its
        /// element name and index) where the layout puts it, else under the owner.
        /// </summary>
        static object Make(Type type, Component owner, string field, int index)
        {
            if (IsAsset(type)) return Activator.CreateInstance(type, true);
            if (shared.TryGetValue(type, out var one)) return one;
            var self = owner.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
            if (index < 0 && type != typeof(Transform) && self != null) return self;
            bool global = owner is GameManager || owner is UIControl;
            string key = global ? field : owner.GetType().Name + "." + field, at = pathOf[owner.gameObject], path;
            bool hide = false;
            if (place.TryGetValue(key, out var p))
            {
                path = global ? p.path : p.path == "" ? at : at + "/" + p.path;
                hide = p.hide;
            }
            else path = index < 0 ? at + "/" + field : at;
            if (index >= 0)
            {
                string name = Spec(field)?.ElementAtOrDefault(2);
                path += "/" + (string.IsNullOrEmpty(name) ? field : name) + index;
            }
            var go = Obj(path);
            if (hide) go.SetActive(false);
            if (type == typeof(GameObject)) return go;
            return go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? AddC(go, type);
        }

        /// <summary>
        /// As Unity loads serialized data: nothing is null (strings "", arrays and lists empty, [Serializable]
        /// classes made), and the sprites, clips and materials in it are blank ones.
        /// </summary>
        static void Settle(object v, int depth)
        {
            if (v is IList list)
                foreach (var e in list) Settle(e, depth + 1);
            if (v == null || depth > 7 || v.GetType().Assembly != typeof(GameManager).Assembly || v is UnityEngine.Object) return;
            foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                if (f.GetValue(v) == null) f.SetValue(v, Default(f.FieldType));
                Settle(f.GetValue(v), depth + 1);
            }
        }

        static object Default(Type t) =>
            IsAsset(t) ? Activator.CreateInstance(t, true)
            : t == typeof(string) ? ""
            : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
            : IsRef(t) || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || !(t.IsDefined(typeof(SerializableAttribute)) || typeof(IList).IsAssignableFrom(t)) ? null
            : Activator.CreateInstance(t, true);

        /// <summary>data/scene.json, found from the current directory or the program's, and the folders above.</summary>
        static Dictionary<string, string> LoadData()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string file = Path.Combine(dir.FullName, "data", "scene.json");
                    if (!File.Exists(file)) continue;
                    using var doc = JsonDocument.Parse(File.ReadAllText(file));
                    return doc.RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetRawText());
                }
            throw new FileNotFoundException("data/scene.json not found above " + Directory.GetCurrentDirectory());
        }
    }
}
