/*
 * Xunit tests that load a level through Play and then drive it by calling HUD, map and enemy
 * methods directly or as Play.Run command strings. They advance the game with Engine.Frame or
 * "wait" commands and assert on the player's key flags, HUD sprites and texts, positions,
 * velocities and saved prefs. Each test begins with its own Play.Load, so it does not rely on the
 * scene state another test left behind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Player Player { get { return GameManager.Instance.Player; } }
    /// <summary>
    /// Looked up on every access, so after a Play.Load it returns the HudManager of the scene that
    /// is loaded now.
    /// </summary>
    static HudManager Hud { get { return Object.FindObjectOfType<HudManager>(); } }
    /// <summary>
    /// Turns a Vector2 into an array so Assert.Equal compares x and y element by element.
    /// </summary>
    static float[] V(Vector2 v) { return new[] { v.x, v.y }; }

    /// <summary>
    /// Sets all four directions on the d-pad named "dpad" and advances one frame. It then reports
    /// the player's horizontal keys as "L", "R", "LR" or "".
    /// </summary>
    static string DPad(bool left, bool right, bool up = false, bool down = false)
    {
        var dpad = VCDPadBase.GetInstance("dpad");
        dpad.Left = left;
        dpad.Right = right;
        dpad.Up = up;
        dpad.Down = down;
        // The player's key flags are read only after this frame, so the result reflects the
        // directions set above.
        Engine.Frame();
        return (Player.keyLeftDown ? "L" : "") + (Player.keyRightDown ? "R" : "");
    }

    static string[] Sprites() { return new[] { Hud.spriteDown.spriteName, Hud.spriteJump.spriteName, Hud.spriteFire.spriteName }; }

    [Fact]
    public void DPadSetsLeftOrRight()
    {
        Play.Load("Level1");
        // With left and right both pressed only L is reported, so left wins the conflict.
        Assert.Equal("L", DPad(true, true));
        Assert.Equal("R", DPad(false, true));
        // Up alone still reports R, which is held over from the previous call, while down alone
        // and no direction both clear it.
        Assert.Equal("R", DPad(false, false, up: true));
        Assert.Equal("", DPad(false, false, down: true));
        DPad(true, false);
        Assert.Equal("", DPad(false, false));
    }

    [Fact]
    public void ButtonsPulseTheirDownFlagsAndHoldUntilRelease()
    {
        Play.Load("Level1");
        Hud.OnDownDown();
        Hud.OnUpDown();
        Hud.OnCtrl1Down();
        Hud.OnCtrl2Down();
        // Each pressed button shows its active sprite variant.
        Assert.Equal(new[] { "control_circle_down_act", "control_circle_act", "control_circle_fire_active" }, Sprites());
        Assert.True(Player.keyUpDown && Player.keyJumpDown && Player.keyFireDown);
        // After one frame the up, jump and fire down flags have cleared, but keyDownDown lasts one
        // more frame.
        Engine.Frame();
        Assert.False(Player.keyUpDown || Player.keyJumpDown || Player.keyFireDown);
        Assert.True(Player.keyDownDown);
        Engine.Frame();
        Assert.False(Player.keyDownDown);
        // The Press flags stay set for as long as the buttons are held, and clear only through the
        // release calls below.
        Assert.True(Player.keyDownPress && Player.keyUpPress && Player.keyJumpPress && Player.keyFirePress);
        Hud.OnDownRelease();
        Hud.OnUpRelease();
        Hud.OnCtrl1Release();
        Hud.OnCtrl2Release();
        Assert.False(Player.keyDownPress || Player.keyUpPress || Player.keyJumpPress || Player.keyFirePress);
        Assert.Equal(new[] { "control_circle_down", "control_circle", "control_circle_fire" }, Sprites());
    }

    [Fact]
    public void ReplayGoesOnAfterAWinElseRepeatsTheLevel()
    {
        Play.Load("Level2");
        // With level 2 and one life saved, a replay without a win reloads Level2 and keeps the
        // life count at 1.
        PrefManager.SaveCurrentLevel(2);
        PrefManager.SaveCurrentLife(1);
        Play.Run("call Hud OnReplayClick");
        Assert.Equal("Level2", Engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLife"));
        // Once IsWin is set, the replay moves on to Level3, saves level 3 and the life count
        // becomes 6.
        Play.Run("set GameManager GameManager.IsWin true", "call Hud OnReplayClick");
        Assert.Equal("Level3", Engine.scene);
        Assert.Equal(3, PrefManager.GetCurrentLevel());
        Assert.Equal(6, PlayerPrefs.GetInt("CurrentLife"));
    }

    [Fact]
    public void PauseStopsGameTimeUntilItsButton()
    {
        Play.Load("Level1");
        var enemy = GameObject.Find("PathEnemy").transform;
        // The enemy is set moving before the pause, so an unchanged x shows that game time has
        // stopped.
        Play.Run("call PathEnemy StartMovingByPath", "call Hud OnPauseClick");
        Assert.Equal("Paused", Object.FindObjectOfType<Popup>().message.text);
        var x = enemy.position.x;
        // During the pause the jump flag is set, but the blinking hand stays hidden.
        Hud.OnCtrl1Down();
        Hud.BlinkHand();
        Play.Run("wait 1");
        Assert.Equal(x, enemy.position.x);
        Assert.True(Player.keyJumpDown);
        Assert.False(Hud.hand.activeSelf);
        // The popup button resumes the game. Half a second of game time then moves the enemy,
        // clears the jump flag and shows the hand.
        Play.Run("call Popup OnButtonClick", "wait 0.5");
        Assert.True(enemy.position.x > x);
        Assert.False(Player.keyJumpDown);
        Assert.True(Hud.hand.activeSelf);
    }

    [Fact]
    public void HudShowsTextsFireButtonAndBlinksTheHand()
    {
        Play.Load("Level1");
        Hud.UpdateScore(120);
        Hud.UpdateCoin(7);
        Hud.UpdateLife(3);
        Assert.Equal(new[] { "Score 120", "7", "3" }, new[] { Hud.score.text, Hud.coin.text, Hud.life.text });
        Play.Run("call Hud HideFireButton");
        Assert.False(Hud.buttonFire.activeSelf);
        Play.Run("call Hud ShowFireButton", "call Hud BlinkHand");
        Assert.True(Hud.buttonFire.activeSelf);
        var shown = new List<bool>();
        // Sampled every half second, the hand is shown, hidden, shown, and then stays hidden.
        for (int i = 0; i < 6; i++)
        {
            Play.Run("wait 0.5");
            shown.Add(Hud.hand.activeSelf);
        }
        Assert.Equal(new[] { true, false, true, false, false, false }, shown);
    }

    [Fact]
    public void MapSwitchMovesThePlayerAndTheCameraLimits()
    {
        Play.Load("Level1");
        var map = Object.FindObjectOfType<MapManager>();
        var camera = Object.FindObjectOfType<CameraFollow>().transform;
        // The bonus map hides the background, turns the camera black and puts the player at
        // (200,-16) with the camera at (200,-20).
        Play.Run("call Map SetupBonusMap");
        Assert.False(map.background.activeSelf);
        Assert.Equal(Color.black, camera.GetComponent<Camera>().backgroundColor);
        Assert.Equal(new Vector3(200, -16, 0), Player.transform.position);
        Assert.Equal(new Vector3(200, -20, 0), camera.position);
        // With the player moved far to (500,50), the camera follows only as far as x 220 and stays
        // at y -20.
        Player.transform.position = new Vector3(500, 50, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(220, -20, 0), camera.position);

        Play.Run("call Map SetupMainMap");
        Assert.True(map.background.activeSelf);
        Assert.Equal(new Vector3(60, 1, 0), Player.transform.position);
        Assert.Equal(new Vector3(60, 1, 0), camera.position);
        // Without a background assigned, switching maps logs this message.
        map.background = null;
        Assert.Contains("You must assign Background for this map", Play.Run("call Map SetupBonusMap"));
    }

    [Fact]
    public void EnemiesMoveByPathOrByVelocity()
    {
        Play.Load("Level1");
        var path = GameObject.Find("PathEnemy");
        // Positions are compared to one decimal place: x is about 15 after 2.45 s and about 19.8
        // after 2.6 s more, with the sprite flipped to scale -1.
        Play.Run("call PathEnemy StartMovingByPath", "wait 2.45");
        Assert.Equal(15, path.transform.position.x, 1);
        Play.Run("wait 2.6");
        Assert.Equal(19.8, path.transform.position.x, 1);
        Assert.Equal(-1, path.GetComponent<tk2dSprite>().scale.x);
        // After StopMoving the enemy rests at about 10.2 facing scale 1, and it stays there for
        // another five seconds.
        Play.Run("wait 5", "call PathEnemy StopMoving");
        Assert.Equal(10.2, path.transform.position.x, 1);
        Assert.Equal(1, path.GetComponent<tk2dSprite>().scale.x);
        Play.Run("wait 5");
        Assert.Equal(10.2, path.transform.position.x, 1);
        Assert.Equal(1, path.GetComponent<tk2dSprite>().scale.x);

        var enemy = GameObject.Find("Enemy").GetComponent<Movement>();
        var body = enemy.GetComponent<Rigidbody2D>();
        // The enemy moves at 2 horizontally and 4 vertically. Its sprite scale x is positive when
        // it moves left and negative when it moves right.
        enemy.MoveLeft();
        Assert.Equal(new[] { -2f, 0 }, V(body.velocity));
        Assert.True(enemy.GetComponent<tk2dSprite>().scale.x > 0 && enemy.HasBackgroud(true, false) && !enemy.HasBackgroud(false, true));
        enemy.MoveRight();
        Assert.Equal(new[] { 2f, 0 }, V(body.velocity));
        Assert.True(enemy.GetComponent<tk2dSprite>().scale.x < 0 && enemy.HasBackgroud(false, true));
        enemy.MoveUp();
        Assert.Equal(new[] { 0, 4f }, V(body.velocity));
        Assert.False(enemy.HasBackgroud(true, true));
        enemy.MoveDown();
        Assert.Equal(new[] { 0, -4f }, V(body.velocity));
        enemy.StopMoving();
        Assert.Equal(MoveState.STOP, enemy.MoveState);
        Assert.Equal(new[] { 0f, 0 }, V(body.velocity));
        // FreeFallRotate disables the collider and fixed angle, sets gravity scale 3 and sets
        // velocity to (-3,6).
        enemy.FreeFallRotate();
        Assert.False(enemy.GetComponent<Collider2D>().enabled || body.fixedAngle);
        Assert.Equal(3, body.gravityScale);
        Assert.Equal(new[] { -3f, 6 }, V(body.velocity));
    }

    [Fact]
    public void PrefabsAreRegisteredOnceByName()
    {
        // After two levels load, each prefab name is registered once, and "Coin" maps to the first
        // entry of PrefabManager's references.
        Play.Load("Level1");
        Play.Load("Level2");
        Assert.Equal(new[] { "Bullet", "Coin", "Mushroom" }, PrefabManager.Prefabs.Keys.OrderBy(k => k));
        Assert.Same(Object.FindObjectOfType<PrefabManager>().prefabReferences[0], PrefabManager.Prefabs["Coin"]);
    }
}
