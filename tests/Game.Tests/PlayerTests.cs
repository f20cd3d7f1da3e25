using System;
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

        Input.SetAxis("Horizontal", 1);
        Engine.Run(2);
        Assert.Equal("WalkRight", s.PlayerAnim.state);
        Assert.True(leftLeg.velocity.x > 0);
        Assert.Equal(0, torso.velocity.x);

        Input.SetAxis("Horizontal", 0.1f);
        Engine.Step();
        Assert.Equal(5, torso.velocity.x);
        Assert.Equal(10, s.Legs[1].GetComponent<Rigidbody2D>().velocity.x);

        Input.SetAxis("Horizontal", 0);
        torso.velocity = Vector2.zero;
        Press("Jump");
        Assert.Equal(10, torso.velocity.y, 3);
        Assert.Same(s.Movement.jump, s.Player.GetComponent<AudioSource>().lastClip);

        torso.velocity = Vector2.zero;
        Input.SetKey(KeyCode.D, true);
        Input.SetButton("Sliding", true);
        Engine.Step();
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(new Vector2(140, -50), torso.velocity);
        Assert.Equal("Slidding", s.PlayerAnim.state);
    }

    [Fact]
    public void J01_JumpPadsSetTheVerticalSpeed()
    {
        var s = Scene();
        var torso = s.Torso.GetComponent<Rigidbody2D>();
        var pad = Make.Object("40", new Vector3(0, -1), null, 0, "Jump");
        pad.Box(1, 1).isTrigger = true;
        Engine.Step();
        Assert.Equal(40, torso.velocity.y);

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
