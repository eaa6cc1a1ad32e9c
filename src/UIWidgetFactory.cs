/*
 * Creates empty widget GameObjects, attaches the listed components, fills in the references and
 * numeric settings those components read, and then activates the result. Every public Create
 * method chains the shared helpers Create, Prefab, Child, Into and Blink. Prefab keeps a set of
 * assets it has already built, so a template asset is changed only once per factory instance.
 * Callers go through Instance, and when a null parent is passed the battle panel must already
 * exist under MainCanvas. CreateMapPanelv1 is the only builder that returns its widget still
 * inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the HUD widgets. Each widget is a GameObject named after its prefab with "(Clone)", put
/// under the given parent (panel_2 of the battle panel when none is given), with its scripts and
/// what its prefab holds: the scripts on its parts, the templates its scripts instantiate (prefab
/// assets from Resources, given their scripts the first time they are loaded) and the tuning values
/// that must not stay 0. A widget is built inactive and shown last, so its scripts wake with all of
/// that in place.
/// </summary>
public class UIWidgetFactory
{
    /// <summary>
    /// Created on the first Instance access; its m_builtPrefabs set lives as long as this object
    /// does.
    /// </summary>
    private static UIWidgetFactory m_instance;
    /// <summary>
    /// Assets that Prefab has already passed to a build delegate. Prefab runs build only when Add
    /// succeeds, so a later call that gets the same asset object skips it.
    /// </summary>
    private HashSet<GameObject> m_builtPrefabs = new HashSet<GameObject>();

    public static UIWidgetFactory Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UIWidgetFactory();
            }
            return m_instance;
        }
    }

    #region 构建工具
    /// <summary>
    /// The root starts inactive, so none of the added components receives Awake or OnEnable until
    /// Show. A null parent is replaced by panel_2 of the BattlePanel that GetComponentInChildren
    /// finds under MainCanvas.self, so an active BattlePanel must exist at this point.
    /// </summary>
    private GameObject Create(string prefab, Transform parent, params Type[] scripts)
    {
        if (parent == null)
        {
            parent = MainCanvas.self.GetComponentInChildren<BattlePanel>().panel_2;
        }
        GameObject go = new GameObject(prefab + "(Clone)");
        go.SetActive(false);
        // false keeps the new object's local position, rotation and scale instead of its world
        // values.
        go.transform.SetParent(parent, false);
        // Types are added in the order given; callers fetch them with GetComponent right
        // afterwards, while the object is still inactive.
        foreach (Type t in scripts)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>
    /// Activating the root last wakes every component added since Create, with its references and
    /// values already assigned.
    /// </summary>
    private static GameObject Show(GameObject go)
    {
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// A prefab asset loaded from Resources; build runs only the first time it is loaded.
    /// </summary>
    private GameObject Prefab(string path, Action<GameObject> build)
    {
        // The loaded asset itself is changed, not a copy, so components added by build are present
        // in every clone instantiated from it later. The cache is keyed by asset, so a second call
        // with the same path but a different build has no effect.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + path);
        if (m_builtPrefabs.Add(prefab))
        {
            build(prefab);
        }
        return prefab;
    }

    /// <summary>
    /// Makes a named child, keeping its local transform, and returns the one component added to it.
    /// </summary>
    private static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 弹出框与确认框里的部件，随它显示与隐藏
    /// </summary>
    private static void Into(GameObject box, params Component[] parts)
    {
        // Moving the parts under box makes them follow box's active state instead of staying
        // visible on their own.
        foreach (Component part in parts)
        {
            part.transform.SetParent(box.transform, false);
        }
    }

    /// <summary>
    /// 闪烁效果：TransAlpha 作用于同一物体上的 Image
    /// </summary>
    private static void Blink(TransAlpha effect)
    {
        // Reuses an Image already on the object, as with the Signallamp images, and adds one only
        // when none is there.
        if (effect.GetComponent<Image>() == null)
        {
            effect.gameObject.AddComponent<Image>();
        }
        effect.speed = 200;
    }
    #endregion

    #region 模板
    private GameObject BuffItemTemplate()
    {
        return Prefab("RobotBuffItem", p => p.AddComponent<RobotBuffItem>());
    }

    private void BuildBuffGrid(RobotBuffGrid grid)
    {
        // Every buff grid built here points at the same RobotBuffItem asset.
        grid.buffItem = BuffItemTemplate();
    }

    internal GameObject MapRobotTemplate()
    {
        return Prefab("MapRobot", p => p.AddComponent<MapRobot>());
    }

    /// <summary>
    /// 敌方图标的各部分放在 mapitem 下：Hide/Show 与缩放脉冲都作用于 mapitem
    /// </summary>
    internal GameObject MapEnemyRobotTemplate()
    {
        return Prefab("MapEnemyRobot", p =>
        {
            // Runs once per asset. The four part references are read right after MapEnemyRobot is
            // added, so they must already refer to objects on the asset when this runs.
            MapEnemyRobot enemy = p.AddComponent<MapEnemyRobot>();
            foreach (Transform part in new Transform[] { enemy.id.transform, enemy.arrowIcon.transform, enemy.background.transform, enemy.arrow.transform })
            {
                part.SetParent(enemy.mapitem.transform, false);
            }
        });
    }

    /// <summary>
    /// 地图上基地受击闪烁的图片；收到的标记在有标记时才显示
    /// </summary>
    internal void BuildMapParts(BaseRobotAnimation redbaseAnimation, BaseRobotAnimation bluebaseAnimation, GameObject markItem)
    {
        // These act on the objects passed in, not on a cached asset, so they run on every call.
        redbaseAnimation.gameObject.AddComponent<Image>();
        bluebaseAnimation.gameObject.AddComponent<Image>();
        markItem.AddComponent<MarkerMapItem>();
        markItem.SetActive(false);
    }

    internal GameObject MapMarkTemplate()
    {
        return Prefab("MapMarkItem", p => p.AddComponent<MarkerMapItem>());
    }

    /// <summary>
    /// 屏幕中央横幅：背景图与带描边的文字，显示 3 秒后销毁
    /// </summary>
    private GameObject MiddleBannerTemplate(string path, Type robotItem)
    {
        return Prefab(path, p =>
        {
            // With robotItem null, the banner is an Image with a child named Text that carries an
            // Outline. Otherwise robotItem is added and cast to MiddleRobotDeathItem, so it must
            // be that type or derive from it, and its message gets the Outline.
            if (robotItem == null)
            {
                p.AddComponent<Image>();
                Child<Text>(p, "Text").gameObject.AddComponent<Outline>();
            }
            else
            {
                MiddleRobotDeathItem item = (MiddleRobotDeathItem)p.AddComponent(robotItem);
                item.message.gameObject.AddComponent<Outline>();
            }
            // The tick of 3 is set on the asset, so every clone starts with it.
            p.AddComponent<CountDownDestory>().tick = 3;
        });
    }
    #endregion

    #region panel_0
    public GameObject CreateBaseItem(Transform parent)
    {
        GameObject go = Create("BaseItem", parent);
        foreach (Team team in new Team[] { Team.Red, Team.Blue })
        {
            // Children are named from the enum: Team.Red gives RedBase and Team.Blue gives
            // BlueBase.
            BaseItem item = Child<BaseItem>(go, team + "Base");
            item.team = team;
            Blink(item.lowBloodEffect);
        }
        return Show(go);
    }

    public GameObject CreateTopWidget(Transform parent)
    {
        GameObject go = Create("TopWidget", parent, typeof(TopRoundItem));
        TopRoundItem top = go.GetComponent<TopRoundItem>();
        top.normalColor = Color.white;
        top.redColor = Color.red;
        return Show(go);
    }

    /// <summary>
    /// 双方哨兵（7、107）与前哨站（11、111）
    /// </summary>
    public GameObject CreateGuardItem(Transform parent)
    {
        GameObject go = Create("GuardItem", parent);
        foreach (int id in new int[] { RobotUserID.ROBOT_REDGUARD, RobotUserID.ROBOT_REDOUTPOST, RobotUserID.ROBOT_BLUEGUARD, RobotUserID.ROBOT_BLUEOUTPOST })
        {
            // Named Robot plus the id, e.g. Robot7 for the red guard id given in the summary.
            GuardOutpostItem item = Child<GuardOutpostItem>(go, "Robot" + id);
            item.robotId = id;
            Blink(item.lowBloodEffect);
        }
        return Show(go);
    }

    public GameObject CreateGainPointItem(Transform parent)
    {
        return Show(Create("GainPointItem", parent));
    }

    public GameObject CreateTeammateItem(Transform parent)
    {
        GameObject go = Create("TeammateItem", parent, typeof(TeammateItem));
        TeammateItem item = go.GetComponent<TeammateItem>();
        // Both assets share BuildTeammateRobot and each is built once; each gets a TeammateRobot
        // whose buff grid takes the RobotBuffItem template.
        item.redRobot = Prefab("RedTeammateRobot", BuildTeammateRobot);
        item.blueRobot = Prefab("BlueTeammateRobot", BuildTeammateRobot);
        return Show(go);
    }

    private void BuildTeammateRobot(GameObject p)
    {
        BuildBuffGrid(p.AddComponent<TeammateRobot>().buffgrid);
    }

    /// <summary>
    /// attackeds 为四块装甲的受击提示，按装甲编号排列
    /// </summary>
    public GameObject CreateCrosshairItem(Transform parent)
    {
        GameObject go = Create("CrosshairItem", parent, typeof(Crosshair));
        Crosshair crosshair = go.GetComponent<Crosshair>();
        // Slot i pairs with child attacked{i}, from attacked0 to attacked3, and each tip is shown
        // for 0.5.
        crosshair.attackeds = new AttackedTipShow[4];
        for (int i = 0; i < crosshair.attackeds.Length; i++)
        {
            Image image = Child<Image>(go, "attacked" + i);
            crosshair.attackeds[i] = image.gameObject.AddComponent<AttackedTipShow>();
            crosshair.attackeds[i].showTime = 0.5f;
        }
        return Show(go);
    }

    public GameObject CreateSignallampItem(Transform parent)
    {
        GameObject go = Create("SignallampItem", parent, typeof(Signallamp));
        Signallamp lamp = go.GetComponent<Signallamp>();
        foreach (Image image in new Image[] { lamp.robotlamp, lamp.controllamp, lamp.videolamp, lamp.modulelamp, lamp.chassis, lamp.shooter, lamp.pan })
        {
            // The seven lamps are Image fields, so Blink finds the Image already on each object
            // and only sets the speed of the new TransAlpha.
            Blink(image.gameObject.AddComponent<TransAlpha>());
        }
        return Show(go);
    }

    public GameObject CreateBattleMessage(Transform parent)
    {
        GameObject go = Create("BattleMessage", parent, typeof(CanvasGroup), typeof(VerticalLayoutGroup), typeof(BattleMessage));
        // The template text is a child added while the root is still inactive, so BattleMessage
        // can see it when Show wakes it.
        Child<Text>(go, "TemplateTextBattleMessageItem").gameObject.AddComponent<Outline>();
        return Show(go);
    }

    public GameObject CreateStatusbar(Transform parent)
    {
        GameObject go = Create("Statusbar", parent, typeof(StatusbarItem));
        StatusbarItem bar = go.GetComponent<StatusbarItem>();
        BuildBuffGrid(bar.buffgrid);
        Blink(bar.lowBloodEffect);
        bar.red = Color.red;
        bar.green = Color.green;
        return Show(go);
    }

    public GameObject CreateAirplaneStatusbar(Transform parent)
    {
        GameObject go = Create("AirplaneStatusbar", parent, typeof(AirplaneStatusbarItem), typeof(CallHelp));
        AirplaneStatusbarItem bar = go.GetComponent<AirplaneStatusbarItem>();
        // The AirplaneBullet asset gets only an Image on its first load.
        bar.bullet = Prefab("AirplaneBullet", p => p.AddComponent<Image>());
        BuildBuffGrid(bar.buffgrid);
        return Show(go);
    }

    public GameObject CreateMessageCenter(Transform parent)
    {
        GameObject go = Create("MessageCenter", parent, typeof(MessageCenter));
        MessageCenter center = go.GetComponent<MessageCenter>();
        center.colorYellow = new Color(1f, 0.93f, 0.27f);
        center.colorRed = new Color(1f, 0.27f, 0.27f);
        center.colorGreen = new Color(0.66f, 0.99f, 0.18f);
        center.colorMid = Color.white;
        center.pop = Prefab("PopMessage", p =>
        {
            p.AddComponent<Text>();
            p.AddComponent<Outline>();
        });
        // MiddleBannerTemplate caches by path, so MiddleMessage always keeps the plain Image and
        // Text build and the other two keep the MiddleRobotDeathItem build.
        center.middle = MiddleBannerTemplate("MiddleMessage", null);
        center.singleRobot = MiddleBannerTemplate("SingleRobotMessage", typeof(MiddleRobotDeathItem));
        // 单机器人横幅只有左侧头像与编号
        MiddleRobotDeathItem single = center.singleRobot.GetComponent<MiddleRobotDeathItem>();
        // These calls change the shared asset on every CreateMessageCenter call, not only on its
        // first load, and every SingleRobotMessage clone inherits the hidden right avatar and id.
        single.right_avatar.gameObject.SetActive(false);
        single.right_id.gameObject.SetActive(false);
        center.doubleRobot = MiddleBannerTemplate("DoubleRobotMessage", typeof(MiddleRobotDeathItem));
        return Show(go);
    }

    public GameObject CreateMaskManager(Transform parent)
    {
        return Show(Create("MaskManager", parent, typeof(MaskManager)));
    }

    public GameObject CreatePerformanceTip(Transform parent)
    {
        return Show(Create("PerformanceTip", parent));
    }

    public GameObject CreateKickOffByServerWidget(Transform parent)
    {
        return CreateKickOffWidget("KickOffByServer", parent);
    }

    public GameObject CreateKickOffByJudgeWidget(Transform parent)
    {
        return CreateKickOffWidget("KickOffByJudge", parent);
    }

    /// <summary>
    /// 罚下提示至少显示 5 秒
    /// </summary>
    private GameObject CreateKickOffWidget(string prefab, Transform parent)
    {
        GameObject go = Create(prefab, parent, typeof(PanelLastTime));
        go.GetComponent<PanelLastTime>().latetime = 5;
        return Show(go);
    }

    public GameObject CreateCoinItem(Transform parent)
    {
        return Show(Create("CoinItem", parent, typeof(CoinItem)));
    }

    public GameObject CreateHPPackage(Transform parent)
    {
        return Show(Create("HPPackage", parent, typeof(HpPackage)));
    }

    public GameObject CreateFreezeItem(Transform parent)
    {
        return Show(Create("FreezeItem", parent));
    }

    public GameObject CreateGamePreItem(Transform parent)
    {
        GameObject go = Create("GamePreItem", parent, typeof(GamePrepItem));
        GamePrepItem item = go.GetComponent<GamePrepItem>();
        item.colorCyan = Color.cyan;
        item.colorYellow = Color.yellow;
        item.colorRed = Color.red;
        // 自检进度条在各自的项里，随它显示与隐藏
        Into(item.blueItem, item.blueTopItem);
        Into(item.yellowItem, item.yellowTopItem);
        return Show(go);
    }

    /// <summary>
    /// 能量机关与飞镖提示同中央横幅，显示 3 秒后销毁
    /// </summary>
    public GameObject CreateBigRuneItem(Transform parent)
    {
        GameObject go = Create("BigRuneItem", parent, typeof(RuneItem), typeof(CountDownDestory));
        // Here tick is set on the new widget itself, not on a cached asset as in
        // MiddleBannerTemplate.
        go.GetComponent<CountDownDestory>().tick = 3;
        return Show(go);
    }

    public GameObject CreateMissleTipItem(Transform parent)
    {
        GameObject go = Create("MissleTipItem", parent, typeof(MissileItem), typeof(CountDownDestory));
        go.GetComponent<CountDownDestory>().tick = 3;
        return Show(go);
    }

    public GameObject CreateSiloItem(Transform parent)
    {
        GameObject go = Create("SiloItem", parent, typeof(SiloItem));
        SiloItem silo = go.GetComponent<SiloItem>();
        silo.animationSpeed = 400;
        // loading is a GameObject; SiloLoading is added to it with speed 0.02.
        silo.loading.AddComponent<SiloLoading>().speed = 0.02f;
        return Show(go);
    }
    #endregion

    #region panel_1
    public GameObject CreateHelpItem(Transform parent)
    {
        return Show(Create("HelpItem", parent));
    }

    public GameObject CreateSettingPanel(Transform parent)
    {
        // The four panel scripts share one object and are fetched with GetComponent below, before
        // Show wakes any of them.
        GameObject go = Create("SettingPanel", parent, typeof(SettingPanel), typeof(SettingPanel_Login), typeof(SettingPanel_UI), typeof(SettingPanel_Performance));
        SettingPanel setting = go.GetComponent<SettingPanel>();
        setting.green = Color.green;
        setting.red = Color.red;
        // 滑条从 50 开始，旁边的数值标签显示同一个值
        Slider[] sliders = new Slider[] { setting.sensitiveslider, setting.volumeSlider, setting.bgvolumeSlider };
        Text[] values = new Text[] { setting.sensitiveValue, setting.volumeValue, setting.BgVolumeValue };
        for (int i = 0; i < sliders.Length; i++)
        {
            // Each slider gets a maximum of 100 and a value of 50; the label shows the value as
            // text, so 50 gives "50".
            sliders[i].maxValue = 100;
            sliders[i].value = 50;
            values[i].text = sliders[i].value + "";
        }
        // 座位：红方 1~6，蓝方 1~6，与 SettingPanel_Login 的下标换算一致
        List<string> seats = new List<string>();
        // Twelve options in all: RED1 to RED6 at indexes 0 to 5 and BLUE1 to BLUE6 at 6 to 11, so
        // BLUE1 is index 6.
        for (int i = 1; i <= 6; i++)
        {
            seats.Add("RED" + i);
        }
        for (int i = 1; i <= 6; i++)
        {
            seats.Add("BLUE" + i);
        }
        SettingPanel_Login login = go.GetComponent<SettingPanel_Login>();
        login.combobox.AddOptions(seats);
        // The login label gets a LanguageItem keyed Message_Login.
        login.LoginLabel.gameObject.AddComponent<LanguageItem>().Key = "Message_Login";
        // 登录结果的标记在收到结果前隐藏
        foreach (GameObject mark in new GameObject[] { login.loginSuc, login.loginFailed, login.loginExist })
        {
            mark.SetActive(false);
        }
        // 准星与操作方式的选项在各自的弹出框里
        SettingPanel_UI ui = go.GetComponent<SettingPanel_UI>();
        // Each popup object takes its two buttons, two check marks and two texts, six parts
        // apiece.
        Into(ui.transCorssObj, ui.btn_showCorss, ui.btn_hideCorss, ui.showChecked, ui.hideChecked, ui.showText, ui.hideText);
        Into(ui.transControlTypeObj, ui.btn_showControl, ui.btn_hideControl, ui.showControlChecked, ui.hideControlChecked, ui.showControlText, ui.hideControlText);
        // 英雄的第一发射机构按物体名 Shoot1Op 只给三个选项
        SettingPanel_Performance performance = go.GetComponent<SettingPanel_Performance>();
        // Renamed before OptionTemplate runs, so the dropdown object carries the name Shoot1Op.
        performance.Shoot1.name = "Shoot1Op";
        foreach (Dropdown dropdown in new Dropdown[] { performance.Chassis, performance.Shoot1, performance.Shoot2 })
        {
            OptionTemplate(dropdown);
        }
        return Show(go);
    }

    /// <summary>
    /// 性能下拉框的选项模板：每个选项是带 DropDownItem 的 Toggle，不可选的模式置灰
    /// </summary>
    private static void OptionTemplate(Dropdown dropdown)
    {
        // Dropdown clones its template to show the options. The template is kept inactive under
        // the dropdown, and its child Item holds the Toggle and DropDownItem that each option
        // copies. One template is built per dropdown.
        GameObject template = new GameObject("Template");
        template.SetActive(false);
        template.transform.SetParent(dropdown.transform, false);
        Child<Toggle>(template, "Item").gameObject.AddComponent<DropDownItem>();
        dropdown.template = (RectTransform)template.transform;
    }

    public GameObject CreateMapPanelv1(Transform parent)
    {
        GameObject go = Create("MapPanel", parent, typeof(MapPanelItem));
        MapPanelItem map = go.GetComponent<MapPanelItem>();
        map.prefabRobot = MapRobotTemplate();
        map.prefabEnemyRobot = MapEnemyRobotTemplate();
        BuildMapParts(map.redbaseAnimation, map.bluebaseAnimation, map.PrefabMapMarkItem);
        // Loads 26 cursors, Cursor_A to Cursor_Z, under Resources/Cursor; (char)('A' + i) gives A
        // at 0 and Z at 25.
        Texture2D[] cursors = new Texture2D[26];
        for (int i = 0; i < cursors.Length; i++)
        {
            cursors[i] = Resources.Load<Texture2D>("Cursor/Cursor_" + (char)('A' + i));
        }
        MouseMoveMap area = Child<MouseMoveMap>(go, "MapArea");
        area.MapMarkItem = MapMarkTemplate();
        // The map area and every tile share this one cursor array.
        area.cursorArray = cursors;
        // 每个机器人一格：己方格左键选择接收者，敌方格右键标记
        GameObject tiles = new GameObject("RobotTiles");
        tiles.transform.SetParent(go.transform, false);
        foreach (int first in new int[] { RobotUserID.ROBOT_RED1, RobotUserID.ROBOT_BLUE1 })
        {
            // Seven tiles per team, with ids from first to first+6. If ROBOT_RED1 is 1 and
            // ROBOT_BLUE1 is 101, as the seat ranges in UILoginManager suggest, the tiles are
            // Robot1 to Robot7 and Robot101 to Robot107.
            for (int id = first; id < first + 7; id++)
            {
                MouseMove tile = Child<MouseMove>(tiles, "Robot" + id);
                tile.cursorArray = cursors;
                tile.SetRobotId(id);
            }
        }
        // 地图面板的预制体保存为隐藏状态，按 M 键打开时才唤醒
        return go;
    }

    public GameObject CreateTabItem(Transform parent)
    {
        GameObject go = Create("TabItem", parent, typeof(TabItem));
        TabItem tab = go.GetComponent<TabItem>();
        // Both tab assets get a TabRobot on their first load.
        tab.red_robot = Prefab("RedTabRobot", p => p.AddComponent<TabRobot>());
        tab.blue_robot = Prefab("BlueTabRobot", p => p.AddComponent<TabRobot>());
        return Show(go);
    }

    public GameObject CreateSupplyItem(Transform parent)
    {
        GameObject go = Create("StandSupplyItem2022RMUL", parent, typeof(StandSupplyItem2022RMUL));
        StandSupplyItem2022RMUL supply = go.GetComponent<StandSupplyItem2022RMUL>();
        // Tip and both buttons move under Check, so the confirmation shows and hides as one.
        Into(supply.Check, supply.Tip, supply.BtnOK, supply.BtnCancel);
        Blink(supply.borderAni);
        Blink(supply.messageAni);
        return Show(go);
    }

    public GameObject CreateSupplyHeroItem(Transform parent)
    {
        GameObject go = Create("HeroSupplyItem2021", parent, typeof(HeroAddBullets));
        HeroAddBullets supply = go.GetComponent<HeroAddBullets>();
        Into(supply.Check, supply.Tip, supply.BtnOK, supply.BtnCancel);
        Blink(supply.borderAni);
        Blink(supply.messageAni);
        return Show(go);
    }

    /// <summary>
    /// 杂项面板：每个模块一项，图标与名称
    /// </summary>
    public GameObject CreateSundryItem(Transform parent)
    {
        GameObject go = Create("SundryItem", parent, typeof(ModuleInfo));
        // The ModuleItem asset gets the children Icon and Label on its first load.
        go.GetComponent<ModuleInfo>().prefab = Prefab("ModuleItem", p =>
        {
            Child<Image>(p, "Icon");
            Child<Text>(p, "Label");
        });
        return Show(go);
    }
    #endregion

    #region 蒙版与提示（无父节点时放在 panel_2）
    public GameObject CreateDeath()
    {
        // parent is null, so Create places this under panel_2.
        return Show(Create("Death", null));
    }

    public GameObject CreateServerKill()
    {
        return Show(Create("ServerKill", null));
    }

    public GameObject CreateReborn()
    {
        return Show(Create("Reborn", null, typeof(Reborn)));
    }

    public GameObject CreateKickOff()
    {
        return Show(Create("KickOff", null));
    }

    public GameObject ShooterPowerOffTip()
    {
        return Show(Create("ShooterPowerOffTip", null));
    }

    /// <summary>
    /// 1 级警告显示双方信息（BothMaskWaring），2、3 级为 MaskWaring
    /// </summary>
    public GameObject CreateWarningMask(int level)
    {
        // Any level other than LEVEL_ONE takes MaskWaring, and the name carries the level, so
        // level 2 gives WarningMask2.
        Type script = level == WarningLevel.LEVEL_ONE ? typeof(BothMaskWaring) : typeof(MaskWaring);
        return Show(Create("WarningMask" + level, null, script));
    }

    /// <summary>
    /// 受击闪烁一次后自行销毁
    /// </summary>
    public GameObject CreateHitEffectMask(Transform parent)
    {
        return CreateFlashMask("HitEffectMask", parent);
    }

    public GameObject CreateOverSpeedMask(Transform parent)
    {
        return CreateFlashMask("OverSpeedMask", parent);
    }

    private GameObject CreateFlashMask(string prefab, Transform parent)
    {
        GameObject go = Create(prefab, parent, typeof(HittedTransAlpha));
        HittedTransAlpha flash = go.GetComponent<HittedTransAlpha>();
        // running is set before Show, so the flash starts as soon as the mask is active; speed is
        // 400.
        flash.running = true;
        flash.speed = 400;
        return Show(go);
    }

    public GameObject CreateLowBloodMask(Transform parent)
    {
        GameObject go = Create("LowBloodMask", parent, typeof(TransAlpha));
        Blink(go.GetComponent<TransAlpha>());
        // Blink leaves running unchanged; this mask sets it so that it flashes from the moment it
        // is shown.
        go.GetComponent<TransAlpha>().running = true;
        return Show(go);
    }

    public GameObject CreateModuleOfflineMask(Transform parent)
    {
        return Show(Create("ModuleOfflineMask", parent));
    }

    public GameObject CreateOverHeatMask(Transform parent)
    {
        return Show(Create("OverHeatMask", parent, typeof(OverHeatMask)));
    }

    public GameObject CreateOverPowerMask(Transform parent)
    {
        return Show(Create("OverPowerMask", parent));
    }
    #endregion

    #region 结算
    public GameObject CreateValidateAnimationRedWin()
    {
        return CreateValidateAnimation("ValidateAnimationRedWin");
    }

    public GameObject CreateValidateAnimationBlueWin()
    {
        return CreateValidateAnimation("ValidateAnimationBlueWin");
    }

    /// <summary>
    /// 胜负横幅：放大到 60% 后消失，接着显示结算面板
    /// </summary>
    private GameObject CreateValidateAnimation(string prefab)
    {
        GameObject go = Create(prefab, null, typeof(ValidateAnimation));
        go.GetComponent<ValidateAnimation>().speed = 50;
        return Show(go);
    }

    public GameObject CreateValidateAnimationDraw()
    {
        return CreateTerminateAnimation("ValidateAnimationDraw");
    }

    public GameObject CreateValidateAnimationTermination()
    {
        return CreateTerminateAnimation("ValidateAnimationTermination");
    }

    private GameObject CreateTerminateAnimation(string prefab)
    {
        GameObject go = Create(prefab, null, typeof(Terminate2020Animation));
        Terminate2020Animation animation = go.GetComponent<Terminate2020Animation>();
        // The delays 0.3 and 0.5 and textDestroy 3 are set on the instance before it wakes.
        animation.bangDelay = 0.3f;
        animation.textDelay = 0.5f;
        animation.textDestroy = 3;
        // 文字与爆炸效果延时出现
        Into(animation.textObject, animation.resultLabel1, animation.resultLabel2);
        // bang starts hidden, and the labels follow textObject's active state.
        animation.bang.SetActive(false);
        return Show(go);
    }

    public GameObject CreateValidateItem()
    {
        // Both result panels use ValidatePanel and differ only in name.
        return Show(Create("ValidateItem", null, typeof(ValidatePanel)));
    }

    public GameObject CreateValidateItem1V1()
    {
        return Show(Create("ValidateItem1V1", null, typeof(ValidatePanel)));
    }
    #endregion
}
