using UnityEngine;
using UnityEngine.UI;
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
        s.Enemy.SetActive(false);
        var bar = Make.Object("hpbar", Vector3.zero).Add<Image>();
        bar.gameObject.Add<PlayerHPbar>(b => { b.hpmanager = s.PlayerHP; b.max = 10; b.speed = 5; });
        PressKey(KeyCode.E);
        Engine.Step();
        int deaths = TimeCounter.deathCount;
        s.PlayerHP.HP = 0;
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
        heads.dead = true;
        Engine.Run(2);
        Assert.Same(heads.headImg[3], s.Head.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0.93f, bar.fillAmount, 2);
        Engine.Run(100);
        Assert.Equal(0, bar.fillAmount);
    }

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
        var core = Make.Object("core", new Vector3(12, -4), s.Enemy.transform, Make.Enemy);
        core.Circle(0.3f);
        core.Add<SpriteRenderer>();
        core.Add<CombatCore>(c => c.hpmanager = s.EnemyHP);
        Engine.Step();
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
        Shot("Bullet", s.Torso); Shot("Bullet", s.Torso);
        Engine.Step();
        Assert.Equal(9, hp.HP);
        Engine.Run(5);
        Shot("ShotGunBullet", s.Torso); Shot("ShotGunBullet", s.Torso);
        Engine.Run(4);
        Assert.Equal(7.4f, hp.HP, 3);

        var core = Make.Object("core", new Vector3(0, 4), s.Player.transform);
        core.Circle(0.3f);
        core.Add<SpriteRenderer>();
        core.Add<CombatCore>(c => c.hpmanager = hp);
        Engine.Step();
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
        Assert.True(s.PostAnim.GetBool("Dying"));
        Assert.Equal(1.3f - 2.4f / 4, s.PostAnim.GetFloat("Dying_intensity"), 3);
    }

    [Fact]
    public void J08_LavaAndBlastCostHPPerSecond()
    {
        var s = Scene();
        s.Enemy.SetActive(false);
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
        var door = Make.Object("door", new Vector3(30, 0)).Add<LockDoor>(d => d.locknum = 2);
        s.EnemyMove.LockDoor = door.gameObject;
        Object.Destroy(s.FloorPistol);
        Engine.Step();
        Assert.True(s.EnemyMove.Rise);
        Assert.Equal(2, s.EnemyAnim.GetInteger("STATE"));
        Engine.Run(40);
        Assert.Single(Named("EnemyBullet(Clone)"));
        s.EnemyHP.HP = 0;
        Engine.Run(5);
        var drop = Assert.Single(Named("Gun_Pistol(Clone)"));
        Assert.True(drop.GetComponent<Pistol_Item>().Left);
        Assert.False(s.EnemyGun);
        Assert.Equal(1, door.locknum);
        Assert.Equal("Dead_Enemy", s.EnemyAnim.state);
    }

    [Theory]
    [InlineData(1, 0.7f, 15, 1)]
    [InlineData(2, 0.05f, 30, 1)]
    [InlineData(3, 0.5f, 3, 3)]
    public void J09_LoadoutsFireAndReload(int gun, float cool, int rounds, int perRound)
    {
        var s = Scene(x => x.EnemyMove.HasGunNum = gun);
        var audio = s.EnemyGun.GetComponent<AudioSource>();
        Engine.Run(Mathf.FloorToInt((cool + 0.06f) * rounds / 0.02f));
        Assert.Equal(rounds * perRound, audio.plays);
        Assert.True(s.EnemyMove.reroadbar.activeSelf);
        Engine.Run(160);
        Assert.False(s.EnemyMove.reroadbar.activeSelf);
        Assert.True(audio.plays > rounds * perRound);
    }

    [Fact]
    public void J09_WallHoldsFireAndAHitWakesFromTwiceDiscover()
    {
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
