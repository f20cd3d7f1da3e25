/*
 * Covers the ragdoll player, the weapons and one scripted input run, all on scenes built by
 * Scene(). The scene exposes the player parts and the weapon item prefabs; Holding puts a weapon
 * with a given round count in the right hand, Press and PressKey feed one step of input, and Named
 * gathers objects by name so that spawned clones can be counted. PickUpItem.hasgunnum is shared
 * static state holding a number for the weapon in hand, 0 after a throw.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void J01_WalkJumpAndSlideOnGround()
    {
        var s = Scene();
        var torso = s.Torso.GetComponent<Rigidbody2D>();
        var leftLeg = s.Legs[0].GetComponent<Rigidbody2D>();

        // Full right input plays WalkRight and drives the legs, while the torso's own x velocity
        // stays zero.
        Input.SetAxis("Horizontal", 1);
        Engine.Run(2);
        Assert.Equal("WalkRight", s.PlayerAnim.state);
        Assert.True(leftLeg.velocity.x > 0);
        Assert.Equal(0, torso.velocity.x);

        // A small input of 0.1 instead gives the torso 5 and the second leg 10 in x.
        Input.SetAxis("Horizontal", 0.1f);
        Engine.Step();
        Assert.Equal(5, torso.velocity.x);
        Assert.Equal(10, s.Legs[1].GetComponent<Rigidbody2D>().velocity.x);

        Input.SetAxis("Horizontal", 0);
        torso.velocity = Vector2.zero;
        // A jump sets the torso's upward speed to 10 and plays the movement's jump clip through
        // the player's AudioSource.
        Press("Jump");
        Assert.Equal(10, torso.velocity.y, 3);
        Assert.Same(s.Movement.jump, s.Player.GetComponent<AudioSource>().lastClip);

        torso.velocity = Vector2.zero;
        // D with Sliding slows time to 0.3 and throws the torso at (140, -50) in the Slidding
        // state.
        Input.SetKey(KeyCode.D, true);
        Input.SetButton("Sliding", true);
        Engine.Step();
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(new Vector2(140, -50), torso.velocity);
        Assert.Equal("Slidding", s.PlayerAnim.state);
    }

    [Fact]
    public void J01_FeetRaiseDustOnHardLandingsAndTheBodyRightsItself()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        var leg = s.Legs[0];
        // A leg lifted one unit and dropped at 10 units per second raises exactly one HitParticle;
        // a later touch at 4 raises none.
        leg.transform.position += new Vector3(0, 1);
        Engine.Step();
        leg.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        Engine.Run(6);
        Assert.Single(Named("HitParticle(Clone)"));
        leg.transform.position = new Vector3(leg.transform.position.x, -1.85f);
        leg.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Engine.Run(15);
        leg.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);
        Engine.Run(8);
        Assert.Single(Named("HitParticle(Clone)"));

        // Turned 90 degrees, the torso comes back to within one degree of upright in 12 steps.
        s.Torso.transform.rotation = Quaternion.Euler(0, 0, 90);
        Engine.Run(12);
        Assert.InRange(Mathf.DeltaAngle(0, s.Torso.GetComponent<Rigidbody2D>().rotation), 0f, 1f);
    }

    [Fact]
    public void J01_JumpPadsSetTheVerticalSpeed()
    {
        var s = Scene();
        var torso = s.Torso.GetComponent<Rigidbody2D>();
        // The pad's name is its speed: a Jump-tagged trigger named 40 sets the torso's vertical
        // velocity to 40, and a pad named x makes the step throw FormatException.
        var pad = Make.Object("40", new Vector3(0, -1), null, 0, "Jump");
        pad.Box(1, 1).isTrigger = true;
        Engine.Step();
        Assert.Equal(40, torso.velocity.y);

        // A JumpPad component launches the head at 200 while the torso moves sideways at 3.
        var launcher = Make.Object("JumpPad", new Vector3(0, 0.6f));
        launcher.Box(1, 1).isTrigger = true;
        launcher.Add<JumpPad>();
        torso.velocity = new Vector2(3, 0);
        var head = s.Head.GetComponent<Rigidbody2D>();
        Engine.Step();
        Assert.Equal(200, head.velocity.y);

        UnityEngine.Object.Destroy(pad);
        Engine.Run(30);
        torso.velocity = Vector2.zero;
        Make.Object("x", s.Torso.transform.position, null, 0, "Jump").Box(1, 1).isTrigger = true;
        Assert.Throws<FormatException>(() => Engine.Step());
    }
}

public class ExampleTests : GameTest
{
    [Fact]
    public void Example_PlaysThePlaySceneFromTypedInput()
    {
        PlayScene.Load();
        // Each line is a step count followed by the inputs to hold for that many steps; a bare
        // count such as 10 passes an empty list to Hold.
        foreach (var line in new[] { "20 Horizontal=0.1", "1 E", "10", "1 Fire0", "20", "1 Fire0", "20", "1 Fire0", "20" })
        {
            var words = line.Split(' ');
            Program.Hold(words[1..]);
            Engine.Run(int.Parse(words[0]));
        }
        // After walking, pressing E and three one-step Fire0 presses 20 steps apart, the status
        // must show 12 rounds and enemy HP under 5; the status text doubles as the failure
        // message.
        var status = Program.Status(PlayScene.Current);
        Assert.Contains("gun Pistol(Clone) ammo 12", status);
        Assert.True(PlayScene.Current.EnemyHP.HP < 5, status);
    }
}

public class WeaponTests : GameTest
{
    /// <summary>
    /// Maps a point in units to a mouse position at 108 pixels per unit around (960, 540);
    /// Screen(1, 6) is (1068, 1188).
    /// </summary>
    static Vector3 Screen(float x, float y) => new Vector3(960 + x * 108, 540 + y * 108);

    [Fact]
    public void J02_ArmTurnsTowardCursorAndStick()
    {
        var s = Scene();
        var arm = s.Arm.GetComponent<Rigidbody2D>();
        Input.mousePosition = Screen(1, 6);
        Engine.Run(60);
        Assert.Equal(180, arm.rotation, 1);
        Input.mousePosition = Screen(2, 1);
        Engine.Run(60);
        Assert.Equal(180, arm.rotation, 1);

        // usedController is static, so it is set before the rebuilt scene and restored in finally
        // so it cannot leak into other tests; with Vertical2 at -1 the arm settles at 0 degrees.
        Engine.Clear();
        GameMaster.usedController = true;
        try
        {
            s = Scene();
            Input.SetAxis("Vertical2", -1);
            Engine.Run(60);
            Assert.Equal(0, Mathf.DeltaAngle(0, s.Arm.GetComponent<Rigidbody2D>().rotation), 1);
        }
        finally { GameMaster.usedController = false; }
    }

    [Fact]
    public void J03_PickUpHoldAndThrowThePistol()
    {
        var s = Scene();
        // At 1.2 units from the hand the floor pistol shows GrowPistol and its first child; moved
        // 1.3 further away it reverts.
        s.FloorPistol.transform.position = s.HandR.transform.position + new Vector3(1.2f, 0);
        var item = s.FloorPistol.GetComponent<Pistol_Item>();
        item.NomalPistol = new Sprite();
        item.GrowPistol = new Sprite();
        Engine.Run(2);
        Assert.Same(item.GrowPistol, s.FloorPistol.GetComponent<SpriteRenderer>().sprite);
        Assert.True(s.FloorPistol.transform.GetChild(0).gameObject.activeSelf);
        s.FloorPistol.transform.position += new Vector3(1.3f, 0);
        Engine.Run(2);
        Assert.Same(item.NomalPistol, s.FloorPistol.GetComponent<SpriteRenderer>().sprite);
        Assert.False(s.FloorPistol.transform.GetChild(0).gameObject.activeSelf);

        // Picking up copies BulletNUM into the held Pistol, the hand's second child, sets
        // hasgunnum to 1 and destroys the floor item.
        item.BulletNUM = 7;
        PressKey(KeyCode.E);
        var held = s.HandR.transform.GetChild(1).GetComponent<Pistol>();
        Assert.Equal(7, held.NumBullet);
        Assert.Equal(1, PickUpItem.hasgunnum);
        Assert.False(s.FloorPistol);

        // With a gun already held, E leaves a second pistol on the floor and the hand keeps two
        // children.
        var second = Object.Instantiate(s.PistolItem, s.HandR.transform.position + new Vector3(1.5f, 0), Quaternion.identity);
        Engine.Step();
        PressKey(KeyCode.E);
        Assert.True(second);
        Assert.Equal(2, s.HandR.transform.childCount);

        Object.Destroy(second);
        Engine.Run(3);
        // Throwing destroys the held gun, sets hasgunnum to 0 and drops one Gun_Pistol clone
        // carrying the 7 rounds.
        Press("Poi");
        Assert.False(held);
        Assert.Equal(0, PickUpItem.hasgunnum);
        var dropped = Named("Gun_Pistol(Clone)");
        Assert.Single(dropped);
        Assert.Equal(7, dropped[0].GetComponent<Pistol_Item>().BulletNUM);
    }

    [Fact]
    public void J03_ShieldIsHeldThrownAndHitsOnlyWhileFast()
    {
        var s = Scene(x => x.Enemy.SetActive(false));
        Object.Destroy(s.FloorPistol);
        var floor = Object.Instantiate(s.ShieldItem, s.HandR.transform.position + new Vector3(1.2f, 0), Quaternion.identity);
        var look = floor.GetComponent<Consent_Item>();
        Engine.Run(2);
        Assert.Same(look.Grow, floor.GetComponent<SpriteRenderer>().sprite);
        // The shield sets hasgunnum to 5, is held at local scale (5, 1, 1) and brings up one
        // ShieldCanvas.
        PressKey(KeyCode.E);
        Assert.Equal(5, PickUpItem.hasgunnum);
        Assert.Equal(new Vector3(5, 1, 1), s.HandR.transform.GetChild(1).localScale);
        Assert.Single(Named("ShieldCanvas(Clone)"));

        // POI throws at the hand's velocity: the hand component is disabled, the canvas goes, and
        // the Shield clone starts at (8, 0); its collider stays on only while it moves.
        s.HandR.GetComponent<Rigidbody2D>().velocity = new Vector2(8, 0);
        s.HandR.gameObject.SendMessage("POI");
        Engine.Step();
        Assert.False(s.HandR.enabled);
        Assert.Empty(Named("ShieldCanvas(Clone)"));
        var item = Assert.Single(Named("Shield(Clone)"));
        Assert.Equal(new Vector2(8, 0), item.GetComponent<Rigidbody2D>().velocity);
        Engine.Step();
        Assert.True(item.GetComponent<BoxCollider2D>().enabled);
        item.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Engine.Step();
        Assert.False(item.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void J04_PistolFiresWithCooldownClicksWhenEmptyAndReloads()
    {
        var s = Scene();
        var gun = Holding(s, s.PistolItem, 15).GetComponent<Pistol>();
        // A shot fires one bullet at (40, 0) and spends a round; pressing again at once fires
        // nothing.
        Press("Fire0");
        var bullet = Assert.Single(Named("Bullet(Clone)"));
        Assert.Equal(new Vector2(40, 0), bullet.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(14, gun.NumBullet);
        Press("Fire0");
        Assert.Equal(14, gun.NumBullet);

        Engine.Run(20);
        var wall = Make.Object("wall", bullet.transform.position + new Vector3(3, 0));
        wall.Box(1, 5);
        Engine.Run(10);
        Assert.False(bullet);
        Assert.Single(Named("BulletHit(Clone)"));

        // A reload from 14 has not refilled after 3 steps but has after 8.
        Press("Reroad");
        Engine.Run(3);
        Assert.Equal(14, gun.NumBullet);
        Engine.Run(5);
        Assert.Equal(15, gun.NumBullet);

        // With the magazine empty, Fire0 plays clip2.
        gun.NumBullet = 0;
        Engine.Step();
        Press("Fire0");
        Assert.Same(gun.clip2, gun.GetComponent<AudioSource>().lastClip);
    }

    [Fact]
    public void J04_ReloadCreditsTheRoundsKept()
    {
        var s = Scene();
        var gun = Holding(s, s.PistolItem, 5).GetComponent<Pistol>();
        // With 5 rounds kept, the refill to 15 lands between steps 45 and 50, much later than the
        // reload from 14.
        Press("Reroad");
        Engine.Run(45);
        Assert.Equal(5, gun.NumBullet);
        Engine.Run(5);
        Assert.Equal(15, gun.NumBullet);
    }

    [Fact]
    public void J05_SubmachineGunFiresWhileHeldReloadsAndDrops()
    {
        var s = Scene();
        var gun = Holding(s, s.SmgItem, 30).GetComponent<SubmachineGun>();
        var audio = gun.GetComponent<AudioSource>();
        // Holding Fire0 for 30 steps fires five times, one sound and one round each.
        Press("Fire0", 30);
        Assert.Equal(5, audio.plays);
        Assert.Equal(25, gun.NumBullet);
        Press("Reroad");
        Engine.Run(20);
        Assert.Equal(30, gun.NumBullet);
        gun.NumBullet = 12;
        // The thrown Gun_Submachinegun clone keeps the 12 rounds.
        Press("Poi");
        Assert.False(gun);
        Assert.Equal(12, Assert.Single(Named("Gun_Submachinegun(Clone)")).GetComponent<SubmachineGun_Item>().BulletNUM);
    }

    [Fact]
    public void J06_ShotgunFiresThreePelletsAndRefillsToNine()
    {
        var s = Scene();
        var gun = Holding(s, s.ShotgunItem, 9).GetComponent<ShotGun>();
        // One pull spawns three ShotGunBullet-tagged pellets and costs three rounds; a 40-step
        // reload refills to 9.
        Press("Fire0");
        var pellets = Named("ShotGunBullet(Clone)");
        Assert.Equal(3, pellets.Length);
        Assert.All(pellets, p => Assert.True(p.CompareTag("ShotGunBullet")));
        Assert.Equal(6, gun.NumBullet);
        Press("Reroad");
        Engine.Run(40);
        Assert.Equal(9, gun.NumBullet);
    }

    [Fact]
    public void J07_GrapplingHookLatchesReelsAndLetsGo()
    {
        var s = Scene();
        Holding(s, s.GrappleItem, 0);
        var joint = s.HandR.GetComponent<DistanceJoint2D>();
        Make.Object("wall", new Vector3(8, 0)).Box(1, 20);
        Input.SetButton("Fire0", true);
        Engine.Step();
        var hook = Assert.Single(Named("Hook(Clone)"));
        // Once latched, the hinge is on and the hand's distance joint is tied to the hook with a
        // gap above 3; it reels in 1 every 5 steps and stops between 0.8 and 1.
        Engine.Run(15);
        Assert.True(hook.GetComponent<HingeJoint2D>().enabled);
        Assert.True(joint.enabled);
        Assert.Same(hook.GetComponent<Rigidbody2D>(), joint.connectedBody);
        float gap = joint.distance;
        Assert.True(gap > 3);
        Engine.Run(5);
        Assert.Equal(gap - 1, joint.distance, 3);
        Engine.Run(50);
        Assert.InRange(joint.distance, 0.8f, 1f);
        // Releasing Fire0 takes two steps to remove the hook and switch the joint off.
        Input.SetButton("Fire0", false);
        Engine.Step();
        Engine.Step();
        Assert.False(hook);
        Assert.False(joint.enabled);

        s.HandR.transform.position = new Vector3(1.5f, -2);
        s.HandR.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Input.SetButton("Fire0", true);
        Engine.Run(15);
        Assert.True(joint.enabled);
        Press("Poi");
        Assert.False(joint.enabled);
        Assert.Single(Named("Gun_Grapplegun(Clone)"));
    }

    [Fact]
    public void J07_RopePastItsRangeResets()
    {
        var s = Scene();
        Holding(s, s.GrappleItem, 0);
        Input.SetButton("Fire0", true);
        Engine.Step();
        var hook = Assert.Single(Named("Hook(Clone)"));
        // With nothing to hit, the hook is gone within 40 steps; Fire0 must be released and
        // pressed again for a new one.
        Engine.Run(40);
        Assert.False(hook);
        Input.SetButton("Fire0", false);
        Engine.Step();
        Input.SetButton("Fire0", true);
        Engine.Step();
        Assert.Single(Named("Hook(Clone)"));
    }
}
