/*
 * Calls the rules under the menu and battle jobs directly and checks their numbers. These are
 * skill attack and cost, the order of upgrade refusals, skill sorting, block damage, burning
 * ground, row sizes, chest waits, level progress and DoInvoke. Battle tests enter with ToBattle,
 * clear the generated blocks and place their own, so health and position are known. Wave ends are
 * fired by invoking waveEnd directly, and Host.Wait advances the clock between them. Row counts
 * depend on Random, which GameTest seeds, so the ranges hold on every run.
 */
using System.Collections;
using System.Linq;
using Helper.Common;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where a fault would hide.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SkillAttackAndCostFollowTheirKind()
    {
        var baseBall = Skill("BaseBall");
        // BaseBall gains 1 attack per level: 20 at level 0 and 23 at level 3.
        Assert.Equal((20, 23), (baseBall.GetAttack(0), baseBall.GetAttack(3)));
        Assert.Equal(36, baseBall.UpLevelGold());
        var fire = Skill("fireball");
        // fireball goes 24, 30, 42, so the steps grow from 6 to 12.
        Assert.Equal((24, 30, 42), (fire.GetAttack(0), fire.GetAttack(1), fire.GetAttack(2)));
        Assert.Equal(44, fire.UpLevelGold());
        Own("fireball", "BaseBall");
        // After one level each, fireball's cost goes from 44 to 48 and BaseBall's from 36 to 50.
        Assert.Equal((48, 50), (fire.UpLevelGold(), baseBall.UpLevelGold()));
        Assert.Equal(160, Skill("targetball").GetAttack(2));
    }

    [Fact]
    public void RefusalOrderPutsGoldFirstAndMaxLevelLast()
    {
        Click("OpenSkill");
        var items = Obj("PlaneTop").transform.Cast<Transform>().Select(t => t.GetComponent<SkillItemContainer>()).ToArray();
        string Note(int n) => items[n].note.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text;
        User.SpendGold(1000);
        for (int i = 0; i < 5; i++) User.UpgradeSkill(Skill("blackholeball"));
        // Blackholeball is maxed, then gold is emptied. Item 3, which also lacks player level,
        // shows the gold note, while maxed item 4 shows the max note instead of the gold one.
        User.SpendGold(-User.gold);
        Click("Upgrade", 3);
        Assert.Equal("你的金币不足", Note(2));
        Click("Upgrade", 4);
        Assert.Equal("技能满级,无法升级", Note(3));
    }

    [Fact]
    public void SkillCompareSortsByMinLevelThenSort()
    {
        UI.Skill Make(int minLevel, int sort) { var s = ScriptableObject.CreateInstance<UI.Skill>(); s.minLevel = minLevel; s.sort = sort; return s; }
        var list = new ArrayList { Make(2, 1), Make(1, 5), Make(1, 2) };
        list.Sort(new SkillCompare());
        // A lower minLevel comes first and sort breaks ties, so (2,1), (1,5), (1,2) becomes (1,2),
        // (1,5), (2,1).
        Assert.Equal(new[] { (1, 2), (1, 5), (2, 1) }, list.Cast<UI.Skill>().Select(s => (s.minLevel, s.sort)));
    }

    [Fact]
    public void BlockDamageRules()
    {
        ToBattle();
        ClearBlocks();
        var a = Place(0, 2);
        Host.Wait(0.1f);
        var below = new Vector2(0.2f, 1);
        a.TakeDamage(99, below);
        // The placed block starts at 100 health. 99 damage leaves 1, and the next point removes it
        // from blockList.
        Assert.Equal(1, a.health);
        a.TakeDamage(1, below);
        Assert.DoesNotContain(a.gameObject, MainBattleCtr.blockList);

        var b = Place(0, 2);
        Host.Wait(0.1f);
        b.ifShield = true;
        b.TakeDamage(10, below);
        b.TakeDamage(10, new Vector2(0.725f, 1.8f));
        b.TakeDamage(10, new Vector2(0, 2.725f));
        // The three hits come from below, the side and above. Only two land, leaving 80 of 100.
        Assert.Equal(80, b.health);

        b.BeTarget();
        b.TakeElectronicDamage(25);
        // While targeted, 25 electronic damage takes 37 (80 to 43). After two wave ends the same
        // 25 takes only 25 (43 to 18).
        Assert.Equal(43, b.health);
        MainBattleCtr._self.waveEnd.Invoke();
        MainBattleCtr._self.waveEnd.Invoke();
        b.TakeElectronicDamage(25);
        Assert.Equal(18, b.health);
    }

    [Fact]
    public void FireAreaBurnsNowAndAfterThreeWaveEndsThenGoes()
    {
        ToBattle();
        ClearBlocks();
        BlockCreator.normalHealth = 1000;
        var a = Place(0, 2);
        var fire = Object.Instantiate(Resources.Load<GameObject>("Prefabs/vfx_fireball_explode"), new Vector3(0, 1.3f, 0), Quaternion.identity);
        fire.GetComponent<FireInGround>().fireDamage = 10;
        Host.Wait(0.1f);
        // The fire 0.7 below the block burns 10 at once. Health 1000 keeps the block alive through
        // every burn.
        Assert.Equal(990, a.health);
        for (int i = 0; i < 4; i++)
        {
            MainBattleCtr._self.waveEnd.Invoke();
            Host.Wait(0.7f);
        }
        // Four wave ends add only three burns of 10 (990 to 960). Half a second later the fire is
        // destroyed, and a destroyed Unity object tests as false.
        Assert.Equal(960, a.health);
        Host.Wait(0.5f);
        Assert.False(fire);
    }

    [Fact]
    public void RowsFollowTheStage()
    {
        ToBattle();
        for (int i = 0; i < 20; i++)
        {
            ClearBlocks();
            BlockCreator._self.createBlockGroup();
            // At the starting stage every group has one or two blocks.
            Assert.InRange(MainBattleCtr.blockList.Count, 1, 2);
        }
        MainBattleCtr._self.gameLevel = 5;
        var sizes = Enumerable.Range(0, 40).Select(_ => { ClearBlocks(); BlockCreator._self.createBlockGroup(); return MainBattleCtr.blockList.Count; }).ToList();
        Assert.InRange(sizes.Min(), 1, 2);
        // At gameLevel 5 the smallest of forty groups still has one or two blocks and the largest
        // has four or five.
        Assert.InRange(sizes.Max(), 4, 5);
    }

    [Fact]
    public void ChestWaitStartsWithTheFirstChestAndEachOpening()
    {
        Assert.Equal(0, User.OpenOneChest());
        User.GetOneChest();
        // The first chest starts the wait, so opening at once gives 0.
        Assert.Equal(0, User.OpenOneChest());
        var started = User.chestLastOpenedTime.AddMinutes(-15);
        User.chestLastOpenedTime = started;
        User.GetOneChest();
        // A second chest keeps the earlier start. One opening then succeeds and restarts the wait,
        // so the next one gives 0.
        Assert.Equal((2, started), (User.chestNumber, User.chestLastOpenedTime));
        Assert.Equal(1, User.OpenOneChest());
        Assert.True(User.chestLastOpenedTime > started);
        Assert.Equal(0, User.OpenOneChest());
        Assert.Equal(1, User.chestNumber);
    }

    [Fact]
    public void LevelProgressGivesALevelAtAHundred()
    {
        var changes = new System.Collections.Generic.List<(int, int)>();
        User.levelChange.AddListener((level, old) => changes.Add((level, old)));
        User.UpgradeGameLevel();
        User.UpgradeGameLevel();
        User.UpgradeGameLevel();
        Assert.Equal((4, 2, 50), (User.gameLevel, User.userLevel, User.userLevelProgress));
        // Each stage adds 50 progress and raises levelChange with (new, old). The second stage
        // reaches 100, so the level changes from 1 to 2, and the third stage fires with (2, 2).
        Assert.Equal(new[] { (1, 1), (2, 1), (2, 2) }, changes);
        Assert.Equal(70, User.GetLevelGold());
    }

    [Fact]
    public void DoInvokeRunsOnceInGameTimeUnlessKilled()
    {
        int ran = 0, killed = 0;
        new DoInvoke(1, () => ran++);
        new DoInvoke(1, () => killed++).Kill();
        Host.Wait(0.9f);
        Assert.Equal(0, ran);
        Click("StartBattle");
        Host.Wait(3);
        // Nothing runs at 0.9 seconds and the killed call never runs. The first call runs exactly
        // once, even across the battle load.
        Assert.Equal((1, 0), (ran, killed));
    }
}
