// The host's part: builds the level scene in code as the scene file would hold it (blank art), then
// turns typed commands into the taps and drags that the scene's buttons and QuickDrag deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Keeps the handles that commands and Status need to reach the built scene. Build creates the
/// whole scene, Start switches it on, and Do turns each line of input into a click, a drag, an axis
/// value or a wait.
/// </summary>
public class Level
{
    /// <summary>
    /// Root holds the live scene and Prefabs holds the templates. Prefabs is created with no parent
    /// and switched off before any child is added, so the templates' scripts do not run while the
    /// spawner fields point at them.
    /// </summary>
    public GameObject Root, Prefabs, Store, UpgradePanel, Tutorial;
    public GameManager Manager;
    public CoinsManager Coins;
    public SpawnPlayer Spawn;
    public Spawner Spawner;
    public WorkerSpawn Workers;
    public Upgrade Upgrade;
    public Transform Camera, Base, Blocked;
    /// <summary>
    /// Maps each command word to its button. Btn fills it, Do looks commands up in it, and
    /// BuildTutorial reads buy0 to buy3, worker and upgrade from it, so those buttons must exist
    /// before BuildTutorial runs. A second Btn with the same command replaces the first entry.
    /// </summary>
    public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

    /// <summary>
    /// Turns a layer name into a one-bit mask. For example, a layer at index 8 gives 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    static int Mask(string layer) { return 1 << LayerMask.NameToLayer(layer); }

