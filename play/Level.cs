// The start: builds the one level as its scene would, then runs it frame by frame on what is typed
// on standard input, printing one line of state for each line read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Level
{
    /// <summary>
    /// The only bare words Run accepts. Each is passed on to Input by name, so matching is
    /// case-sensitive ("dash" but "Jump"). The last three also answer Input.GetKey through their
    /// KeyCode names.
    /// </summary>
    static readonly string[] buttons = { "Jump", "dash", "Crouch", "Mouse0", "V", "Escape" };

    /// <summary>
    /// Public handles that State reads after each run of frames. The constructor fills them all in
    /// one pass, so Run and State may only be used on a built level.
    /// </summary>
    public GameObject player, enemy, brinolor, garnono, pauseScreen, deathScreen;
    public Rigidbody2D body, mirrorBody;
    public CharacterController2D controller;
    public PlayerMovement movement;
    public PlayerCombat combat;
    public Animator slasher;
    public Transform gunPivot, firePoint, sniperGun, sniperFirePoint;
    public Bullet bulletPrefab;
    public EnemyHealth enemyHealth;
    public BrinolorHealth brinolorHealth;
    public SniperPivotShoot sniper;
    public LineRenderer laser;
    public GarnonoHealth garnonoHealth;
    public GarnonoAttack garnonoAttack;
    public Image[] icons = new Image[8];
    public SuperBarScript superBar;
    public ArmourBarScript armourBar;
    public ParallaxLayer firstLayer;
    /// <summary>
    /// Pointer position carried from line to line: a line with no Mouse=x,y word keeps the last
    /// one. The axis and the held buttons start empty on every line.
    /// </summary>
    Vector3 mouse;

    public Level()
    {
        // Reset empties the scene, the physics, the layer names and the clock, so it has to come
        // before anything is made or any layer is named.
        Host.Reset();
        // A new level starts unpaused.
        PauseMenu.Paused = false;
        // Make looks up every layer by name, so these names must be in place before the first
        // object is made.
        LayerMask.names.AddRange(new[] { "Default", "Player", "Ground", "Enemy" });

        // Both effects become prefabs inside Effect, and each effect's component is handed its own
        // object.
        GameObject flash = Effect("BulletFlash");
        flash.AddComponent<bulletFlash>().Flash = flash;
        GameObject broken = Effect("BulletDestroy");
        broken.AddComponent<bulletDestroy>().Effect = broken;

        // The bullet is fully set up before MakePrefab takes it out of the scene, so only its
        // clones run Start. There Bullet sets velocity to right times speed over damageLevel,
        // which is 20 units a second with the defaults.
        GameObject shot = Make("Bullet", null, 0, 0);
        bulletPrefab = shot.AddComponent<Bullet>();
        // Gravity 0 keeps shots flying straight. The trigger flag lets a shot pass into what it
        // meets and report it through OnTriggerEnter2D, which Bullet handles.
        bulletPrefab.rb2D = Body(shot, 0.2f, 0.2f, 0);
        bulletPrefab.GetComponent<Collider2D>().isTrigger = true;
        bulletPrefab.DestroyEffect = broken;
        Host.MakePrefab(shot);

        GameObject purple = Make("PurpleBullet", null, 0, 0);
        PurpleBullet purpleBullet = purple.AddComponent<PurpleBullet>();
        purpleBullet.rb2D = Body(purple, 0.2f, 0.2f, 0);
        purpleBullet.GetComponent<Collider2D>().isTrigger = true;
        purpleBullet.DestroyEffect = broken;
        purpleBullet.BulletFlash = flash;
        Host.MakePrefab(purple);

        GameObject wires = Make("Wires", null, 0, 0);
        WireAttackSD wireAttack = wires.AddComponent<WireAttackSD>();
        wireAttack.wireAnimator = wires.AddComponent<Animator>();
        Host.MakePrefab(wires);

        // The ground, with a wall at its left end; on the right it ends in open air.
        Make("Ground", null, 0, -0.5f, "Ground").AddComponent<Collider2D>().size = new Vector2(90, 1);
        // The ground spans x from -45 to 45 with its top at y = 0. The wall is 1 wide and 12 high,
        // centred at (-45.5, 5), so it covers x from -46 to -45 and y from -1 to 11 and closes the
        // left end.
        Make("Wall", null, -45.5f, 5, "Ground").AddComponent<Collider2D>().size = new Vector2(1, 12);

        // The interface: health icons, super and armour bars, pause and death screens.
        GameObject canvas = Make("Canvas", null, 0, 0);
        HealthBar healthBar = Make("HealthBar", canvas.transform, 0, 0).AddComponent<HealthBar>();
        // Icons sit one unit apart, from x = 0 to 7. Each is stored both in icons, which State
        // counts by enabled, and in HealthBar's public field health1 to health8, found by
        // reflection; a field missing there makes GetField return null and SetValue throw.
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = Make("Health" + (i + 1), healthBar.transform, i, 0).AddComponent<Image>();
            typeof(HealthBar).GetField("health" + (i + 1)).SetValue(healthBar, icons[i]);
        }
        superBar = Make("SuperBar", canvas.transform, 0, -1).AddComponent<SuperBarScript>();
        // Both bars run up to the maxValue of 10 that Bar sets; their value is left as the slider
        // gives it.
        superBar.slider = Bar(superBar.gameObject);
        armourBar = Make("ArmourBar", canvas.transform, 0, -2).AddComponent<ArmourBarScript>();
        armourBar.slider = Bar(armourBar.gameObject);
        PauseMenu pauseMenu = Make("PauseMenu", canvas.transform, 0, 0).AddComponent<PauseMenu>();
        pauseScreen = pauseMenu.pauseMenuUI = Make("PauseScreen", pauseMenu.transform, 0, 0);
        deathScreen = pauseMenu.deathScreenUI = Make("DeathScreen", pauseMenu.transform, 0, 0);
        // Both screens start hidden. PauseMenu shows the pause screen on Escape and the death
        // screen from DeathScreen.
        pauseScreen.SetActive(false);
        deathScreen.SetActive(false);

        // The player, with his gun, the camera riding with him, and the points he acts from.
        player = Make("Player", null, 0, 1, "Player");
        player.tag = "Player";
        // The 1 by 2 box centred at y = 1 rests its bottom on the ground top at y = 0.
        // GroundCheck, one unit below the centre, lies on that top, so the 0.2 radius of
        // CharacterController2D reaches the ground from the first step.
        body = Body(player, 1, 2, 3);
        slasher = player.AddComponent<Animator>();
        controller = player.AddComponent<CharacterController2D>();
        controller.m_GroundCheck = Make("GroundCheck", player.transform, 0, -1).transform;
        // A one-bit mask of the Ground layer, which holds both the ground and the wall, so the
        // ground check sees only those two.
        controller.m_WhatIsGround = 1 << LayerMask.NameToLayer("Ground");
        movement = player.AddComponent<PlayerMovement>();
        movement.controller = controller;
        movement.animator = slasher;
        combat = player.AddComponent<PlayerCombat>();
        GameObject pivot = Make("GunPivot", player.transform, 0, 0.3f);
        gunPivot = pivot.transform;
        firePoint = Make("FirePoint", gunPivot, 0.8f, 0).transform;
        // The gun pivot carries Pivot, an Animator and rotatingGun. The fire point sits 0.8 ahead
        // of the pivot and the attack point 0.8 ahead of the body, both as children, so they turn
        // when the player flips.
        movement.GunPivot = pivot;
        combat.gunPivot = pivot.AddComponent<Pivot>();
        combat.gunPivot.myPlayer = controller;
        combat.gun = pivot.AddComponent<Animator>();
        pivot.AddComponent<rotatingGun>().myPlayer = controller;
        combat.slasher = slasher;
        combat.AttackPoint = Make("AttackPoint", player.transform, 0.8f, 0).transform;
        combat.firePoint = firePoint;
        // combat gets the bullet prefab both as an object and as its Bullet component.
        combat.bulletPrefab = shot;
        combat.bulletSpt = bulletPrefab;
        combat.movement = movement;
        combat.super = superBar;
        combat.ArmourBar = armourBar;
        combat.pauseMenu = pauseMenu;
        combat.controller = controller;
        // This is the box collider that Body added to the player.
        combat.capCollider = player.GetComponent<Collider2D>();
        combat.rb2D = body;
        combat.enemyLayers = 1 << LayerMask.NameToLayer("Enemy");
        healthBar.Combat = combat;
        // As a child of the player at z = -10, the camera moves with every move of the player.
        GameObject camera = Make("Main Camera", player.transform, 0, 0);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ParallaxCamera>();

        // A plain enemy that hurts on contact.
        enemy = Make("Enemy", null, 6, 0.75f, "Enemy");
        enemy.tag = "Enemy";
        enemyHealth = enemy.AddComponent<EnemyHealth>();
        enemyHealth.Rb2D = Body(enemy, 1, 1.5f, 1);
        enemyHealth.Bc2D = enemy.GetComponent<Collider2D>();
        enemyHealth.animator = enemy.AddComponent<Animator>();
        // This must be set before the first frame, since EnemyHealth.Start copies maxHealth into
        // currentHealth; until that frame State shows 0. After that, one 50-damage bullet takes
        // 1/400 of it.
        enemyHealth.maxHealth = 20000;

        // The sniper Brinolor, facing right with nothing beyond him.
        brinolor = Make("Brinolor", null, 20, 1, "Enemy");
        brinolorHealth = brinolor.AddComponent<BrinolorHealth>();
        brinolorHealth.Rb2D = Body(brinolor, 1, 2, 1);
        brinolorHealth.Bc2D = brinolor.GetComponent<Collider2D>();
        brinolorHealth.animator = brinolor.AddComponent<Animator>();
        GameObject gun = Make("SniperGun", brinolor.transform, 0, 0.5f);
        sniperGun = gun.transform;
        sniperFirePoint = Make("SniperFirePoint", sniperGun, 0.8f, 0).transform;
        // One SniperPivotShoot is shared by BrinolorHealth, the detector and the detected field
        // that State prints. The gun's LineRenderer is the laser whose second point State reports.
        sniper = brinolorHealth.SniperShoot = gun.AddComponent<SniperPivotShoot>();
        sniper.myPlayer = controller;
        sniper.bulletPrefab = purpleBullet;
        sniper.BrinolorBody = brinolor;
        sniper.firePoint = sniperFirePoint;
        laser = gun.AddComponent<LineRenderer>();
        laserSight sight = gun.AddComponent<laserSight>();
        sight.laserFirePoint = sniperFirePoint;
        sight.lineRenderer = laser;
        SniperDetector detector = Make("SniperDetector", brinolor.transform, 0, 0.5f).AddComponent<SniperDetector>();
        detector.Player = player;
        detector.brinolorBody = brinolor.transform;
        detector.castPoint = Make("CastPoint", detector.transform, 0.6f, 0).transform;
        detector.shoot = sniper;
        SniperShoot sniperShoot = brinolor.AddComponent<SniperShoot>();
        sniperShoot.bullet = bulletPrefab;
        sniperShoot.gun = gun.AddComponent<Animator>();
        sniperShoot.Detector = detector;

        // The boss Garnono at the far left.
        garnono = Make("Garnono", null, -30, 1.5f, "Enemy");
        // Garnono is 2 by 3, centred 1.5 up, so his bottom also rests on y = 0.
        garnonoHealth = garnono.AddComponent<GarnonoHealth>();
        garnonoHealth.Rb2D = Body(garnono, 2, 3, 1);
        garnonoHealth.Bc2D = garnono.GetComponent<Collider2D>();
        garnonoHealth.animator = garnono.AddComponent<Animator>();
        garnonoHealth.wiresScript = wireAttack;
        garnonoAttack = garnonoHealth.garnonoAttackingScript = garnono.AddComponent<GarnonoAttack>();
        garnonoAttack.player = player;
        garnonoAttack.garnono = garnono;
        garnonoAttack.wires = wires;
        garnonoAttack.wireAnimator = wireAttack.wireAnimator;
        garnonoAttack.garnonoAnimator = garnonoHealth.animator;
        garnonoAttack.health = garnonoHealth;
        garnonoAttack.playerCombat = combat;
        // Garnono starts as having already detected the player and attacks within 6 units. combat
        // keeps a reference back to this same GarnonoAttack.
        garnonoAttack.detected = true;
        garnonoAttack.attackRange = 6;
        combat.garnonoAttack = garnonoAttack;

        // A body high above that mirrors the player, and the background's layers.
        GameObject mirror = Make("MirrorBody", null, 0, 20);
        // The mirror has a body but no collider and no gravity, so nothing pulls it from y = 20.
        // State prints its velocity.
        mirrorBody = mirror.AddComponent<Rigidbody2D>();
        mirrorBody.gravityScale = 0;
        mirror.AddComponent<Movement>().player = movement;
        GameObject background = Make("Background", null, 0, 0);
        background.AddComponent<ParallaxBackground>();
        // One layer is made per factor, in this order. State reports the local position of the
        // background's first child.
        float[] factors = { 0.2f, 0.5f, 0.8f };
        for (int i = 0; i < factors.Length; i++)
        {
            Make("Layer", background.transform, 0, 0).AddComponent<ParallaxLayer>().parallaxFactor = factors[i];
        }
        firstLayer = background.transform.GetChild(0).GetComponent<ParallaxLayer>();
    }

    /// <summary>
    /// The parent is set before the local position, so x and y are relative to the parent, or to
    /// the world when the parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, string layer = "Default")
    {
        GameObject made = new GameObject(name);
        made.layer = LayerMask.NameToLayer(layer);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Adds a solid collider of the given box size and a body. Callers that want a trigger set it
    /// afterwards, as the bullets do.
    /// </summary>
    static Rigidbody2D Body(GameObject owner, float width, float height, float gravityScale)
    {
        owner.AddComponent<Collider2D>().size = new Vector2(width, height);
        Rigidbody2D rigidbody = owner.AddComponent<Rigidbody2D>();
        rigidbody.gravityScale = gravityScale;
        return rigidbody;
    }

    /// <summary>
    /// Each effect gets a 0.1 s clip, which Host advances by 0.02 s each unpaused frame before
    /// sending animationDone. It becomes a prefab at once, so only its clones play.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject effect = Make(name, null, 0, 0);
        effect.AddComponent<Animator>().clipLength = 0.1f;
        Host.MakePrefab(effect);
        return effect;
    }

    static Slider Bar(GameObject owner)
    {
        Slider slider = owner.AddComponent<Slider>();
        slider.maxValue = 10;
        return slider;
    }

    /// <summary>
    /// Counts the objects of type T found in the scene; State uses this for wires and bullets.
    /// </summary>
    public static int Count<T>()
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Length;
    }

    /// <summary>
    /// Reads "N" and what is held for those N frames, runs them and gives the state; null for a
    /// line it can't read.
    /// </summary>
    public string Run(string line)
    {
        // For example, "10 Horizontal=1 Jump Mouse=3.5,2" runs 10 frames with the axis at 1, Jump
        // held and the pointer at (3.5, 2). An empty line, a first word that is not a whole
        // number, a negative count or any word not understood gives null and runs nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 0)
        {
            return null;
        }
        float axis = 0;
        // The pointer is parsed into a copy and stored only after every word is read. So a
        // rejected line leaves the kept position alone, even when TryParse has already written x.
        Vector3 pointer = mouse;
        List<string> held = new List<string>();
        foreach (string word in words.Skip(1))
        {
            string[] parts = word.Split('=', ',');
            // A Horizontal or Mouse word whose number fails to parse falls through to the button
            // check, and so rejects the line.
            if (parts.Length == 2 && parts[0] == "Horizontal" && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out axis))
            {
                continue;
            }
            if (parts.Length == 3 && parts[0] == "Mouse" && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out pointer.x)
                && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pointer.y))
            {
                continue;
            }
            if (!buttons.Contains(word))
            {
                return null;
            }
            held.Add(word);
        }
        mouse = pointer;
        // The same input is set every frame, so a button newly held on this line is down only in
        // the first of its frames, and not at all if the previous line held it too. A count of 0
        // runs nothing and just reports.
        for (int i = 0; i < frames; i++)
        {
            Input.Set(axis, mouse, held);
            Host.Frame();
        }
        return State();
    }

    /// <summary>
    /// Builds one line of four groups split by " | ": player movement; combat and bars; enemies;
    /// then pause, background, mirror and laser. Numbers use the invariant culture. Time advances
    /// 0.02 per unpaused frame, so 50 frames show t=1.00, and it stands still while paused.
    /// </summary>
    public string State()
    {
        Vector3 p = player.transform.position;
        Vector3 end = laser.GetPosition(1);
        return FormattableString.Invariant($"t={Time.time:0.00} player=({p.x:0.00},{p.y:0.00}) velocity=({body.velocity.x:0.00},{body.velocity.y:0.00}) grounded={controller.m_Grounded} facing={controller.direction} dashing={controller.Dashing}")
            + FormattableString.Invariant($" | energy={combat.lives} armourSet={movement.armourSet} gunMode={combat.gunMode} dead={PlayerCombat.dead} icons={icons.Count(i => i.enabled)} super={superBar.slider.value} armour={armourBar.slider.value}")
            + FormattableString.Invariant($" | enemy={enemyHealth.currentHealth} sniper={brinolorHealth.currentHealth} boss={garnonoHealth.currentHealth} detected={sniper.detected} attacking={garnonoAttack.attacking} wires={Count<WireAttackSD>()} bullets={Count<Bullet>()}")
            + FormattableString.Invariant($" | paused={PauseMenu.Paused} pauseScreen={pauseScreen.activeSelf} deathScreen={deathScreen.activeSelf} layer=({firstLayer.transform.localPosition.x:0.00},{firstLayer.transform.localPosition.y:0.00}) mirror=({mirrorBody.velocity.x:0.00},{mirrorBody.velocity.y:0.00}) laser=({end.x:0.00},{end.y:0.00})");
    }

    public static void Main()
    {
        // Lines are handled in order against one level. A line that can't be read goes to standard
        // error with no state, and the loop goes on until the end of input.
        Level level = new Level();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string state = level.Run(line);
            if (state == null)
            {
                Console.Error.WriteLine("can't read: " + line);
            }
            else
            {
                Console.WriteLine(state);
            }
        }
    }
}
