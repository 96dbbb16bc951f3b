/*
 * Drives the battle scene through pointer input, clicks and waits to check its rules. These cover
 * setup from the player's stage, aiming and shooting, what each wave end changes, the block kinds,
 * winning and losing, the pause menu and sound spacing. Each test enters the battle and often
 * clears the board or sets the wave counters by hand. It then waits or steps frames and reads
 * state from MainBattleCtr, BlockCreator, User and named scene objects. The aim ratios below imply
 * shots start from (0, -8), and the player starts with 10 health.
 */
using System;
using System.Linq;
using GameHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 11-20 of the battle scene.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Maps a world point on z = 0 to screen coordinates through the main camera, for pointer
    /// input.
    /// </summary>
    static Vector3 Screen(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    static int Health => MainBattleCtr._self.playerHealth;

    /// <summary>
    /// Steps one frame at a time, adding FrameTime, until done holds or the time runs out, then
    /// asserts done, so a timeout fails the test instead of passing quietly.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Frame();
        Assert.True(done());
    }

    [Fact]
    public void SetupReadsHealthAndStageAndShowsTheFirstRow()
    {
        Own("fireball");
        User.UpgradeGameLevel();
        User.UpgradeGameLevel();
        ToBattle();
        var bar = Obj("HealthBar").transform;
        Assert.Equal("10", bar.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1f, bar.GetChild(1).GetComponent<Slider>().value);
        // After two stage upgrades, block health is 140 and the healer chance is -0.06. The first
        // row sits at y = 6.05 with that health.
        Assert.Equal(140, BlockCreator.normalHealth);
        Assert.Equal(-0.06f, MainBattleCtr.healerChance, 3);
        Assert.NotEmpty(Blocks);
        Assert.All(Blocks, b => Assert.Equal((140, 6.05f), (b.health, (float)Math.Round(b.transform.position.y, 2))));
        Assert.True(Obj("SkillHint1").activeSelf);
        Assert.False(Obj("SkillHint2").activeSelf);
        Assert.Equal("30", Tmp("SkillDamageT1"));
        Assert.Equal(9.6f, Camera.main.orthographicSize);
        Assert.NotEqual(-6f, Obj("doorLight1").transform.position.y);
        Assert.Equal(1, Playing("bgm-fight"));
    }

    [Fact]
    public void AimShowsTheLineAndCancelsBelowTheLaunchHeight()
    {
        ToBattle();
        Input.SetPointer(Screen(2, 5), true);
        Host.Wait(0.1f);
        Assert.True(Get<SpriteRenderer>("AimBall").enabled);
        var hit = Obj("AimBall").transform.position;
        Assert.True(hit.y > 0);
        // The hit point lies on the line from (0, -8) through (2, 5), whose slope dx/dy is 2 / (5
        // + 8) = 2/13.
        Assert.Equal(2 / 13f, (hit.x - 0) / (hit.y + 8), 3);

        // Dragging below the launch height hides the aim, and releasing there shoots nothing: the
        // wave counter stays 0 and no balls exist.
        Input.SetPointer(Screen(3, -9), true);
        Host.Wait(0.1f);
        Assert.False(Get<SpriteRenderer>("AimBall").enabled);
        Input.SetPointer(Screen(3, -9), false);
        Host.Wait(0.1f);
        Assert.Equal(0, MainBattleCtr._self.nowWave);
        Assert.Empty(MainBattleCtr.ballList);
    }

    [Fact]
    public void ShootSendsElevenBallsThatBounceAndLeave()
    {
        Own("fireball");
        ToBattle();
        Host.Aim(-3, 5);
        // One owned fireball then ten normal balls, eleven in all, with the fireball first.
        Assert.Equal(new[] { 1 }.Concat(Enumerable.Repeat(0, 10)), ShootBall.ballTypeList);
        Host.Wait(0.55f);
        // Only six balls are out after 0.55, so they leave one after another rather than all at
        // once.
        Assert.Equal(6, MainBattleCtr.ballList.Count);
        Assert.Equal("ball_fireball(Clone)", MainBattleCtr.ballList[0].name);
        var v = MainBattleCtr.ballList[5].GetComponent<Rigidbody2D>().velocity;
        // Aiming at (-3, 5) from (0, -8) gives dx/dy = -3/13, at a launch speed of 10.
        Assert.Equal((-3 / 13f), v.x / v.y, 3);
        Assert.Equal(10f, v.magnitude, 3);
        float fastest = 0;
        // Records the fastest live ball each frame until ifCanSetStartPoint turns false, then
        // waits for every ball to leave. The top speed must land between 11 and about 20, above
        // the launch speed of 10.
        RunUntil(() =>
        {
            fastest = Math.Max(fastest, MainBattleCtr.ballList.Where(b => b).Select(b => b.GetComponent<Rigidbody2D>().velocity.magnitude).DefaultIfEmpty(0).Max());
            return !MainBattleCtr.ifCanSetStartPoint;
        });
        Assert.True(Get<SpriteRenderer>("PlayerMarker").enabled);
        Assert.Equal((Vector3)MainBattleCtr.startPoint, Obj("PlayerMarker").transform.position);
        RunUntil(() => MainBattleCtr.ballList.Count == 0);
        Assert.InRange(fastest, 11f, 20.001f);
    }

    [Fact]
    public void WaveEndMakesARowStepsDownAndLightsTheBar()
    {
        ToBattle();
        // Block heights before the shot, to check the step down afterwards.
        var old = Blocks.ToDictionary(b => b, b => b.transform.position.y);
        int waveEnds = 0;
        MainBattleCtr._self.waveEnd.AddListener(() => waveEnds++);
        Host.Aim(-4, 5);
        RunUntil(() => MainBattleCtr._self.preWave == 1);
        Host.Wait(1);
        Assert.Equal(1, waveEnds);
        // Each surviving block moved down one row of 1.45, and a new row now fills y = 6.05.
        Assert.All(old.Keys.Where(b => b), b => Assert.Equal(old[b] - 1.45f, b.transform.position.y, 3));
        Assert.Contains(Blocks, b => Math.Abs(b.transform.position.y - 6.05f) < 0.01f);
        // Progress after one wave: dot1 is on, the key icon is lit and the box icon is not yet.
        Assert.True(Obj("dot1").GetComponent<Toggle>().isOn);
        Assert.Equal(Color.white, Get<Image>("icon_key").color);
        Assert.NotEqual(Color.white, Get<Image>("icon_box").color);
        Assert.Equal(MainBattleCtr.startPoint.x, Obj("Player").transform.position.x, 3);

        // Jumping both counters to 8 and ending the wave with ClearBall lights the box icon.
        MainBattleCtr._self.nowWave = MainBattleCtr._self.preWave = 8;
        Host.Aim(0, 5);
        Click("ClearBall");
        Assert.Equal(Color.white, Get<Image>("icon_box").color);
    }

    [Fact]
    public void HealerHealsNeighboursOnceAWaveAndShooterHitsThePlayer()
    {
        ToBattle();
        ClearBlocks();
        // Healers in columns 1 and 3 of the top row reach every new-row slot but the last.
        Place(-2.2f, 6.05f, "healer");
        Place(0.7f, 6.05f, "healer");
        var near = Place(-0.75f, 6.05f);
        var far = Place(3.6f, 6.05f);
        Host.Wait(0.1f);
        foreach (var b in new[] { near, far }) b.TakeDamage(50, b.transform.position + Vector3.up);
        MainBattleCtr._self.nextRound();
        Assert.Contains(Blocks, b => b.transform.position.y > 7 && b.transform.position.x < 3);
        // After taking 50 damage, the block near the healers is healed to 70. The one beyond their
        // reach stays at 50.
        Assert.Equal((70, 50), (near.health, far.health));
        Assert.Equal(1, Playing("game/monster-heal"));
        Assert.True(Obj("dot0").GetComponent<Toggle>().isOn);

        ClearBlocks();
        // With normal health at 880, reaching wave 19 makes a boss of 8800, ten times a normal
        // block.
        BlockCreator.normalHealth = 880;
        foreach (var x in new[] { -3.65f, -0.75f, 2.15f }) Place(x, 6.05f, "healer");
        Host.Wait(0.1f);
        MainBattleCtr._self.nowWave = 19;
        Host.Wait(0.1f);
        Assert.Equal(8800, Assert.Single(Blocks, b => b.blockType == "boss").health);

        ClearBlocks();
        // A shooter at (0, 2) fires on the next round and takes one of the player's 10 health.
        Place(0, 2, "shooter");
        Host.Wait(0.1f);
        MainBattleCtr._self.nextRound();
        Assert.Equal(1, Playing("game/monster-shoot"));
        Host.Wait(1);
        Assert.Equal(9, Health);
    }

    [Fact]
    public void ChestComesOnWaveNineAndBossOnWaveNineteen()
    {
        ToBattle();
        ClearBlocks();
        // Both wave counters are set to 9 so createBlockGroup builds the group holding a single
        // chest. Breaking the chest adds one to chestNumber.
        MainBattleCtr._self.nowWave = MainBattleCtr._self.preWave = 9;
        BlockCreator._self.createBlockGroup();
        Host.Wait(0.1f);
        var chest = Assert.Single(Blocks, b => b.blockType == "chest");
        chest.TakeDamage(1000, Vector2.zero);
        Assert.Equal(1, User.chestNumber);

        ClearBlocks();
        MainBattleCtr._self.nowWave = MainBattleCtr._self.preWave = 19;
        BlockCreator._self.createBlockGroup();
        Host.Wait(0.1f);
        var boss = Assert.Single(Blocks);
        // At the default block health the wave-19 boss has 1000, the same tenfold ratio as 8800
        // from 880.
        Assert.Equal(("boss", 1000), (boss.blockType, boss.health));
    }

    [Fact]
    public void BlocksPastTheBottomHurtThePlayerUntilTheGameIsLost()
    {
        ToBattle();
        ClearBlocks();
        // A block at y = -4.1 is past the bottom. After the next round it costs one health, and
        // the bar text shows 9.
        Place(0, -4.1f);
        Host.Wait(0.1f);
        MainBattleCtr._self.nextRound();
        Host.Wait(1);
        Assert.Equal(9, Health);
        Assert.Equal(9.ToString(), Obj("HealthBar").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);

        // At 1 health with every block pushed past the bottom, one round ends the game. Game type
        // 2 marks the loss, and scene 0 loads after 2 seconds.
        MainBattleCtr._self.playerHealth = 1;
        Blocks.ForEach(b => b.transform.position = new Vector3(b.transform.position.x, -4.1f, 0));
        MainBattleCtr._self.nextRound();
        Host.Wait(1);
        Assert.True(Health <= 0);
        Assert.Equal(2, User.GetGameType());
        Host.Wait(2);
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void BeatingTheBossWinsTheGame()
    {
        ToBattle();
        ClearBlocks();
        MainBattleCtr._self.nowWave = MainBattleCtr._self.preWave = 19;
        BlockCreator._self.CreateBoss();
        Host.Wait(0.1f);
        // Overkill damage ends the boss. Game type 1 marks the win, and the level rises to 2 as
        // scene 0 loads.
        Blocks.Single().TakeDamage(100000, Vector2.zero);
        Host.Wait(0.1f);
        Assert.Equal(1, User.GetGameType());
        Host.Wait(2);
        Assert.Equal(0, Scene);
        Assert.Equal(2, User.gameLevel);
    }

    [Fact]
    public void PauseMenuStopsTimeAndClearBallEndsTheWave()
    {
        ToBattle();
        Click("Pause");
        // Pause sets timeScale to 0, so Time.time then stays put across a wait.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<Toggle>("Music").isOn);
        float now = Time.time;
        Host.Wait(1);
        Assert.Equal(now, Time.time);
        // Turning Music off stops the background music. Aiming while paused starts no wave.
        Click("Music");
        Assert.False(UIAudioManagerContainer.instance.Bgmsing());
        Assert.Equal(0, Playing("bgm-fight"));
        Host.Aim(0, 5);
        Assert.Equal(0, MainBattleCtr._self.nowWave);
        Click("BackToGame");
        Assert.Equal(1, Time.timeScale);

        // A nearly flat shot from (0, -8) keeps its balls in play long enough for the clear hint
        // to appear between 1.9 and 2.1 seconds.
        Host.Aim(4.6f, -7.6f);
        Host.Wait(1.9f);
        Assert.False(Obj("ClearHint").activeSelf);
        Host.Wait(0.2f);
        Assert.True(Obj("ClearHint").activeSelf);
        // ClearBall removes every ball, ends the wave so preWave becomes 1, and hides the hint.
        Click("ClearBall");
        Assert.Empty(MainBattleCtr.ballList);
        Assert.Equal(1, MainBattleCtr._self.preWave);
        Assert.False(Obj("ClearHint").activeSelf);

        Click("Pause");
        // Leaving from the pause menu still restores timeScale to 1 by the time scene 0 has
        // loaded.
        Click("BackToMain");
        Host.Wait(2.5f);
        Assert.Equal(0, Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundsKeepTheirSpacingAndMusicSwitchesBack()
    {
        ToBattle();
        // The UI audio's bgm is not playing during battle.
        Assert.False(UIAudioManagerContainer.instance.bgm.isPlaying);
        var audio = GameAudioCtr._self;
        audio.HitWall();
        audio.HitWall();
        // Two wall hits at once play the sound once. After 0.2 a third plays, making 2 in total.
        Assert.Equal(1, Playing("base-ball-hit-wall"));
        Host.Wait(0.2f);
        audio.HitWall();
        audio.PlayerTakeDamage();
        audio.PlayerTakeDamage();
        audio.MonsterDead();
        audio.MonsterDead();
        audio.HitSkillBall("normal");
        audio.HitSkillBall("fireball");
        // Of the pairs of calls made together, each plays once, except MonsterDead, which plays
        // one of each of its two sounds. The fireball hit plays and the normal hit does not.
        Assert.Equal((2, 1, 1, 1, 1, 0), (Playing("base-ball-hit-wall"), Playing("game/player-take-damage"), Playing("game/monster-dead-01"),
            Playing("game/monster-dead-02"), Playing("fireball-hit"), Playing("normal-hit")));
        // After Sing(false) the shield hit plays nothing.
        UIAudioManagerContainer.instance.Sing(false);
        audio.HitShield();
        Assert.Equal(0, Playing("hitShield"));

        MainBattleCtr._self.BacktoMain();
        Host.Wait(2.5f);
        // Back in the menu scene the UI bgm plays again and the fight music has stopped.
        Assert.True(UIAudioManagerContainer.instance.bgm.isPlaying);
        Assert.Equal(0, Playing("bgm-fight"));
    }
}
