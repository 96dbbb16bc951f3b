/*
 * Checks what each special ball does to block health and state. The constructor owns eight ball
 * kinds, enters the battle and empties the board. Each test then places blocks, fires a ball and
 * waits before reading health. The asserts take 100 as a block's starting health unless
 * BlockCreator.normalHealth is set first, and a destroyed block reads as -1.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>Job 14: each ball kind on the blocks it hits, one ball shot straight up at a block.</summary>
public class BallTests : GameTest
{
    public BallTests()
    {
        Own("fireball", "blowball", "toxinball", "bladeball", "damageball", "electronicball", "blackholeball", "targetball");
        ToBattle();
        ClearBlocks();
    }

    /// <summary>
    /// Places one block at y = 2 for each x, then waits 0.1 so the caller fires only after
    /// placement.
    /// </summary>
    static BlockCtr[] Row(params float[] xs)
    {
        var row = xs.Select(x => Place(x, 2)).ToArray();
        Host.Wait(0.1f);
        return row;
    }

    /// <summary>
    /// A destroyed block compares false as a Unity object, so its slot reads -1 instead of a stale
    /// health.
    /// </summary>
    static int[] Health(BlockCtr[] blocks) => blocks.Select(b => b ? b.health : -1).ToArray();

    [Fact]
    public void NormalBallDamagesAndAShieldBlocksHitsFromBelow()
    {
        var a = Row(0)[0];
        Fire("normal", 0);
        Host.Wait(1.2f);
        // A normal hit costs 20: 100 to 80.
        Assert.Equal(80, a.health);
        a.ifShield = true;
        Fire("normal", 0);
        Host.Wait(1.2f);
        // With the shield on, the second shot leaves health at 80 and the shield sound plays once.
        Assert.Equal(80, a.health);
        Assert.Equal(1, Playing("hitShield"));
    }

    [Fact]
    public void FireBallBurnsTheBlocksInItsBox()
    {
        var row = Row(-1.45f, 0, 2.9f);
        var ball = Fire("fireball", 0);
        Host.Wait(1.2f);
        Assert.False(ball);
        // The hit block loses 60 (100 to 40) and the block 1.45 to the left loses 30. The block
        // 2.9 away is outside the box, and the ball itself is gone.
        Assert.Equal(new[] { 70, 40, 100 }, Health(row));
    }

    [Fact]
    public void BlowBallHurtsBlocksWithinItsBlast()
    {
        var row = Row(0, 1.45f, 2.9f);
        Fire("blowball", 0);
        Host.Wait(1.2f);
        // The blast falls off: 50 at the hit block, 25 one slot away, nothing two slots away.
        Assert.Equal(new[] { 50, 75, 100 }, Health(row));
    }

    [Fact]
    public void ToxinBallPoisonsNeighboursForTwoWaveEnds()
    {
        var row = Row(0, 1.45f, 2.9f);
        Fire("toxinball", 0);
        Host.Wait(1.2f);
        Assert.Equal(new[] { 80, 100, 100 }, Health(row));
        for (int i = 0; i < 3; i++) MainBattleCtr._self.waveEnd.Invoke();
        // Three wave ends cost only 40 more each, 20 for each of two ends, so the third adds
        // nothing.
        Assert.Equal(new[] { 40, 60, 100 }, Health(row));
    }

    [Fact]
    public void BladeBallPiercesForSixHits()
    {
        var column = new[] { 2f, 3.45f, 4.9f }.Select(y => Place(0, y)).ToArray();
        Host.Wait(0.1f);
        var ball = Fire("bladeball", 0);
        Host.Wait(1.2f);
        // After 1.2 each block in the column has taken one 20-point hit. After 1.5 more each has
        // taken two, six hits in all.
        Assert.Equal(new[] { 80, 80, 80 }, Health(column));
        Host.Wait(1.5f);
        Assert.Equal(new[] { 60, 60, 60 }, Health(column));
        Assert.False(ball);
    }

    [Fact]
    public void DamageBallPiercesWhileItsBudgetLasts()
    {
        BlockCreator.normalHealth = 60;
        var column = new[] { 2f, 3.45f }.Select(y => Place(0, y)).ToArray();
        Host.Wait(0.1f);
        var ball = Fire("damageball", 0);
        Host.Wait(1.5f);
        // With blocks at 60 the first dies and the second drops to 20, so the ball deals 100 in
        // total before vanishing.
        Assert.Equal(new[] { -1, 20 }, Health(column));
        Assert.False(ball);
    }

    [Fact]
    public void ElectricBallChainsToTwoMoreBlocks()
    {
        var row = Row(0, 2.9f, -2.9f);
        Fire("electronicball", 0);
        Host.Wait(1.2f);
        // The direct hit at x = 0 and the two chained hits at ±2.9 each cost 25.
        Assert.Equal(new[] { 75, 75, 75 }, Health(row));
    }

    [Fact]
    public void BlackHoleSwallowsABlockButNotTheBoss()
    {
        var a = Row(0)[0];
        Fire("blackholeball", 0);
        Host.Wait(1.2f);
        // The block leaves blockList at once, and its object is destroyed within a further second.
        Assert.DoesNotContain(a.gameObject, MainBattleCtr.blockList);
        Host.Wait(1);
        Assert.False(a);

        BlockCreator._self.CreateBoss();
        Host.Wait(0.1f);
        var boss = Blocks.Single();
        Fire("blackholeball", boss.transform.position.x);
        Host.Wait(1.5f);
        Assert.True(boss);
        // The boss is neither destroyed nor damaged and keeps all 1000.
        Assert.Equal(1000, boss.health);
    }

    [Fact]
    public void TargetBallMarksABlockForHalfAgainDamage()
    {
        var a = Row(0)[0];
        Fire("targetball", 0);
        Host.Wait(1.2f);
        // The mark does no damage and has two steps left. The next normal hit then costs 30
        // instead of 20, half again.
        Assert.Equal((100, 2), (a.health, a.markedStepLeft));
        Fire("normal", 0);
        Host.Wait(1.2f);
        Assert.Equal(70, a.health);
    }
}
