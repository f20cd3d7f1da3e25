/*
 * Builds the play scene in code each time it loads. Load registers Build under "PlayScene" and
 * asks for the load, but SceneManager.LoadScene only runs the builder at the end of a frame, so
 * Load steps one frame and Current is set from then on. Build fills one PlayScene in a fixed
 * order: Prefabs first, since later builders read its prefab fields; then the ground, camera and
 * canvas, whose PostAnim and HPBar the player needs; then the player, the enemy and the floor
 * pistol. Projectile, FloorItem and HeldGun are the prefab shapes that Prefabs repeats.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the PlayScene's main loop: builds the objects the scene holds (the player
/// ragdoll, its canvas, the camera, the ground, a pistol on the floor and one enemy soldier) with
/// the project's own components and their field values, and the prefabs they instantiate.
/// </summary>
public class PlayScene
{
    /// <summary>
    /// Set only when the registered builder runs, so it is null until the frame stepped in Load
    /// ends, and every later load of PlayScene replaces it with a new instance.
    /// </summary>
    public static PlayScene Current;

    public GameObject Player, Torso, Head, Canvas, Camera, Enemy, EnemyGun;
    public GameObject[] Legs = new GameObject[2];
    public movement Movement;
    public HPmanager PlayerHP, EnemyHP;
    public PickUpItem HandL, HandR;
    public Arm Arm;
    public Animator PlayerAnim, PostAnim, CanvasAnim, WindowAnim, EnemyAnim;
    public CanvasDirector CanvasDirector;
    public CameraShake Shake;
    public CinemachineBasicMultiChannelPerlin Perlin;
    public Enemymovement EnemyMove;
    public GameObject Bullet, EnemyBullet, Pellet, HitParticle, EnergyCube, Hook;
    public GameObject PistolItem, SmgItem, ShotgunItem, GrappleItem, ShieldItem, ThrownShield;
    public GameObject Pistol, Smg, Shotgun, Grapple, Shield;
    public GameObject FloorPistol;
    public Image HPBar;

    /// <summary>Registers the builder for "PlayScene" and loads it at the end of the next frame.</summary>
    public static void Load()
    {
        // The builder stores its result in Current, so Program and any other reader of
        // PlayScene.Current see the objects from the last load.
        SceneManager.Register("PlayScene", () => Current = Build());
        SceneManager.LoadScene("PlayScene");
        // LoadScene only queues the destroy-and-build to the end of a frame, so without this step
        // Current would still be null when Load returns.
        Engine.Step();
    }

    public static PlayScene Build()
    {
        var s = new PlayScene();
        // Projectile puts every bullet prefab on the Make.Bullet layer, so this keeps bullets from
        // hitting one another.
        Physics2D.IgnoreLayerCollision(Make.Bullet, Make.Bullet);
        // Must come first, because the hands' item list, heads, feet, damage checks and enemy gun
        // read fields such as HitParticle, EnergyCube, EnemyBullet and Pistol, which stay null
        // until this runs.
        s.Prefabs();
        var ground = Make.Object("Ground", new Vector3(0, -3), null, Make.Ground, "Ground");
        ground.Box(200, 1);
        s.BuildCamera();
        // Camera and canvas come before the player because BuildPlayer gives PostAnim to the
        // player's HPmanager and adds the HP bar script to HPBar.
        s.BuildCanvas();
        s.BuildPlayer();
        s.BuildEnemy();
        // An instance of the pistol floor prefab at x 3.5, between the player near x 0 and the
        // enemy at x 12.
        s.FloorPistol = Object.Instantiate(s.PistolItem, new Vector3(3.5f, -1f), Quaternion.identity);
        return s;
    }

    void BuildCamera()
    {
        Camera = Make.Object("Main Camera", new Vector3(0, 0, -10), null, 0, "MainCamera");
        Camera.Add<Camera>();
        var vcam = Make.Object("CM vcam", Vector3.zero);
        vcam.Add<CinemachineVirtualCamera>();
        Perlin = vcam.Add<CinemachineBasicMultiChannelPerlin>();
        PostAnim = Make.Object("PostProcess", Vector3.zero).Add<Animator>();
        Shake = Camera.Add<CameraShake>(c => { c.CVC = new[] { vcam.GetComponent<CinemachineVirtualCamera>() }; c.anim = PostAnim; });
    }

    void BuildCanvas()
    {
        Canvas = Make.Object("PlayerCanvas", Vector3.zero);
        CanvasAnim = Canvas.Add<Animator>();
        Canvas.Add<CanvasScript>();
        var holder = Make.Object("ShieldHolder", Vector3.zero, Canvas.transform).Add<ShieldHolder>();
        var window = Make.Object("PlayerWindow", Vector3.zero, Canvas.transform);
        WindowAnim = window.Add<Animator>();
        var text = Make.Object("Message", Vector3.zero, window.transform).Add<Text>();
        CanvasDirector = Canvas.Add<CanvasDirector>(d => { d.shieldHolder = holder; d.playerwindow = WindowAnim; d.messagetext = text; });
        HPBar = Make.Bar(Canvas.transform, "PlayerHPbar");
    }

    void BuildPlayer()
    {
        Player = Make.Object("Player", Vector3.zero);
        var t = Player.transform;
        // The torso is the player's physical core: its Rigidbody becomes movement.rb, and its
        // transform becomes movement.body and Walljumper.
        Torso = Make.Object("body", new Vector3(0, -1), t, Make.Player, "Player");
        var torsoRb = Torso.Body();
        Torso.Box(1, 2);
        Torso.Add<SpriteRenderer>();
        Torso.Add<balance>(b => b.force = 20);
        for (int i = 0; i < 2; i++)
        {
            // i 0 gives leg_L at x -0.3 and i 1 gives leg_R at x 0.3, both at y -2.2 under the
            // Player root.
            Legs[i] = Make.Object(i == 0 ? "leg_L" : "leg_R", new Vector3(i == 0 ? -0.3f : 0.3f, -2.2f), t, Make.Player, "Player");
            Legs[i].Body();
            Legs[i].Circle(0.3f);
            Legs[i].Add<SpriteRenderer>();
            Legs[i].Add<foot>(f => { f.particle = HitParticle; f.footpos = Legs[i].transform; });
        }
        // Only the two hands get PickUpItem and are passed to movement as Arm1 and Arm2. The
        // arm_R2 segment between them has just a body and Arm.
        HandL = Hand("hand_L", -1.5f);
        var armR2 = Make.Object("arm_R2", new Vector3(1, 0), t, Make.Player);
        armR2.Body();
        Arm = armR2.Add<Arm>(a => a.force = 10);
        HandR = Hand("hand_R", 1.5f);
        Head = Make.Object("Head", new Vector3(0, 0.6f), t, Make.Player, "Player");
        Head.Body();
        Head.Circle(0.5f);
        Head.Add<SpriteRenderer>();
        // Sprites(4) makes a fresh array of four empty sprites, named sprite0 to sprite3, for this
        // head alone.
        var heads = Head.Add<Heads>(h => { h.headImg = Sprites(4); h.activetime = 0.3f; h.energycube = EnergyCube; h.particle7 = HitParticle; });
        Make.Object("targeter", Torso.transform.position, Torso.transform);

        PlayerAnim = Player.Add<Animator>();
        var audio = Player.Add<AudioSource>();
        Movement = Player.Add<movement>(m =>
        {
            m.leftLeg = Legs[0]; m.rightLeg = Legs[1]; m.Arm1 = HandL.gameObject; m.Arm2 = HandR.gameObject;
            m.body = Torso.transform; m.Head = Head; m.rb = torsoRb; m.anim = PlayerAnim;
            // The masks shift a layer index into a one-bit mask, so a layer of 8 would give 256.
            // Ground is the layer the ground object is made on.
            m.distance = 1.5f; m.positionradius = 0.4f; m.ground = 1 << Make.Ground; m.wall = 1 << Make.Wall;
            m.playerpos = Legs[0].transform; m.playerpos2 = Legs[1].transform; m.Walljumper = Torso.transform;
            Make.Sounds(m);
        });
        // Added after movement so that its DIE (and the "Died" state) comes after movement's Update.
        PlayerHP = Player.Add<HPmanager>(h => { h.HP = 10; h.audiosource = audio; h.postanim = PostAnim; });
        Player.Add<ShakeMessanger>();
        PlayerHP.movementscript = Movement;
        // max matches the starting HP of 10 set on PlayerHP, which the bar reads through
        // hpmanager.
        HPBar.gameObject.Add<PlayerHPbar>(b => { b.hpmanager = PlayerHP; b.max = 10; b.speed = 5; });
        // Torso, both legs and the head report hits to PlayerHP. Head is true only for the head
        // part, and the hands and arm get no DamageCheck.
        foreach (var part in new[] { Torso, Legs[0], Legs[1], Head })
            part.Add<DamageCheck>(d => { d.hpmanager = PlayerHP; d.head = Head; d.Head = part == Head; d.particle9 = HitParticle; d.startcolor = Color.white; d.shielldcolor = HitColor; });
    }

    /// <summary>
    /// Builds one hand under Player at (x, -2), turned 90 degrees, with a disabled DistanceJoint2D
    /// and an ArmCircle child of radius 1.5, and returns its PickUpItem.
    /// </summary>
    PickUpItem Hand(string name, float x)
    {
        var hand = Make.Object(name, new Vector3(x, -2f), Player.transform, Make.Player);
        hand.transform.rotation = Quaternion.Euler(0, 0, 90);
        hand.Body();
        hand.Add<AudioSource>();
        hand.Add<DistanceJoint2D>(j => j.enabled = false);
        // ArmCircle is the hand's first child, which is why Program.Status treats a second child,
        // index 1, as the held gun.
        Make.Object("ArmCircle", hand.transform.position, hand.transform, Make.Player, "ArmCircle").Circle(1.5f, true);
        return hand.Add<PickUpItem>(p =>
        {
            // Built from the held-gun prefab fields, so Prefabs must already have run, or every
            // entry would be null.
            p.items = new[] { Pistol, Smg, Shotgun, Grapple, Shield };
            p.handpos = hand.transform;
            // FloorItem and the shield item put their prefabs on the Make.Item layer, which this
            // mask selects.
            p.itemLayer = 1 << Make.Item;
        });
    }

    void BuildEnemy()
    {
        Enemy = Make.Object("Enemy", new Vector3(12, 0));
        var t = Enemy.transform;
        var body = Make.Object("enemy_body", new Vector3(12, -1), t, Make.Enemy);
        var bodyRb = body.Body();
        body.Box(1, 2);
        body.Add<SpriteRenderer>();
        var legs = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // i 0 and 1 give x 11.7 and 12.3. These legs get bodies but no collider, sprite or
            // DamageCheck.
            legs[i] = Make.Object("enemy_leg", new Vector3(11.7f + 0.6f * i, -2.2f), t, Make.Enemy);
            legs[i].Body();
        }
        var head = Make.Object("enemy_head", new Vector3(12, 0.6f), t, Make.Enemy);
        head.Body();
        head.Circle(0.5f);
        head.Add<SpriteRenderer>();
        head.Add<Heads>(h => { h.headImg = Sprites(4); h.activetime = 0.3f; h.Enemy = true; h.energycube = EnergyCube; h.particle7 = HitParticle; });
        var arms = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both arms start at the same point. The gun is parented to arms[0], which is also
            // enemyPistol's hand and Enemymovement's Arm1.
            arms[i] = Make.Object("enemy_arm", new Vector3(11.4f, -0.5f), t, Make.Enemy);
            arms[i].Body();
            arms[i].Add<EnemyArm>(a => a.force = 10);
        }
        EnemyGun = Make.Object("enemy_gun", new Vector3(11, -0.5f), arms[0].transform);
        EnemyGun.transform.localEulerAngles = new Vector3(0, 0, -90);
        var muzzle = Make.Object("muzzle", EnemyGun.transform, -0.5f, 0);
        EnemyGun.Add<AudioSource>();
        EnemyGun.Add<enemyPistol>(g => { g.bullet = EnemyBullet; g.particle = HitParticle; g.muzzle = muzzle.transform; g.bulletSpeed = 40; g.hand = arms[0]; });
        var reload = Make.Bar(t, "enemy_reload");
        EnemyAnim = Enemy.Add<Animator>();
        var audio = Enemy.Add<AudioSource>();
        // The enemy starts with HP 5, half the player's 10, and gets no post-process Animator.
        EnemyHP = Enemy.Add<HPmanager>(h => { h.Enemy = true; h.HP = 5; h.audiosource = audio; });
        EnemyMove = Enemy.Add<Enemymovement>(m =>
        {
            m.Arm1 = arms[0]; m.Arm2 = arms[1]; m.leftLeg = legs[0]; m.rightLeg = legs[1]; m.Head = head;
            m.enemybelowpos = legs[0].transform;
            m.enemyflontpos = Make.Object("front", t, -1.5f, -2).transform;
            m.enemyflontpos2 = Make.Object("front2", t, -1.5f, -2).transform;
            m.ground = 1 << Make.Ground; m.Discover = 15; m.Discover2 = 4; m.anim = EnemyAnim;
            m.EnemyGun = EnemyGun; m.muzzlepos = muzzle.transform; m.enemymask = 1 << Make.Wall;
            m.HasGunNum = 1; m.Pistol_item = PistolItem; m.body = body.transform; m.rb = bodyRb; m.Jumpforce = 10;
            m.barimg = Make.Bar(t, "enemy_ammo"); m.reroadbar = reload.gameObject;
        });
        // Only the enemy's body and head take damage, and Head is true just for the head.
        foreach (var part in new[] { body, head })
            part.Add<DamageCheck>(d => { d.hpmanager = EnemyHP; d.head = head; d.Head = part == head; d.particle9 = HitParticle; d.startcolor = Color.white; d.shielldcolor = HitColor; });
    }

    /// <summary>
    /// Pale red, given to every DamageCheck on both fighters as shielldcolor alongside a white
    /// startcolor.
    /// </summary>
    static readonly Color HitColor = new Color(1, 0.3f, 0.3f);

    /// <summary>
    /// Returns n new sprites named sprite0 up to sprite(n-1). Each call builds a new array, so the
    /// player's and enemy's heads share no sprites.
    /// </summary>
    static Sprite[] Sprites(int n)
    {
        var sprites = new Sprite[n];
        for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = "sprite" + i };
        return sprites;
    }

    /// <summary>
    /// Builds every prefab the scene instantiates. Order matters: floor items come before the held
    /// guns that point back to them, ThrownShield before Shield, and Hook before Grapple.
    /// </summary>
    void Prefabs()
    {
        HitParticle = Make.Particle("HitParticle");
        Bullet = Projectile("Bullet", "Bullet");
        EnemyBullet = Projectile("EnemyBullet", "MiniBullet");
        Pellet = Projectile("ShotGunBullet", "ShotGunBullet");
        EnergyCube = Make.Prefab("EnergyCube");
        EnergyCube.Body();
        EnergyCube.Circle(0.2f, true);
        EnergyCube.Add<EnergyCube>(c => { c.homingspeed = 5; c.mutekiTime = 0.5f; });
        Hook = Make.Prefab("Hook", 0, "Hook");
        Hook.Body();
        Hook.Circle(0.2f);
        Hook.Add<HingeJoint2D>(j => j.enabled = false);
        Hook.Add<Grappling_Hook>();

        PistolItem = FloorItem("Gun_Pistol");
        // GetChild(1) is the bar, because FloorItem adds the light child first and the bar second.
        PistolItem.Add<Pistol_Item>(i => { i.BulletNUM = 15; i.bulletbar = PistolItem.transform.GetChild(1).GetComponent<Image>(); });
        SmgItem = FloorItem("Gun_Submachinegun");
        SmgItem.Add<SubmachineGun_Item>(i => { i.BulletNUM = 30; i.bulletbar = SmgItem.transform.GetChild(1).GetComponent<Image>(); });
        ShotgunItem = FloorItem("Gun_Shotgun");
        // The shotgun's floor item reuses Pistol_Item with both maxNum and BulletNUM set to 9. The
        // pistol gets 15 and the SMG 30, neither with maxNum.
        ShotgunItem.Add<Pistol_Item>(i => { i.maxNum = 9; i.BulletNUM = 9; i.bulletbar = ShotgunItem.transform.GetChild(1).GetComponent<Image>(); });
        GrappleItem = FloorItem("Gun_Grapplegun");
        GrappleItem.Add<GrapplingGun_Item>();
        ThrownShield = Make.Prefab("Shield");
        ThrownShield.Body();
        var solid = ThrownShield.Box(1, 1);
        ThrownShield.Add<Item>(i => i.collider = solid);
        Shield = Make.Prefab("Consent");
        // Consent gets a fresh ShieldCanvas prefab and the ThrownShield built just above, so that
        // prefab must exist first.
        Shield.Add<Consent>(c => { c.bulletcanvas = Make.Prefab("ShieldCanvas"); c.Consent_Item = ThrownShield; });
        ShieldItem = Make.Prefab("Item_Shield", Make.Item);
        ShieldItem.Circle(0.5f, true);
        ShieldItem.Add<SpriteRenderer>();
        ShieldItem.Add<Consent_Item>(c => { c.Nomal = new Sprite(); c.Grow = new Sprite(); });

        Pistol = HeldGun("Pistol", out var muzzle, out var bar, out var reload);
        Pistol.Add<Pistol>(g =>
        {
            g.bullet = Bullet; g.particle = HitParticle; g.muzzle = muzzle; g.cool_Time = 0.3f; g.reroad_Time = 1.5f;
            g.bulletSpeed = 40; g.handow = 1; g.Pistol_Item = PistolItem; g.barimg = bar; g.reroadbar = reload;
            Make.Sounds(g);
        });
        Smg = HeldGun("SubmachineGun", out muzzle, out bar, out reload);
        Smg.Add<SubmachineGun>(g =>
        {
            g.NumBullet = 30; g.bullet = Bullet; g.particle = HitParticle; g.muzzle = muzzle; g.Bure = 0.05f; g.cool_Time = 0.1f;
            g.reroad_Time = 2f; g.bulletSpeed = 40; g.handow = 0.5f; g.SubmachineGun_Item = SmgItem; g.barimg = bar; g.reroadbar = reload;
            Make.Sounds(g);
        });
        Shotgun = HeldGun("ShotGun", out muzzle, out bar, out reload);
        Shotgun.Add<ShotGun>(g =>
        {
            g.bullet = Pellet; g.particle = HitParticle; g.muzzle = muzzle; g.cool_Time = 0.5f; g.reroad_Time = 2f; g.bulletSpeed = 40;
            g.handow = 2; g.Bure = 0.2f; g.Pistol_Item = ShotgunItem; g.barimg = bar; g.reroadbar = reload;
            Make.Sounds(g);
        });
        Grapple = HeldGun("GrapplingGun", out muzzle, out bar, out reload);
        Grapple.Add<LineRenderer>();
        Grapple.Add<GrapplingGun>(g =>
        {
            g.grappling_hook = Hook; g.GrapplingGun_Item = GrappleItem; g.particle = HitParticle; g.muzzle = muzzle;
            g.bulletSpeed = 40; g.handow = 1; g.hikiyosepower = 1; g.roapdistance = 20;
            Make.Sounds(g);
        });
    }

    /// <summary>
    /// Makes a bullet prefab on the Make.Bullet layer with the given tag, a 0.1 circle and a
    /// Bullet1 with its own hit particle named after it; EnemyBullet, for example, gets
    /// EnemyBulletHit.
    /// </summary>
    static GameObject Projectile(string name, string tag)
    {
        var p = Make.Prefab(name, Make.Bullet, tag);
        p.Body();
        p.Circle(0.1f);
        p.Add<Bullet1>(b => { b.particle2 = Make.Particle(name + "Hit"); b.DeleteTime = 2; });
        return p;
    }

    /// <summary>
    /// Makes a floor pickup on the Make.Item layer: a circle of radius 0.5, a 1 by 0.5 box kept as
    /// Item.collider, then a light child and a bar child in that order.
    /// </summary>
    static GameObject FloorItem(string name)
    {
        var item = Make.Prefab(name, Make.Item);
        item.Body();
        item.Circle(0.5f, true);
        var solid = item.Box(1, 0.5f);
        item.Add<SpriteRenderer>();
        item.Add<Item>(i => i.collider = solid);
        Make.Object("light", Vector3.zero, item.transform);
        Make.Bar(item.transform, "bar");
        return item;
    }

    /// <summary>
    /// Makes a held-gun prefab with sound and a sprite, plus a muzzle child at (0.5, 0) and ammo
    /// and reload bars, all returned through the out parameters.
    /// </summary>
    static GameObject HeldGun(string name, out Transform muzzle, out Image bar, out GameObject reload)
    {
        var gun = Make.Prefab(name);
        gun.Add<AudioSource>();
        gun.Add<SpriteRenderer>();
        muzzle = Make.Object("muzzle", new Vector3(0.5f, 0), gun.transform).transform;
        bar = Make.Bar(gun.transform, "ammo");
        reload = Make.Bar(gun.transform, "reload").gameObject;
        return gun;
    }
}