    /// <summary>
    /// Creates a named object under parent, or at the scene root when parent is null, and sets its
    /// layer by name. Its position is relative to the parent, at z 0. With rect, a RectTransform is
    /// given at creation so UI components can go on the object.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, string layer = "Default", bool rect = false)
    {
        var g = new GameObject(name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
        g.layer = LayerMask.NameToLayer(layer);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Adds a component and lets the caller fill its fields in the same call. On an active object
    /// Unity runs Awake inside AddComponent, before the setter. Under the inactive Root, Awake
    /// waits until Start, so it sees every field the setter filled in.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static CircleCollider2D Circle(GameObject g, float radius, bool trigger)
    {
        return Add<CircleCollider2D>(g, c => { c.radius = radius; c.isTrigger = trigger; });
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        return Add<Text>(Obj(name, parent, rect: true), t => t.text = text);
    }

    /// <summary>
    /// Makes a button named after its command, with an Image for it to draw, and registers it under
    /// that command. The listeners are added in the given order, which is the order a click runs
    /// them.
    /// </summary>
    Button Btn(string command, Transform parent, params UnityAction[] onClick)
    {
        var b = Add<Button>(Obj(command, parent, rect: true));
        Add<Image>(b.gameObject);
        foreach (var a in onClick) b.onClick.AddListener(a);
        Buttons[command] = b;
        return b;
    }

    /// <summary>
    /// Makes a UI root object carrying a CanvasScaler and a Canvas. Both the HUD and Intro canvases
    /// come from here.
    /// </summary>
    static Canvas UICanvas(string name, Transform parent)
    {
        var g = Obj(name, parent, rect: true);
        Add<CanvasScaler>(g);
        return Add<Canvas>(g);
    }

    /// <summary>Builds the scene under an inactive root; Start() switches it on.</summary>
    public static Level Build()
    {
        var l = new Level();
        l.Root = new GameObject("Level");
        // Root is switched off before anything is added, so no component under it wakes during
        // construction.
        l.Root.SetActive(false);
        l.Prefabs = Obj("Prefabs", null);
        // Nothing here switches Prefabs on, so the scripts on its children stay asleep.
        l.Prefabs.SetActive(false);
        l.BuildScene();
        return l;
    }

    public void Start()
    {
        // Switching Root on wakes every component beneath it. GameManager's Awake loads the save
        // at this point.
        Root.SetActive(true);
    }

    void BuildScene()
    {
        var root = Root.transform;
        var hud = UICanvas("HUD", root);
        var h = hud.transform;
        // Store starts hidden. SpawnPlayer, WorkerSpawn and Upgrade all receive it as a field, and
        // closestore hides it again.
        Store = Obj("StorePanel", h, rect: true);
        Store.SetActive(false);
        Btn("closestore", Store.transform, () => Store.SetActive(false));

        var levelComplete = Obj("LevelComplete", h, rect: true);
        levelComplete.SetActive(false);
        var levelFailed = Obj("LevelFailed", h, rect: true);
        levelFailed.SetActive(false);
        // GameManager gets both end panels, which start hidden. Its EndLevel shows one of them and
        // sets the time scale to 0, but only the first time it is called.
        Manager = Add<GameManager>(Obj("GameManager", root), m => { m.LevelComplete = levelComplete; m.LevelFailed = levelFailed; });

        Camera = Obj("Main Camera", root).transform;
        Camera.localPosition = new Vector3(0, 0, -6);
        Add<MoveCamera>(Camera.gameObject, m => { m.PosClampX = 4; m.NegClampX = -4; });

        // The layout runs along x: the base at -9, the unit spawn at -5, the rock at (-3, 3), the
        // enemy lanes at 10 and the boss spawn at 11.
        var baseObj = Obj("Base", root, -9, 0);
        baseObj.tag = "MainTarget";
        Circle(baseObj, 1f, true);
        Add<MainTargetAchived>(baseObj);
        Base = baseObj.transform;
        // The rock sits on the Blocked layer. Soldiers' FieldOfView uses that layer as
        // obstacleMask, and StopCamDragging lists it in Layers.
        Blocked = Obj("Rock", root, -3, 3, "Blocked").transform;
        Circle(Blocked.gameObject, 0.5f, false);

        // A unit costs 100 and a worker 50. Each price gets its own label, and the total gets
        // another.
        Coins = Add<CoinsManager>(Obj("CoinsManager", root), c =>
        {
            c.TotalCoins = Label("Coins", h);
            c.UnitPrice = 100;
            c.UnitCoins = Label("UnitPrice", h);
            c.WorkerPrice = 50;
            c.WorkerCoins = Label("WorkerPrice", h);
        });

        var econ = Obj("Econmy", root).transform;
        // Each call makes one PlayerEconmy, named after its unit. For example, UnitA gets damage
        // 60, health 300 and the stat order Damage then Health.
        AddEconmy(econ, PlayerEconmy.Unit.UnitA, 60, 300, PlayerEconmy.Stats.Damage, PlayerEconmy.Stats.Health);
        AddEconmy(econ, PlayerEconmy.Unit.UnitB, 90, 250, PlayerEconmy.Stats.Damage, PlayerEconmy.Stats.BonusDamage);
        AddEconmy(econ, PlayerEconmy.Unit.UnitC, 40, 400, PlayerEconmy.Stats.Health, PlayerEconmy.Stats.NegativeDamage);
        AddEconmy(econ, PlayerEconmy.Unit.UnitD, 50, 350, PlayerEconmy.Stats.Damage, PlayerEconmy.Stats.NegativeDamage);

        var p = Prefabs.transform;
        var healthBar = Obj("HealthBar", p);
        Add<FollowPosition>(healthBar);
        Add<Image>(Obj("FG", Obj("BG", healthBar.transform, rect: true).transform, rect: true), i => i.color = Color.green);
        var badge = Obj("Badge", p, rect: true);
        Add<Image>(Obj("Icon", badge.transform, rect: true));
        var soul = Obj("Soul", p);
        Add<SoulCollection>(soul, s => s.Duration = 0.5f);
        // Only Rocket gets the Blast template, so IsExplosive is true for Rocket alone and false
        // for Bullet and EnemyBullet.
        var bullet = MakeBullet("Bullet", p, null);
        var blast = Obj("Blast", p);
        Circle(blast, 1.5f, true);
        Add<BulletDamage>(blast, b => { b.AutoDestroyTime = 0.3f; b.DestroyTime = 0.1f; });
        var rocket = MakeBullet("Rocket", p, blast);
        var enemyBullet = MakeBullet("EnemyBullet", p, null);

        // The array index is the number that buyK passes and that Team(k) reads: 0 is Archer and 3
        // is Sniper. Each unit's negative color is the next unit's bonus color, wrapping from
        // Sniper back to Archer.
        var soldiers = new[]
        {
            MakeUnit("Archer", p, PlayerEconmy.Unit.UnitA, Movement.Special.Bleed, bullet, healthBar, PlayerEnemy.TeamColor.Red, PlayerEnemy.TeamColor.Blue),
            MakeUnit("Bazooka", p, PlayerEconmy.Unit.UnitB, Movement.Special.Stun, rocket, healthBar, PlayerEnemy.TeamColor.Blue, PlayerEnemy.TeamColor.Green),
            MakeUnit("Frost", p, PlayerEconmy.Unit.UnitC, Movement.Special.Slow, bullet, healthBar, PlayerEnemy.TeamColor.Green, PlayerEnemy.TeamColor.Yellow),
            MakeUnit("Sniper", p, PlayerEconmy.Unit.UnitD, Movement.Special.Critical, bullet, healthBar, PlayerEnemy.TeamColor.Yellow, PlayerEnemy.TeamColor.Red),
        };
        // Only GreenTank is built as a tank. Boss is Purple, a color that no soldier has as bonus
        // or negative.
        var enemies = new[]
        {
            MakeEnemy("RedSoldier", p, PlayerEnemy.TeamColor.Red, false, enemyBullet, soul, healthBar, badge),
            MakeEnemy("BlueSoldier", p, PlayerEnemy.TeamColor.Blue, false, enemyBullet, soul, healthBar, badge),
            MakeEnemy("GreenTank", p, PlayerEnemy.TeamColor.Green, true, enemyBullet, soul, healthBar, badge),
        };
        var boss = MakeEnemy("Boss", p, PlayerEnemy.TeamColor.Purple, false, enemyBullet, soul, healthBar, badge);

        Spawn = Add<SpawnPlayer>(Obj("SpawnPlayer", root), s =>
        {
            s.Players = soldiers;
            s.InitialSpawn = Obj("UnitSpawn", root, -5, 0).transform;
            s.Store = Store;
        });
        // The Souls label is tagged SoulCurrency and gets UpdateSoulsText. Spawner also receives
        // it as Souls_Text.
        var souls = Label("Souls", h, "0");
        souls.gameObject.tag = "SoulCurrency";
        souls.gameObject.AddComponent<UpdateSoulsText>();
        Spawner = Add<Spawner>(Obj("Spawner", root), s =>
        {
            // The three lanes share x 10 and sit at y -2, 0 and 2.
            s.SpawnPositions = new[] { Obj("Lane0", root, 10, -2).transform, Obj("Lane1", root, 10, 0).transform, Obj("Lane2", root, 10, 2).transform };
            s.EnemyPrefabs = enemies;
            s.BossesPrefab = new[] { boss };
            s.BossSpawnPos = Obj("BossSpawn", root, 11, 0).transform;
            s.Souls_Text = souls;
            s.Wave_Text = Label("Wave", h, "0/20");
        });
        // k copies i so that each listener keeps its own index. If the lambda captured i instead,
        // every buy button would pass 4, the value i has after the loop ends.
        for (int i = 0; i < soldiers.Length; i++)
        {
            int k = i;
            Btn("buy" + k, h, () => Spawn.SpawnThisPlayer(k));
        }

        // The worker template lives under Prefabs on the Worker layer. Its WorkerAI TargetPos (-8,
        // 4) is the mine's position.
        var worker = Obj("Worker", p, 0, 0, "Worker");
        Circle(worker, 0.3f, false);
        Add<Navigation>(worker);
        Add<Animator>(worker);
        // The mine at (-8, 4) and the reward point at (-8, -3) are trigger circles. Each
        // WorkerTrigger names the other as NextPoint, and only the reward point has isReward set,
        // with a RewardAmount of 10.
        var mine = Obj("Mine", root, -8, 4);
        var reward = Obj("RewardPoint", root, -8, -3);
        Add<WorkerAI>(worker, w => { w.TargetPos = new Vector2(-8, 4); w.Speed = 1.5f; });
        Circle(mine, 0.3f, true);
        Add<WorkerTrigger>(mine, t => { t.NextPoint = reward.transform; t.Spawn = Obj("MineExit", root, -8, 3.1f).transform; t.Up = true; });
        Circle(reward, 0.3f, true);
        Add<WorkerTrigger>(reward, t => { t.NextPoint = mine.transform; t.Up = false; t.isReward = true; t.RewardAmount = 10; t.Source = Add<AudioSource>(reward); });
        Workers = Add<WorkerSpawn>(Obj("WorkerSpawn", root), w =>
        {
            w.Worker = worker;
            w.InitialSpawn = Obj("WorkerStart", root, -7, 0).transform;
            w.Store = Store;
            // MaxCount 3 limits WorkerSpawn, and the Workers label is its SpawnCount text.
            w.MaxCount = 3;
            w.SpawnCount = Label("Workers", h);
        });
        // The method group binds to the Workers instance at this point, so Workers must be
        // assigned above.
        Btn("worker", h, Workers.SpawnWorker);

        // BuildUpgrade must run after Spawn is set, because its Team calls read Spawn.Players.
        BuildUpgrade(h);
        Btn("upgrade", h, () => UpgradePanel.SetActive(true));
        var speed = Add<GameSpeed>(Obj("GameSpeed", root), s => s.TextField = Label("Speed", h, "1X"));
        Btn("speed", h, speed.Speed);
        var pause = Add<ChangeTimeScale>(Obj("Pause", root));
        // pause and resume both call the same component, with time scales 0 and 1.
        Btn("pause", h, () => pause.ChangeTimeSale(0));
        Btn("resume", h, () => pause.ChangeTimeSale(1));
        // BuildTutorial must run after all six buttons it looks up by name have been made.
        BuildTutorial(h);
        BuildEffects(root, hud);
        Add<NotificationScript>(Obj("Notifications", root), n => n.Notifications = new[] { "Your soldiers wait for orders!", "The enemy is at the gates!" });
        // PathTop is switched off as soon as it is added, while PathMiddle stays on. Both go into
        // Paths.
        Add<PathContainers>(Obj("Paths", root), c =>
        {
            var a = Add<PolyNav2D>(Obj("PathTop", root));
            a.gameObject.SetActive(false);
            c.Paths = new[] { a, Add<PolyNav2D>(Obj("PathMiddle", root)) };
        });
    }

    /// <summary>
    /// Every unit needs 20 base souls. The order given becomes UpdateType as passed.
    /// </summary>
    static void AddEconmy(Transform parent, PlayerEconmy.Unit unit, float damage, float health, params PlayerEconmy.Stats[] order)
    {
        Add<PlayerEconmy>(Obj(unit.ToString(), parent), e =>
        {
            e.UnitType = unit;
            e.Damage = damage;
            e.Health = health;
            e.BaseSoulRequired = 20;
            e.UpdateType = order;
        });
    }

    /// <summary>
    /// A bullet template is a 0.2 trigger circle with a Rigidbody2D. IsExplosive follows whether a
    /// blast template was given.
    /// </summary>
    static GameObject MakeBullet(string name, Transform parent, GameObject blast)
    {
        var g = Obj(name, parent);
        Circle(g, 0.2f, true);
        Add<Rigidbody2D>(g);
        Add<BulletDamage>(g, b => { b.IsExplosive = blast != null; b.Blast = blast; });
        return g;
    }

    static GameObject MakeUnit(string name, Transform parent, PlayerEconmy.Unit unit, Movement.Special special, GameObject bullet,
        GameObject healthBar, PlayerEnemy.TeamColor bonus, PlayerEnemy.TeamColor negative)
    {
        // A soldier template sits on the Player layer with the Player tag. Its trigger collider
        // has radius 0.5.
        var g = Obj(name, parent, 0, 0, "Player");
        g.tag = "Player";
        var selected = Add<SpriteRenderer>(Obj("Selected", g.transform));
        selected.gameObject.SetActive(false);
        var muzzle = Obj("Muzzle", g.transform, 0.6f, 0).transform;
        var pos = Obj("HealthPos", g.transform, 0, 1, rect: true).GetComponent<RectTransform>();
        Add<SpriteRenderer>(g);
        Add<Animator>(g);
        Circle(g, 0.5f, true);
        // The cast maps the enums by number, so PlayerEnemy.UnitType must list its units in the
        // same order as PlayerEconmy.Unit.
        Add<PlayerEnemy>(g, e => { e.ObjectType = PlayerEnemy.Type.Player; e._unitType = (PlayerEnemy.UnitType)unit; e.BonusDamage = bonus; e.NegativeDamage = negative; });
        Add<Movement>(g, m =>
        {
            m.SpawnPosition = muzzle;
            m.BulletPrefab = bullet;
            m.isHuman = true;
            m.Source = Add<AudioSource>(g);
            m.UseSpecial = true;
            m.AttackType = special;
            // Every soldier uses its special attack, with an AttackChance of 20 and a 0.5 shoot
            // delay.
            m.AttackChance = 20;
            m.ShootDelay = 0.5f;
        });
        Add<HealthTracker>(g, t => { t.useHealth = true; t.HealthBar = healthBar; t.Pos = pos; });
        // A soldier looks for the Enemy layer within radius 7 and a 90 angle. The Blocked layer is
        // its obstacle.
        Add<FieldOfView>(g, f => { f.viewRadius = 7; f.viewAngle = 90; f.targetMask = Mask("Enemy"); f.obstacleMask = Mask("Blocked"); });
        Add<StopCamDragging>(g, d =>
        {
            d.Selected = selected;
            d.HitColor = Color.red;
            d.DefaulColor = Color.green;
            d.Layers = new[] { "Player", "Blocked" };
            // These bounds (x from -8 to -1, y from -4 to 4) and the Player and Blocked layers are
            // handed to StopCamDragging as set.
            d.MinX = -8; d.MaxX = -1; d.MinY = -4; d.MaxY = 4;
        });
        // Drag refuses any unit that lacks QuickDrag.
        Add<QuickDrag>(g);
        return g;
    }

    static GameObject MakeEnemy(string name, Transform parent, PlayerEnemy.TeamColor color, bool tank, GameObject bullet,
        GameObject soul, GameObject healthBar, GameObject badge)
    {
        var g = Obj(name, parent, 0, 0, "Enemy");
        g.tag = "Enemy";
        // For non-tanks, Range is the first child created, so GetChild(0) is that Range object.
        // Its 2.5 trigger circle carries TargetDetection.
        if (!tank)
        {
            Circle(Obj("Range", g.transform), 2.5f, true);
            Add<TargetDetection>(g.transform.GetChild(0).gameObject);
        }
        var muzzle = Obj("Muzzle", g.transform, 0.6f, 0).transform;
        var pos = Obj("HealthPos", g.transform, 0, 1, rect: true).GetComponent<RectTransform>();
        var badgePos = Obj("BadgePos", g.transform, 0, 1.3f, rect: true).GetComponent<RectTransform>();
        var stun = Add<ParticleSystem>(Obj("StunParticle", g.transform));
        Add<SpriteRenderer>(g);
        Add<Animator>(g);
        // Unlike a soldier, an enemy has a solid collider, a Rigidbody2D and Navigation.
        Circle(g, 0.5f, false);
        Add<Rigidbody2D>(g);
        Add<Navigation>(g);
        Add<PlayerEnemy>(g, e => { e.ObjectType = PlayerEnemy.Type.Enemy; e.MyColor = color; e.Canvas = badge; e.Position = badgePos; });
        Add<Movement>(g, m =>
        {
            // A tank moves at 0.6, and every other enemy at 1.
            m._Speed = tank ? 0.6f : 1f;
            m.StunParticle = stun;
            m.SpawnPosition = muzzle;
            m.BulletPrefab = bullet;
            m.Source = Add<AudioSource>(g);
            m.ShootDelay = 1f;
            m.ShowSoul = true;
            m.SoulPrefab = soul;
        });
        Add<HealthTracker>(g, t => { t.useHealth = true; t.HealthBar = healthBar; t.Pos = pos; });
        // Only tanks get a FieldOfView here, with isTank set and radius 4; no masks are set.
        if (tank) Add<FieldOfView>(g, f => { f.isTank = true; f.viewRadius = 4; });
        return g;
    }

    void BuildUpgrade(Transform hud)
    {
        UpgradePanel = Obj("UpgradePanel", hud, rect: true);
        UpgradePanel.SetActive(false);
        var u = UpgradePanel.transform;
        Label("UpgradeSouls", u).gameObject.AddComponent<UpdateSoulsText>();
        // The setter calls Team and Btn, which read Spawn.Players and add to Buttons.
        Upgrade = Add<Upgrade>(UpgradePanel, up =>
        {
            up.Teams = new[] { Team(0), Team(1), Team(2), Team(3) };
            // Five buttons, attack0 to attack4, are made with no listeners.
            up.Attacks = Enumerable.Range(0, 5).Select(i => Btn("attack" + i, u)).ToArray();
            up.UpgradeNumberA = Label("TierA", u);
            up.UpgradeNumberB = Label("TierB", u);
            up.UpgradeNumberC = Label("TierC", u);
            up.UpgradeNumberD = Label("TierD", u);
            up.UpgradeNumberE = Label("TierE", u);
            up.LockSound = Add<AudioSource>(UpgradePanel);
            up.Damage_Text = Label("Damage", u);
            up.Health_Text = Label("Health", u);
            up.Bonus_Text = Label("Bonus", u);
            up.Negative_Text = Label("Negative", u);
            up.BonusDamageIcon = Add<Image>(Obj("BonusIcon", u, rect: true));
            up.NegativeDamageIcon = Add<Image>(Obj("NegativeIcon", u, rect: true));
            // Four empty slots are filled by the loop below. That loop runs after Upgrade is
            // assigned, because its listeners read Upgrade.
            up.SoldierButtons = new Transform[4];
            up.Highlighter = Obj("Highlighter", u, rect: true).transform;
            up.HighlighterAttacks = Obj("AttackHighlighter", u, rect: true).transform;
            // Four soldiers get five sprites each, named Icon plus the soldier index plus the
            // sprite index. For example, soldier 2, sprite 3 gives Icon23.
            up.Icon = Enumerable.Range(0, 4).Select(i => new Upgrade.Icons
            {
                _Icon = Enumerable.Range(0, 5).Select(a => new Sprite { name = "Icon" + i + a }).ToArray()
            }).ToArray();
            up.UpgradeCost = Label("Cost", u);
            up.Store = Store;
        });
        for (int i = 0; i < 4; i++)
        {
            int k = i;
            // A click first shows soldier k's stats, then moves the highlighter onto that button.
            // SoldierButtons[k] is read at click time, after this line has stored it.
            Upgrade.SoldierButtons[k] = Btn("soldier" + k, u, () => Upgrade.ShowStats(k), () => Upgrade.ChangeHighlighterPosition(Upgrade.SoldierButtons[k])).transform;
        }
        Upgrade.UpgradeButton = Btn("up", u, Upgrade.UpgradeSoldier);
        // close runs Upgrade.Close first and then hides the panel.
        Btn("close", u, Upgrade.Close, () => UpgradePanel.SetActive(false));
    }

    /// <summary>
    /// Copies one soldier template's bonus and negative colors into an Upgrade entry. soldier
    /// indexes Spawn.Players, from 0 to 3 here.
    /// </summary>
    Upgrade.SpecialAttackType Team(int soldier)
    {
        var unit = Spawn.Players[soldier].GetComponent<PlayerEnemy>();
        return new Upgrade.SpecialAttackType { BonusDamage = unit.BonusDamage, NegativeDamage = unit.NegativeDamage };
    }

    void BuildTutorial(Transform hud)
    {
        Tutorial = Obj("TutorialPanel", hud, rect: true);
        var t = Tutorial.transform;
        var change = Add<ChangeTask>(Obj("ChangeTask", t));
        var next = Btn("next", t, change.ShowNextTask).gameObject;
        Add<Totorial>(Tutorial, tut =>
        {
            tut.Panel = Tutorial;
            tut.Description = Label("TutorialText", t);
            var end = Btn("endtutorial", t, tut.TotorialEnd, () => Tutorial.SetActive(false)).gameObject;
            // The end button starts hidden; the last step lists it in ActiveObjects.
            end.SetActive(false);
            // Indexes 0 to 3 are the buy buttons, 4 is worker and 5 is upgrade.
            Button[] all = { Buttons["buy0"], Buttons["buy1"], Buttons["buy2"], Buttons["buy3"], Buttons["worker"], Buttons["upgrade"] };
            // Step 1 enables the buys and disables worker and upgrade. Step 2 enables worker and
            // disables the buys. Step 3 enables upgrade and disables the first five. Step 4
            // enables all six.
            tut.Totorials = new[]
            {
                Step("Tap a soldier to buy him with coins.", all.Take(4), all.Skip(4)),
                Step("Hire a worker: he brings coins from the mine.", all.Skip(4).Take(1), all.Take(4)),
                Step("Spend souls to upgrade your soldiers.", all.Skip(5), all.Take(5)),
                Step("Defend the base! Tap End to play.", all, new Button[0]),
            };
            tut.Totorials[3].ActiveObjects = new[] { end };
            // The last step also hides next, leaving endtutorial as the way out.
            tut.Totorials[3].DeactiveObjects = new[] { next };
        });
    }

    /// <summary>
    /// ToArray runs the Take and Skip queries at once, so each step keeps fixed button arrays. The
    /// object lists start empty.
    /// </summary>
    static Totorial.TotorialStruct Step(string text, IEnumerable<Button> active, IEnumerable<Button> inactive)
    {
        return new Totorial.TotorialStruct
        {
            Description = text,
            Active = active.ToArray(),
            Deactive = inactive.ToArray(),
            ActiveObjects = new GameObject[0],
            DeactiveObjects = new GameObject[0],
        };
    }

    void BuildEffects(Transform root, Canvas hud)
    {
        var intro = UICanvas("Intro", root);
        var i = intro.transform;
        Add<UIAdjuster>(Obj("UIAdjuster", root), a => a.canvases = new[] { hud, intro });
        var text = Label("LevelTitle", i, "Defend the base");
        // The title starts fully transparent and inactive. Fade names it as Next, and the title
        // itself is marked isLast.
        text.color = new Color(1, 1, 1, 0);
        text.gameObject.SetActive(false);
        Add<ChangeTransparency>(text.gameObject, c => { c.Duration = 0.5f; c.AlphaAmount = 1; c.isLast = true; c.isText = true; });
        var fade = Obj("Fade", i, rect: true);
        Add<Image>(fade, img => img.color = new Color(0, 0, 0, 0));
        // Fade starts black at alpha 0, with a Duration of 0.5 and an AlphaAmount of 0.6.
        Add<ChangeTransparency>(fade, c => { c.Duration = 0.5f; c.AlphaAmount = 0.6f; c.Next = text.gameObject; });

        var title = Obj("BannerTitle", i, 0, 200, rect: true).transform;
        var goal = Obj("Goal", i, rect: true);
        // Goal and banner both start at scale zero and share the same title. Banner names goal as
        // Next, and goal is marked IsLast.
        goal.transform.localScale = Vector3.zero;
        goal.SetActive(false);
        Add<ThaThaTha>(goal, t => { t.IsLast = true; t.Title = title; });
        var banner = Obj("Banner", i, rect: true);
        banner.transform.localScale = Vector3.zero;
        // The OutBack curve in DG.Tweening's Evaluate gives about 1.088 at t = 0.5, so it
        // overshoots 1 before ending at 1.
        Add<ThaThaTha>(banner, t => { t.EaseType = DG.Tweening.Ease.OutBack; t.Next = goal; t.Title = title; });
        var sparkles = Obj("Sparkles", i);
        Add<PlayParticles>(sparkles, s => s.Particle = Add<ParticleSystem>(sparkles));
    }

    /// <summary>Runs one command line; returns false on quit.</summary>
    public bool Do(string line)
    {
        // Splitting on spaces and dropping empty pieces lets repeated spaces through. A blank line
        // does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        // Every word after the first must parse as an invariant-culture float, as in "drag 2.5
        // -1". One bad word rejects the whole line before anything runs.
        float[] n = new float[w.Length - 1];
        for (int i = 1; i < w.Length; i++)
            if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
            {
                Console.WriteLine("Bad number: " + w[i]);
                return true;
            }
        // buy and soldier fold their number into the name, so "buy 2" becomes buy2 and a bare
        // "buy" becomes buy?, which matches no button. Other commands keep their numbers in n.
        string cmd = w[0] + (w[0] == "buy" || w[0] == "soldier" ? (n.Length > 0 ? n[0].ToString(CultureInfo.InvariantCulture) : "?") : "");
        if (cmd == "quit") return false;
        // wait, drag and pan need exact argument counts. With other counts they fall through to
        // the button lookup and then to "Unknown command".
        if (cmd == "status") Console.Write(Status());
        else if (cmd == "wait" && n.Length == 1) Engine.Run(n[0]);
        else if (cmd == "drag" && n.Length == 2) Drag(n[0], n[1]);
        else if (cmd == "pan" && n.Length == 1)
        {
            // pan holds the Horizontal axis for Engine.Run(1), then sets it back to 0 so later
            // commands do not read the old value.
            CrossPlatformInputManager.SetAxis("Horizontal", n[0]);
            Engine.Run(1);
            CrossPlatformInputManager.SetAxis("Horizontal", 0);
        }
        else if (Buttons.TryGetValue(cmd, out Button b))
        {
            // A click that fails is reported, but one Engine.Step still runs.
            if (!b.Click()) Console.WriteLine(cmd + ": the button is not there or not active");
            Engine.Run(Engine.Step);
        }
        else Console.WriteLine("Unknown command: " + line);
        return true;
    }

    /// <summary>Drags the newest unit to (x, y) as QuickDrag's events would.</summary>
    void Drag(float x, float y)
    {
        // Takes the last _spawned entry that still exists. Destroyed objects convert to false, so
        // they are skipped.
        var unit = Spawn._spawned.LastOrDefault(u => u);
        if (!unit || !unit.GetComponent<QuickDrag>())
        {
            Console.WriteLine("drag: no unit that can be moved");
            return;
        }
        var drag = unit.GetComponent<StopCamDragging>();
        Vector3 from = unit.transform.position, to = new Vector3(x, y, 0);
        // Flags are set, then the unit moves in 25 equal steps with one Engine.Step each. For
        // example, from (-5, 0) to (0, 5), step 5 puts it at (-4, 1). Finally the flags are
        // cleared, DragEnd is called and one more step runs.
        drag.Dragging(true);
        drag.DragStarted(true);
        for (int i = 1; i <= 25; i++)
        {
            unit.transform.position = from + (to - from) * (i / 25f);
            Engine.Run(Engine.Step);
        }
        drag.Dragging(false);
        drag.DragStarted(false);
        drag.DragEnd();
        Engine.Run(Engine.Step);
    }

    public string Status()
    {
        var s = new StringBuilder();
        // FindObjectsOfType returns active objects only, so labels in hidden panels are left out.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>()) s.AppendLine(t.name + ": " + t.text);
        // Lists whichever of the four panels are active in the hierarchy.
        var open = new[] { Store, UpgradePanel, Manager.LevelComplete, Manager.LevelFailed }.Where(g => g.activeInHierarchy);
        s.AppendLine("Open panels: " + string.Join(", ", open.Select(g => g.name)));
        s.AppendLine("Time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        s.AppendLine("Camera at " + Camera.position);
        // Each active Movement is listed as a Unit when tagged Player and as an Enemy otherwise.
        // The inactive templates under Prefabs are not found.
        foreach (var m in UnityEngine.Object.FindObjectsOfType<Movement>())
            s.AppendLine((m.CompareTag("Player") ? "Unit " : "Enemy ") + m.gameObject.name + " at " + m.transform.position
                + " health " + m.GetComponent<HealthTracker>().Health + " " + m.GetComponent<Animator>().state);
        return s.ToString();
    }
}
