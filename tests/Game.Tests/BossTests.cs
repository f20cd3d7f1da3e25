/*
 * Drives the boss fights (the blaster robot and its shield, the core with its laser needle and
 * homing bombs, and the beta walker) by building each boss from parts with Make, stepping the
 * engine and asserting on animator triggers and states, sound plays, velocities and clones found
 * by name. Movie gives every boss a cutscene director, and each test expects it to be stopped
 * while the boss lives and playing again once HP reaches 0. Engine.Step advances one frame, so the
 * counts passed to Engine.Run bound when each phase must have begun.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests : GameTest
{
    /// <summary>
    /// Parts go on the Enemy layer unless told otherwise and get a body, so callers can read their
    /// Rigidbody2D with GetComponent, as the legs and guns below do.
    /// </summary>
    static GameObject Part(string name, Transform parent, Vector3 at, int layer = Make.Enemy)
    {
        var g = Make.Object(name, at, parent, layer);
        g.Body();
        return g;
    }

    /// <summary>The boss's cutscene, played to its STOP as on entering the boss room.</summary>
    static BossMovie Movie()
    {
        var m = Make.Object("BossMovie", Vector3.zero);
        // Director is given two (time, name) pairs, 0 with STOP and 10 with none; because the
        // tests expect isPlaying false before the boss dies, the started director must already be
        // halted when the boss code runs.
        var movie = m.Add<BossMovie>(b => b.pd = Director(m, (0, "STOP"), (10, "none")));
        movie.pd.Play();
        return movie;
    }

    /// <summary>
    /// Arms are Enemy-layer parts with a body that carry the given component, here CombatArm or
    /// EnemyArm.
    /// </summary>
    static T Arm<T>(Transform parent, Vector3 at) where T : Component => Part("arm", parent, at).Add<T>();

    [Fact]
    public void J10_RobotBlastsDefendsAndExplodes()
    {
        // The targeter stands 30 units left of the robot, and the first step answers with the
        // WalkLeft state.
        Make.Object("targeter", new Vector3(-30, 0));
        var robot = Make.Object("Robot", new Vector3(0, 0));
        var t = robot.transform;
        var anim = robot.Add<Animator>();
        var shieldObj = Make.Object("shield", Vector3.zero, t);
        // Two arms on each side, but only the first of each side is checked for isFollow; armR[0]
        // also serves as the gun that carries the blaster.
        var armR = new[] { Arm<CombatArm>(t, Vector3.zero), Arm<CombatArm>(t, Vector3.zero) };
        var armL = new[] { Arm<CombatArm>(t, Vector3.zero), Arm<CombatArm>(t, Vector3.zero) };
        var gun = armR[0].gameObject;
        var sound = gun.Add<AudioSource>();
        var bullet = Make.Prefab("BossShot");
        bullet.Body();
        // Blaster and robot share one AudioSource, so sound.plays below counts what both of them
        // play.
        var blaster = gun.Add<Blaster>(b => { b.bullet = bullet; b.muzzle = gun.transform; b.Base = robot; b.sound = sound; b.rb = gun.GetComponent<Rigidbody2D>(); b.combatarm = armR[0]; });
        var shielder = robot.Add<Shielder>(x => x.shield = shieldObj);
        var movie = Movie();
        var electro = Make.Object("electro", Vector3.zero, t);
        electro.SetActive(false);
        var hp = robot.Add<HPmanager>(h => { h.Enemy = true; h.HP = 40; });
        robot.Add<CombatRobot>(r =>
        {
            r.Leg = new[] { Part("leg", t, Vector3.zero).GetComponent<Rigidbody2D>(), Part("leg", t, Vector3.zero).GetComponent<Rigidbody2D>() };
            r.arm_R = armR; r.arm_L = armL; r.body = t; r.blaster = blaster; r.shielder = shielder; r.bossMovie = movie;
            r.energyCube = Make.Prefab("Cube"); r.shieldcube = Make.Prefab("ShieldCube"); r.deadparticle = Make.Prefab("Boom");
            r.electropaticle = electro; r.bosssound = robot.Add<AudioSource>(); r.sound = sound;
        });
        Engine.Step();
        Assert.Equal("WalkLeft", anim.state);
        // Counting steps from setup: four plays with the right arm following by step 41, and by
        // step 121 twelve plays with the shield up, Defense set and the left arm following
        // instead.
        Engine.Run(40);
        Assert.Equal(4, sound.plays);
        Assert.True(armR[0].isFollow && !armL[0].isFollow);
        Engine.Run(80);
        Assert.Equal(12, sound.plays);
        Assert.True(shieldObj.activeSelf);
        Assert.Equal("Defense", anim.state);
        Assert.True(armL[0].isFollow && !armR[0].isFollow);
        // The shield is still up at step 346 and gone at step 347, which pins the end of the
        // defence to that single step.
        Engine.Run(225);
        Assert.True(shieldObj.activeSelf);
        Engine.Step();
        Assert.False(shieldObj.activeSelf);
        // By step 387 the shared source has played 16 times, four more than the count asserted at
        // step 121.
        Engine.Run(40);
        Assert.Equal(16, sound.plays);

        // The director must be stopped while the robot lives, so the true asserted after death
        // shows that the death is what sets it playing.
        Assert.False(movie.pd.isPlaying);
        // HP is set to 0 directly; within 15 steps the electric effect is on and shield and
        // blaster are off, and the robot object is destroyed within 90 more, leaving 13 Cube, one
        // ShieldCube and two Boom clones.
        hp.HP = 0;
        Engine.Run(15);
        Assert.True(electro.activeSelf);
        Assert.False(shieldObj.activeSelf);
        Assert.False(blaster.enabled);
        Engine.Run(90);
        Assert.False(robot);
        Assert.Equal(13, Named("Cube(Clone)").Length);
        Assert.Single(Named("ShieldCube(Clone)"));
        Assert.Equal(2, Named("Boom(Clone)").Length);
        Assert.True(movie.pd.isPlaying);
    }

    [Fact]
    public void J10_ShieldPushesByTheHitterAndTag()
    {
        // Shield and hitter overlap at the origin, so the first step reports the contact.
        var shield = Part("shield", null, Vector3.zero);
        shield.Circle(1);
        var sound = shield.Add<AudioSource>();
        shield.Add<Shield>(x => { x.rb = shield.GetComponent<Rigidbody2D>(); x.sound = sound; });
        var hit = Make.Object("hit", Vector3.zero, null, 0, "BossBullet");
        // Rotating the hitter 90 degrees about z turns its right axis to +y; since both objects
        // sit at the same point there is no line between centres, so the expected y velocity of 30
        // shows the push follows the hitter's facing.
        hit.transform.rotation = Quaternion.Euler(0, 0, 90);
        hit.Circle(0.1f);
        Engine.Step();
        Assert.Equal(30, shield.GetComponent<Rigidbody2D>().velocity.y, 3);
        // Pitch must land in 0.8..1, and exactly one sound plays for the single hit.
        Assert.InRange(sound.pitch, 0.8f, 1f);
        Assert.Equal(1, sound.plays);
    }

    [Fact]
    public void J11_CoreHoversCyclesItsPhasesAndDies()
    {
        // The head sits 20 to the right and the floor 10 below on the Ground layer, which the
        // ground mask set at 1 << Make.Ground lets the core see.
        var head = Make.Object("Head", new Vector3(20, 0));
        head.Circle(0.5f);
        Make.Object("floor", new Vector3(0, -10), null, Make.Ground).Box(100, 1);
        var core = Part("Core", null, Vector3.zero);
        var anim = core.Add<Animator>();
        var needle = Make.Object("needle", Vector3.zero).Add<Animator>();
        var movie = Movie();
        var hp = core.Add<HPmanager>(h => { h.Enemy = true; h.HP = 30; });
        core.Add<CoreEnemy>(c =>
        {
            c.rb = core.GetComponent<Rigidbody2D>(); c.anim = anim; c.needleanim = needle; c.ground = 1 << Make.Ground;
            c.deadparticle = Make.Prefab("Boom"); c.bossmovie = movie;
        });
        // GetUp fires on the first step and upward velocity follows on the second.
        Engine.Step();
        Assert.Contains("GetUp", anim.triggers);
        Engine.Step();
        Assert.True(core.GetComponent<Rigidbody2D>().velocity.y > 0);
        // Counting steps from setup: Cool and the needle's Lazer by 52, no new trigger up to 702,
        // Missile within steps 703..707 and Cool again by 1212, which bounds the length of each
        // phase.
        Engine.Run(50);
        Assert.Equal(new[] { "GetUp", "Cool" }, anim.triggers);
        Assert.Equal(new[] { "GetUp", "Lazer" }, needle.triggers);
        Engine.Run(650);
        Assert.Equal(new[] { "GetUp", "Cool" }, anim.triggers);
        Engine.Run(5);
        Assert.Equal(new[] { "GetUp", "Cool", "Missile" }, anim.triggers);
        Engine.Run(505);
        Assert.Equal(new[] { "GetUp", "Cool", "Missile", "Cool" }, anim.triggers);

        // Placed about 30 above the floor with zero velocity, the core is expected to keep exactly
        // 0 vertical speed two steps later rather than fall.
        core.transform.position = new Vector3(0, 20);
        core.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Engine.Run(2);
        Assert.Equal(0, core.GetComponent<Rigidbody2D>().velocity.y);

        Assert.False(movie.pd.isPlaying);
        // At HP 0 both animators are disabled and the movie plays within one step; the object
        // itself goes only after the dead message, which the test sends, and leaves one Boom
        // clone.
        hp.HP = 0;
        Engine.Step();
        Assert.False(anim.enabled || needle.enabled);
        Assert.True(movie.pd.isPlaying);
        core.SendMessage("dead");
        Engine.Step();
        Assert.False(core);
        Assert.Single(Named("Boom(Clone)"));
    }

    [Fact]
    public void J11_LaserNeedleBomberAndHomingBomb()
    {
        // The head is 20 below the laser's origin and the wall's box spans y 9..11, so a beam cast
        // upward first meets the wall at y 9.
        var head = Make.Object("Head", new Vector3(0, -20));
        head.Circle(0.5f);
        var wall = Make.Object("wall", new Vector3(0, 10), null, Make.Wall);
        wall.Box(10, 2);
        var effect = Make.Object("effect", Vector3.zero);
        var line = Make.Object("laser", Vector3.zero).Add<LineRenderer>();
        line.gameObject.Add<CoreLazer>(l => { l.lr = line; l.hitlayer = 1 << Make.Wall; l.effectpos = effect.transform; });
        // _Float starts at 3 so the first step visibly overwrites it with intensity 0, and with 2
        // after intensity changes, showing Needle writes intensity into the material each step.
        var mat = new Material();
        mat.SetFloat("_Float", 3);
        var needle = line.gameObject.Add<Needle>(n => { n.needleMat = mat; n.intensity = 0; });

        var bomb = Make.Prefab("Bomb");
        bomb.Body();
        bomb.Circle(0.3f);
        // Three wing children; GetChild(0) is checked as hidden right after launch and shown ten
        // steps later.
        var wings = new[] { Make.Object("w", Vector3.zero, bomb.transform), Make.Object("w", Vector3.zero, bomb.transform), Make.Object("w", Vector3.zero, bomb.transform) };
        bomb.Add<EnemyBomb>(b => { b.effect = Make.Prefab("Blast"); b.homingspeed = 10; b.mutekiTime = 0.2f; b.wing = wings; b.eye = Make.Object("eye", Vector3.zero, bomb.transform); });
        var pos = Make.Object("launcher", new Vector3(5, 0));
        var bomber = pos.Add<Bomber>(b => { b.bomb = bomb; b.pos = pos.transform; });
        Engine.Step();
        Assert.Equal(0, mat.GetFloat("_Float"));
        needle.intensity = 2;
        Engine.Step();
        Assert.Equal(2, mat.GetFloat("_Float"));
        Assert.Equal(new Vector3(0, 9), line.GetPosition(1));
        Assert.Equal(new Vector3(0, 9), effect.transform.position);

        // Three steps with isattack held true are expected to give one bomb moving at (0, 20); a
        // second bomb appears only after isattack is cleared for a step and set again.
        bomber.isattack = true;
        Engine.Run(3);
        var shot = Assert.Single(Named("Bomb(Clone)"));
        Assert.Equal(new Vector2(0, 20), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.False(shot.transform.GetChild(0).gameObject.activeSelf);
        bomber.isattack = false;
        Engine.Step();
        bomber.isattack = true;
        Engine.Step();
        Assert.Equal(2, Named("Bomb(Clone)").Length);
        Engine.Run(10);
        Assert.True(shot.transform.GetChild(0).gameObject.activeSelf);
        // Ten steps on, the upward speed has dropped below 20 as the bomb homes on the head below
        // it.
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.y < 20);

        // Moved onto the head, the bomb is gone within two steps and leaves one Blast clone.
        shot.transform.position = head.transform.position;
        Engine.Run(2);
        Assert.False(shot);
        Assert.Single(Named("Blast(Clone)"));
        // With the wall moved away the beam ends at y 60, its reach when nothing on hitlayer is
        // struck, and the effect follows the end point.
        wall.transform.position = new Vector3(100, 10);
        Engine.Step();
        Assert.Equal(new Vector3(0, 60), line.GetPosition(1));
        Assert.Equal(new Vector3(0, 60), effect.transform.position);
    }

    [Fact]
    public void J12_BetaRisesFiresDodgesAndFalls()
    {
        // The targeter is 30 to the right; the floor's top lies at y -2.5, just below the legs and
        // the foot probe at -2.4.
        Make.Object("targeter", new Vector3(30, 0));
        Make.Object("floor", new Vector3(0, -3), null, Make.Ground).Box(200, 1);
        var beta = Make.Object("Beta", Vector3.zero);
        var t = beta.transform;
        var anim = beta.Add<Animator>();
        var guns = new GameObject[2];
        var bullet = Make.Prefab("BetaShot");
        bullet.Body();
        for (int i = 0; i < 2; i++)
        {
            guns[i] = Part("gun", t, Vector3.zero);
            guns[i].Add<AudioSource>();
            var reload = Make.Bar(t, "reload").gameObject;
            // Each gun starts disabled with nine rounds, cool_Time 0.1 and reroad_Time 1, and gets
            // its own reload bar and fill bar.
            guns[i].Add<EnemyGun_beta>(g =>
            {
                g.enabled = false; g.bullet = bullet; g.particle = Make.Prefab("flash"); g.muzzlepos = g.transform; g.hand = g.gameObject;
                g.reroad_Time = 1; g.cool_Time = 0.1f; g.barimg = Make.Bar(t, "bar"); g.reroadbar = reload; g.BulletNum = 9; g.maxBullet = 9;
            });
        }
        var legs = new[] { Part("leg", t, new Vector3(0, -2.4f)), Part("leg", t, new Vector3(0, -2.4f)) };
        var probes = new Transform[4];
        // Four probes at x 10, 20, 30 and 40, 50 up, become the front probes; obstacles are later
        // placed on probes[0] and probes[2].
        for (int i = 0; i < 4; i++) probes[i] = Make.Object("probe", new Vector3(10 * (i + 1), 50), t).transform;
        var movie = Movie();
        var hp = beta.Add<HPmanager>(h => { h.Enemy = true; h.HP = 30; });
        var head = Make.Object("head", Vector3.zero, t).Add<Heads>(h => { h.headImg = new Sprite[4]; h.energycube = Make.Prefab("Cube"); h.particle7 = Make.Prefab("Boom"); });
        head.gameObject.Add<SpriteRenderer>();
        var enemy = beta.Add<BetaEnemy>(b =>
        {
            b.Arm1 = Arm<EnemyArm>(t, Vector3.zero).gameObject; b.Arm2 = Arm<EnemyArm>(t, Vector3.zero).gameObject;
            b.Arm3 = Arm<EnemyArm>(t, Vector3.zero).gameObject; b.Arm4 = Arm<EnemyArm>(t, Vector3.zero).gameObject;
            b.leftLeg = legs[0]; b.rightLeg = legs[1]; b.Head = head.gameObject; b.enemybelowpos = Make.Object("foot", new Vector3(0, -2.4f), t).transform;
            b.enemyflontpos = probes[0]; b.enemyflontpos2 = probes[1]; b.enemyflontpos3 = probes[2]; b.enemyflontpos4 = probes[3];
            b.ground = 1 << Make.Ground; b.anim = anim; b.guns = guns; b.bulletLayer = 1 << Make.Bullet; b.body = t;
            b.rb = beta.Body(); b.Jumpforce = 10; b.bossmovie = movie;
        });
        // RiseOn is called after the first step; gun 0 is enabled by the next step and gun 1 only
        // five steps later, so the guns come on in turn.
        Engine.Step();
        enemy.RiseOn();
        Engine.Step();
        Assert.True(guns[0].GetComponent<EnemyGun_beta>().enabled);
        Assert.False(guns[1].GetComponent<EnemyGun_beta>().enabled);
        Engine.Run(5);
        Assert.True(guns[1].GetComponent<EnemyGun_beta>().enabled);
        Assert.Equal(1, anim.GetInteger("STATE"));
        // After 60 more steps gun 0's source has played 27 times with its reload bar showing, and
        // more plays follow in the next 60, so reloading ends and firing resumes.
        Engine.Run(60);
        var sound = guns[0].GetComponent<AudioSource>();
        Assert.Equal(27, sound.plays);
        Assert.True(guns[0].GetComponent<EnemyGun_beta>().reroadbar.activeSelf);
        Engine.Run(60);
        Assert.True(sound.plays > 27);

        var rb = beta.GetComponent<Rigidbody2D>();
        rb.velocity = Vector2.zero;
        // With velocity cleared, an obstacle on the Bullet layer at the first probe is expected to
        // give (3, 10), the 10 matching the Jumpforce set above.
        var obstacle = Make.Object("obstacle", probes[0].position, null, Make.Bullet);
        obstacle.Box(1, 1);
        Engine.Step();
        Assert.Equal(new Vector2(3, 10), rb.velocity);
        Object.Destroy(obstacle);
        rb.velocity = Vector2.zero;
        // Reset to the origin and left 30 steps, the beta meets a low obstacle at the third probe
        // and answers with STATE 5 and a velocity of (350, -200).
        beta.transform.position = Vector3.zero;
        Engine.Run(30);
        Make.Object("low", probes[2].position, null, Make.Bullet).Box(1, 1);
        Engine.Step();
        Assert.Equal(5, anim.GetInteger("STATE"));
        Assert.Equal(new Vector2(350, -200), rb.velocity);

        // Death must disable both gun objects, set Dead_Enemy and restart the cutscene within one
        // step.
        Assert.False(movie.pd.isPlaying);
        hp.HP = 0;
        Engine.Step();
        Assert.False(guns[0].activeSelf || guns[1].activeSelf);
        Assert.Equal("Dead_Enemy", anim.state);
        Assert.True(movie.pd.isPlaying);
    }
}
