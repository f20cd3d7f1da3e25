/*
 * Checks damage, enemy, hazard and energy-cube behaviour by building scenes with Scene() or Make,
 * advancing frames with Engine.Step and Engine.Run, and asserting on HP, animator state, sound
 * plays and which clones exist by name. Step counts are read as frames of 0.02 s, as the fire-rate
 * arithmetic in J09_LoadoutsFireAndReload shows. Shot and Mover place a tagged body on a spot so
 * that the following step registers the contact.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DamageTests : GameTest
{
    /// <summary>A projectile with the given tag placed on a part, as a hit.</summary>
    static GameObject Shot(string tag, GameObject part)
    {
        var shot = Make.Object("shot", part.transform.position, null, Make.Bullet, tag);
        shot.Body();
        shot.Circle(0.1f);
        return shot;
    }

    [Fact]
    public void J08_PlayerDiesOnceThrowsHandsAndDropsCubes()
    {
        var s = Scene();
        // The enemy is switched off so nothing but the HP change acts on the player.
        s.Enemy.SetActive(false);
        var bar = s.HPBar;
        PressKey(KeyCode.E);
        Engine.Step();
        // deathCount is read after setup so that only the death this test causes is counted.
        int deaths = TimeCounter.deathCount;
        // A negative HP is set at once; five steps later Dead is set and deathCount has risen by
        // exactly one, so the death is handled only once.
        s.PlayerHP.HP = -1.42f;
        Engine.Run(5);
        Assert.True(movement.Dead);
        Assert.Equal(deaths + 1, TimeCounter.deathCount);
        Assert.Equal("Died", s.PlayerAnim.state);
        Assert.Contains("youaredead", s.CanvasAnim.triggers);
        Assert.False(s.HandL.enabled || s.HandR.enabled);
        Assert.Equal(1, s.HandR.transform.childCount);
        Assert.Single(Named("Gun_Pistol(Clone)"));
        Assert.Equal(4, Named("EnergyCube(Clone)").Length);
        var heads = s.Head.GetComponent<Heads>();
        // Setting dead on Heads directly switches the head sprite to headImg[3] within two steps.
        heads.dead = true;
        Engine.Run(2);
        Assert.Same(heads.headImg[3], s.Head.GetComponent<SpriteRenderer>().sprite);
        // The HP bar is near 0.93 seven steps after the death and empty 100 steps later, so it
        // drains over time instead of jumping to 0.
        Assert.Equal(0.93f, bar.fillAmount, 2);
        Engine.Run(100);
        Assert.Equal(0, bar.fillAmount);
    }

    /// <summary>
    /// Each row is the HP lost from 10 by one hit: head costs twice the body and core three times,
    /// so MiniBullet gives 0.5, 1 and 1.5, except BossBullet, which gives 1, 1.8 and 2.
    /// </summary>
    [Theory]
    [InlineData("Bullet", "body", 1f)]
    [InlineData("MiniBullet", "body", 0.5f)]
    [InlineData("ShotGunBullet", "body", 0.8f)]
    [InlineData("BossBullet", "body", 1f)]
    [InlineData("Bullet", "head", 2f)]
    [InlineData("MiniBullet", "head", 1f)]
    [InlineData("ShotGunBullet", "head", 1.6f)]
    [InlineData("BossBullet", "head", 1.8f)]
    [InlineData("Bullet", "core", 3f)]
    [InlineData("MiniBullet", "core", 1.5f)]
    [InlineData("ShotGunBullet", "core", 2.4f)]
    [InlineData("BossBullet", "core", 2f)]
    public void J08_DamageTableByZoneAndTag(string tag, string zone, float loss)
    {
        var s = Scene();
        s.EnemyHP.HP = 10;
        // The core is a child of the enemy on the Enemy layer and routes its hits to the enemy's
        // HPmanager; one step passes before the shot so the core is in place first.
        var core = Make.Object("core", new Vector3(12, -4), s.Enemy.transform, Make.Enemy);
        core.Circle(0.3f);
        core.Add<SpriteRenderer>();
        core.Add<CombatCore>(c => c.hpmanager = s.EnemyHP);
        Engine.Step();
        // The zone name picks the core, the enemy's head or its body, and the hit is resolved on
        // the next step.
        Shot(tag, zone == "core" ? core : zone == "head" ? s.EnemyMove.Head : s.EnemyMove.body.gameObject);
        Engine.Step();
        Assert.Equal(10 - loss, s.EnemyHP.HP, 3);
    }

    [Fact]
    public void J08_HitLockoutsAndPellets()
    {
        var s = Scene();
        s.Enemy.SetActive(false);
        var hp = s.PlayerHP;
        var leg = s.Legs[0].GetComponent<SpriteRenderer>();
        // Leg and torso are hit in the same step and the expected HP is 9; the leg sprite is
        // tinted by the hit and white again five steps later.
        Shot("Bullet", s.Legs[0]); Shot("Bullet", s.Torso);
        Engine.Step();
        Assert.Equal(9, hp.HP);
        Assert.NotEqual(Color.white, leg.color);
        Engine.Run(5);
        Assert.Equal(Color.white, leg.color);
        // Two ShotGunBullet pellets at 0.8 each take 9 to 7.4, so both pellets count although they
        // land together.
        Shot("ShotGunBullet", s.Torso); Shot("ShotGunBullet", s.Torso);
        Engine.Run(4);
        Assert.Equal(7.4f, hp.HP, 3);

        // A CombatCore on the player routes its hits to the player's HPmanager.
        var core = Make.Object("core", new Vector3(0, 4), s.Player.transform);
        core.Circle(0.3f);
        core.Add<SpriteRenderer>();
        core.Add<CombatCore>(c => c.hpmanager = hp);
        Engine.Step();
        // From 7.4 the core hit alone explains 4.4 (a Bullet on a core costs 3 in the damage
        // table), so the head hit five steps later is expected to cost nothing; after 20 more
        // steps a head hit costs 2 again, giving 2.4.
        Shot("Bullet", core);
        Engine.Run(5);
        Shot("Bullet", s.Head);
        Engine.Run(5);
        Assert.Equal(4.4f, hp.HP, 3);
        Engine.Run(20);
        Shot("Bullet", s.Head);
        Engine.Step();
        Assert.Equal(2.4f, hp.HP, 3);
        Engine.Step();
        // At 2.4 HP Dying is on and Dying_intensity is 1.3 − HP/4, here 1.3 − 0.6 = 0.7; at 9.5 in
        // the lava test Dying is still off.
        Assert.True(s.PostAnim.GetBool("Dying"));
        Assert.Equal(1.3f - 2.4f / 4, s.PostAnim.GetFloat("Dying_intensity"), 3);
    }

    [Fact]
    public void J08_LavaAndBlastCostHPPerSecond()
    {
        var s = Scene();
        s.Enemy.SetActive(false);
        // A trigger under the torso tagged Lava leaves 9.5 HP after 50 steps; retagged Blast it
        // takes HP from 9.5 to 3.5 in 25 steps, 6 HP in half a second at 0.02 s a step, so the tag
        // alone sets the rate.
        var lava = Make.Object("lava", s.Torso.transform.position, null, 0, "Lava");
        lava.Box(0.2f, 0.2f).isTrigger = true;
        Engine.Run(50);
        Assert.Equal(9.5f, s.PlayerHP.HP, 1);
        Assert.False(s.PostAnim.GetBool("Dying"));
        lava.tag = "Blast";
        Engine.Run(25);
        Assert.Equal(3.5f, s.PlayerHP.HP, 1);
    }

    [Fact]
    public void J08_TimedBulletBlinksThenBursts()
    {
        Make.Object("ground", Vector3.zero);
        var particle = Make.Particle("burst");
        var b = Make.Object("bomb", Vector3.zero);
        b.Add<SpriteRenderer>();
        b.Add<AudioSource>();
        // With blinktime 1 the sprite is White after 12 steps, and by step 52 the bomb is
        // destroyed leaving one burst clone.
        var timed = b.Add<Bullet2>(x => { x.particle = particle; x.blinktime = 1; x.Nomal = new Sprite(); x.White = new Sprite(); });
        Engine.Run(12);
        Assert.Same(timed.White, b.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(40);
        Assert.False(b);
        Assert.Single(Named("burst(Clone)"));
    }
}

public class EnemyTests : GameTest
{
    [Fact]
    public void J09_SoldierWakesWalksShootsAndDrops()
    {
        var s = Scene();
        // The door starts at locknum 2 and the enemy's death is expected to bring it down to 1.
        var door = Make.Object("door", new Vector3(30, 0)).Add<LockDoor>(d => d.locknum = 2);
        s.EnemyMove.LockDoor = door.gameObject;
        // The floor pistol is removed so that the only Gun_Pistol clone found later is the enemy's
        // drop.
        Object.Destroy(s.FloorPistol);
        Engine.Step();
        Assert.True(s.EnemyMove.Rise);
        Assert.Equal(2, s.EnemyAnim.GetInteger("STATE"));
        Engine.Run(40);
        Assert.Single(Named("EnemyBullet(Clone)"));
        s.Torso.transform.position = new Vector3(20, -1);
        Engine.Step();
        Assert.Equal(1, s.EnemyAnim.GetInteger("STATE"));
        // At HP 0 the enemy's gun object is destroyed and a Gun_Pistol clone dropped instead, with
        // Left set and BulletNUM 15.
        s.EnemyHP.HP = 0;
        Engine.Run(5);
        var drop = Assert.Single(Named("Gun_Pistol(Clone)"));
        Assert.True(drop.GetComponent<Pistol_Item>().Left);
        Assert.Equal(15, drop.GetComponent<Pistol_Item>().BulletNUM);
        Assert.False(s.EnemyGun);
        Assert.Equal(1, door.locknum);
        Assert.Equal("Dead_Enemy", s.EnemyAnim.state);
        // Leg velocity is compared 30 steps apart after death and must be identical.
        var leg = s.EnemyMove.leftLeg.GetComponent<Rigidbody2D>();
        Engine.Run(30);
        var stride = leg.velocity;
        Engine.Run(30);
        Assert.Equal(stride, leg.velocity);
    }

    [Theory]
    [InlineData(1, 0.7f, 15, 1)]
    [InlineData(2, 0.05f, 30, 1)]
    [InlineData(3, 0.5f, 3, 3)]
    public void J09_LoadoutsFireAndReload(int gun, float cool, int rounds, int perRound)
    {
        var s = Scene(x => x.EnemyMove.HasGunNum = gun);
        var audio = s.EnemyGun.GetComponent<AudioSource>();
        // The run length is (cool + 0.06) × rounds / 0.02 steps, taking 0.02 s a step: about (0.7
        // + 0.06) × 15 / 0.02 = 570 for gun 1, (0.05 + 0.06) × 30 / 0.02 = 165 for gun 2 and (0.5
        // + 0.06) × 3 / 0.02 = 84 for gun 3, by which rounds × perRound sounds (9 for gun 3) must
        // have played and the reload bar be up.
        Engine.Run(Mathf.FloorToInt((cool + 0.06f) * rounds / 0.02f));
        Assert.Equal(rounds * perRound, audio.plays);
        Assert.True(s.EnemyMove.reroadbar.activeSelf);
        // 160 more steps, 3.2 s, must end the reload and bring more plays.
        Engine.Run(160);
        Assert.False(s.EnemyMove.reroadbar.activeSelf);
        Assert.True(audio.plays > rounds * perRound);
    }

    [Fact]
    public void J09_WallHoldsFireAndAHitWakesFromTwiceDiscover()
    {
        // With Discover 8 and a wall 10 tall at x 6, five steps pass without rising; a Bullet on
        // the body then wakes the enemy within 60 steps, yet no enemy bullet may exist while the
        // wall stands.
        var s = Scene(x => x.EnemyMove.Discover = 8);
        Make.Object("wall", new Vector3(6, -1), null, Make.Wall).Box(1, 10);
        Engine.Run(5);
        Assert.False(s.EnemyMove.Rise);
        var shot = Make.Object("shot", s.EnemyMove.body.position, null, Make.Bullet, "Bullet");
        shot.Body();
        shot.Circle(0.1f);
        Engine.Run(60);
        Assert.True(s.EnemyMove.Rise);
        Assert.Empty(Named("EnemyBullet(Clone)"));
    }
}

public class HazardTests : GameTest
{
    /// <summary>
    /// A small circle with a body at the given point, so it overlaps whatever is placed there on
    /// the next step.
    /// </summary>
    static GameObject Mover(string name, Vector3 at, string tag = "Untagged")
    {
        var g = Make.Object(name, at, null, 0, tag);
        g.Body();
        g.Circle(0.2f);
        return g;
    }

    [Fact]
    public void J16_LavaSplashesAfterItsGraceButNotForCircle()
    {
        var particle = Make.Particle("splash");
        var lava = Make.Object("lava", Vector3.zero);
        lava.Box(4, 1).isTrigger = true;
        lava.Add<Lava>(l => l.particle = particle);
        // The early mover sits in the lava from the start and after 10 steps no splash exists; a
        // mover named circle entering later makes none either, while rock, which differs only in
        // name and x position, leaves one splash clone.
        Mover("early", Vector3.zero);
        Engine.Run(10);
        Assert.Empty(Named("splash"));
        Mover("circle", Vector3.zero);
        Engine.Step();
        Assert.Empty(Named("splash"));
        Mover("rock", new Vector3(1, 0));
        Engine.Step();
        Assert.Single(Named("splash(Clone)"));
    }

    [Fact]
    public void J16_BlocksBreakFromListedTagsAndSplit()
    {
        var particle = Make.Particle("dust");
        var cube = Make.Prefab("Cube");
        var strong = Make.Object("strong", Vector3.zero);
        strong.Box(1, 1);
        var paint = strong.Add<SpriteRenderer>();
        // The strong block has HP 2, a damage colour and cube drops; weak keeps its defaults and
        // sits 5 to the right, so each block only meets the movers placed on it.
        strong.Add<BreakObject>(b => { b.HP = 2; b.particle = particle; b.Cube = cube; b.damagecolor = new Color(1, 0, 0); });
        var weak = Make.Object("weak", new Vector3(5, 0));
        weak.Box(1, 1);
        weak.Add<BreakObject>(b => b.particle = particle);
        Engine.Step();
        // A BossBullet leaves HP at 2; a Hook paints the block red, and six steps later its colour
        // is (0, 0, 0, 0).
        Mover("boss shot", Vector3.zero, "BossBullet");
        Engine.Step();
        Assert.Equal(2, strong.GetComponent<BreakObject>().HP);
        Mover("hook", Vector3.zero, "Hook");
        Engine.Step();
        Assert.Equal(new Color(1, 0, 0), paint.color);
        Engine.Run(6);
        Assert.Equal(new Color(0, 0, 0, 0), paint.color);
        // A Bullet and a ShotGunBullet break both blocks within two steps, leaving four Cube
        // clones and two dust clones in all.
        Mover("shot", Vector3.zero, "Bullet");
        Mover("shot", new Vector3(5, 0), "ShotGunBullet");
        Engine.Run(2);
        Assert.False(strong);
        Assert.False(weak);
        Assert.Equal(4, Named("Cube(Clone)").Length);
        Assert.Equal(2, Named("dust(Clone)").Length);
    }

    [Fact]
    public void J16_ShakeObjectShakesAndSoundsOnceForThePlayer()
    {
        var s = Scene();
        var thing = Make.Object("crate", new Vector3(30, 0));
        thing.Box(1, 1);
        var audio = thing.Add<AudioSource>();
        thing.Add<ShakeObject>();
        // An untagged mover sets the camera noise amplitude to 0.5 without any sound; two
        // Player-tagged movers touching in the same step play the sound only once.
        Mover("rock", new Vector3(30, 0));
        Engine.Step();
        Assert.Equal(0.5f, s.Perlin.m_AmplitudeGain);
        Assert.Equal(0, audio.plays);
        Mover("p1", new Vector3(30, 0), "Player");
        Mover("p2", new Vector3(30, 0.5f), "Player");
        Engine.Step();
        Assert.Equal(1, audio.plays);
    }

    [Fact]
    public void J16_TimersSwitchOffAndDelete()
    {
        var g = Make.Object("spark", Vector3.zero);
        var circle = g.Circle(1);
        // ColliderTimer with Time 0.1 has turned the circle off by step 7 (0.14 s) while the
        // object survives; InstantDelete with 0.3 has destroyed it by step 17 (0.34 s).
        g.Add<ColliderTimer>(t => { t.circle = circle; t.Time = 0.1f; });
        g.Add<InstantDelete>(d => d.DeleteTime = 0.3f);
        Engine.Run(7);
        Assert.False(circle.enabled);
        Assert.True(g);
        Engine.Run(10);
        Assert.False(g);
    }
}

public class EnergyCubeTests : GameTest
{
    [Fact]
    public void J25_CubesBurstHomeAndVanishAtTheHead()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        // Spawned 100 to the right of the head, the cube keeps its first-step velocity for 20
        // steps, then its x velocity starts to fall as it heads back; touching the head destroys
        // it on the next step.
        var cube = Object.Instantiate(s.EnergyCube, s.Head.transform.position + new Vector3(100, 0), Quaternion.identity);
        var rb = cube.GetComponent<Rigidbody2D>();
        Engine.Step();
        Vector2 burst = rb.velocity;
        Engine.Run(20);
        Assert.Equal(burst, rb.velocity);
        Engine.Run(10);
        Vector2 before = rb.velocity;
        Engine.Step();
        Assert.True(rb.velocity.x < before.x);
        cube.transform.position = s.Head.transform.position;
        Engine.Step();
        Assert.False(cube);
    }

    [Fact]
    public void J25_ShieldCubesGoAtHomingSpeedAndCubesStopWhenDead()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        var head = s.Head.transform.position;
        var cube = Object.Instantiate(s.EnergyCube, head + new Vector3(6, 0), Quaternion.identity);
        // A shield cube 6 to the right of the head moves at exactly (-5, 0) after 27 steps,
        // straight at the head at speed 5.
        cube.GetComponent<EnergyCube>().shieldcube = true;
        Engine.Run(27);
        Assert.Equal(new Vector2(-5, 0), cube.GetComponent<Rigidbody2D>().velocity);

        // With movement.Dead set, a cube spawned right on the head is disabled within three steps
        // and never destroyed.
        movement.Dead = true;
        var late = Object.Instantiate(s.EnergyCube, head, Quaternion.identity);
        Engine.Run(3);
        Assert.False(late.GetComponent<EnergyCube>().enabled);
        Assert.True(late);
    }
}
