/*
 * Drives the menu scene as a player would. Click presses named buttons through Host, Host.Wait
 * advances game time, and the assertions read texts, panel states and the saved User. Restart
 * boots again from the same data folder, so values checked after it must have been saved.
 * SetRewardForTests turns the rewarded ad on and off, so one button can first be shown refusing
 * and then paying. The last two tests enter the battle and return to check the result screens.
 */
using System;
using System.Linq;
using DG.Tweening;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-10 of the menu scene.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Returns the skill id of each child of a plane in display order, so the sorting can be
    /// asserted.
    /// </summary>
    static string[] Items(string plane) =>
        Obj(plane).transform.Cast<Transform>().Select(t => t.GetComponent<SkillItemContainer>().mySkill.skillId).ToArray();

    [Fact]
    public void StartShowsSavedProgressAndBuildsSortedSkillLists()
    {
        Assert.Equal(new[] { "100", "0", "1", "1" }, new[] { Text("Gold"), Text("Gem"), Text("Stage"), Text("Level") });
        Assert.Equal(new[] { "fireball", "blowball", "toxinball", "blackholeball" }, Items("PlaneTop"));
        Assert.Equal(new[] { "bladeball", "targetball", "damageball", "electronicball" }, Items("PlaneBottom"));
        Assert.Equal(new[] { "BaseBall", "health" }, Items("PlaneNormal"));
        Assert.True(ItemState._self.ifBookAni && ItemState._self.ifBoomAni);

        // The gem text reads 7 after the restart, so SpendGem adds its argument; SpendGold does
        // the same below.
        User.SpendGem(7);
        User.UpgradeGameLevel();
        // This boots again from the same folder, so the 7 gems and stage 2 must come back from the
        // save.
        Restart();
        Assert.Equal(new[] { "100", "7", "2", "1" }, new[] { Text("Gold"), Text("Gem"), Text("Stage"), Text("Level") });
        Assert.Equal(80, Get<RectTransform>("LevelProgress").sizeDelta.x);
    }

    [Fact]
    public void UpgradeTakesTheCostAndUpdatesTheItem()
    {
        Click("OpenSkill");
        Click("Upgrade", 1);
        Host.Wait(1.1f);
        Assert.Equal(1, User.SkillLevel("fireball"));
        // Gold drops from 100 to 56, which is the 44 that RuleTests gives as fireball's first
        // upgrade cost.
        Assert.Equal(56, User.gold);
        Assert.Equal("56", Text("Gold"));
        var item = Obj("PlaneTop").transform.GetChild(0).GetComponent<SkillItemContainer>();
        Assert.False(item.note.activeSelf);
        Assert.Equal("火球 (Lv1)", item._name.text);
        // Attack 30 is fireball's GetAttack(1). Adding 12 reaches the 42 of GetAttack(2), and 48
        // is the cost of the next upgrade after one level.
        Assert.Equal(new[] { "30", "+12", "48" }, new[] { item.attack, item.nextLevel, item.upgradeGold }.Select(g => g.GetComponent<TMPro.TextMeshProUGUI>().text));
    }

    [Fact]
    public void UpgradeRefusalsShowTheirNotes()
    {
        Click("OpenSkill");
        string Note(int item)
        {
            // The n-th Upgrade button belongs to child n-1 of the top plane.
            Click("Upgrade", item);
            return Obj("PlaneTop").transform.GetChild(item - 1).GetComponent<SkillItemContainer>().note.transform.GetChild(0).GetComponent<Text>().text;
        }
        // This press succeeds and takes gold from 100 to 56. The second press inside Note(1) is
        // refused for level, not for gold, since 56 still covers the 48 it would cost.
        Click("Upgrade", 1);
        Assert.Equal("你的等级不足", Note(1));
        Assert.Equal("玩家2级,才可升级", Note(3));
        // Level refusals leave the pop-up closed. Only the gold refusal below opens it.
        Assert.False(Obj("PopPlane").activeSelf);
        // Adding minus the current gold leaves exactly 0, so item 2 is refused for gold.
        User.SpendGold(-User.gold);
        Assert.Equal("你的金币不足", Note(2));
        Assert.True(Obj("PopPlane").activeSelf);

        // The added gold and ten stages give enough for five blackholeball upgrades. The press
        // inside Note(4) is the sixth and is refused.
        User.SpendGold(10000);
        for (int i = 0; i < 10; i++) User.UpgradeGameLevel();
        for (int i = 0; i < 5; i++) Click("Upgrade", 4);
        Assert.Equal(5, User.SkillLevel("blackholeball"));
        Assert.Equal("技能满级,无法升级", Note(4));
        Assert.Equal("MAX", Obj("PlaneTop").transform.GetChild(3).GetComponent<SkillItemContainer>().upgradeGold.GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TabsSwitchPlaneAndSprites()
    {
        Click("OpenSkill");
        Click("TabBottom");
        Assert.False(Obj("PlaneTop").activeSelf);
        Assert.True(Obj("PlaneBottom").activeSelf);
        Assert.Equal("on", Get<Image>("TabBottom").sprite.name);
        Click("TabTop");
        Assert.True(Obj("PlaneTop").activeSelf);
        Assert.Equal("off", Get<Image>("TabBottom").sprite.name);
    }

    [Fact]
    public void ShopSellsGoldForGemsAndGemsOnlyForARewardedAd()
    {
        Assert.Equal(new[] { "40", "120", "320" }, new[] { Text("GoldLittleText"), Text("GoldBagText"), Text("GoldLotText") });
        // Host.Click returns false when there is nothing pressable, so with 0 gems the pack can't
        // be bought.
        Assert.False(Host.Click("GoldLittle"));
        User.SpendGem(250);
        Assert.False(Host.Click("GoldLot"));
        Click("GoldBag");
        // GoldBag takes gems from 250 to 50 and adds 120 gold, from 100 to 220.
        Assert.Equal((50, 220), (User.gem, User.gold));
        Assert.Equal("notBuy", Get<Image>("GoldLittle").sprite.name);

        // With the reward off this press changes nothing. With it on, the same press adds 50 gems.
        Click("BuyGem");
        Assert.Equal(50, User.gem);
        helper.UnionAds.Instance.SetRewardForTests(true);
        Click("BuyGem");
        Assert.Equal(100, User.gem);
    }

    [Fact]
    public void ChestWaitsThenOpensToTheRewardScreen()
    {
        // Child 0 is the lid. Its y rotation stays 0 until the chest opening plays.
        var lid = Obj("ItemChest").transform.GetChild(0);
        Host.Wait(2.5f);
        Assert.Equal(0, lid.localEulerAngles.y);
        User.GetOneChest();
        User.GetOneChest();
        User.SpendGem(100);
        Click("OpenChestPlane");
        Assert.Equal("2", Tmp("ChestNumber"));
        Assert.StartsWith("1", Tmp("TimeTextMesh"));
        // The gem price is 50 at the start of the wait. Moving the last opening six minutes back
        // and letting time pass drops it to 30.
        Assert.Equal("50", Obj("BuyByGem").transform.GetChild(0).GetComponent<Text>().text);
        User.chestLastOpenedTime = User.chestLastOpenedTime.AddMinutes(-6);
        Host.Wait(0.1f);
        Assert.Equal("30", Obj("BuyByGem").transform.GetChild(0).GetComponent<Text>().text);

        Click("BuyByAd");
        Assert.False(Obj("OpenChest").activeSelf);
        helper.UnionAds.Instance.SetRewardForTests(true);
        Click("BuyByAd");
        Assert.True(Obj("OpenChest").activeSelf);
        Click("OpenChest");
        Host.Wait(3.2f);
        Assert.NotEqual(0, lid.localEulerAngles.y);
        helper.UnionAds.Instance.SetRewardForTests(false);
        Click("AdReward");
        Click("NormalReward");
        // Gold goes from 100 to 140 and gems from 100 to 120, and one of the two chests is used.
        Assert.Equal((140, 120, 1), (User.gold, User.gem, User.chestNumber));
        Assert.False(Obj("GameSuccessPlane").activeSelf);

        // The wait has just started again, so the reward screen opens nothing.
        Obj("BuyByGem").GetComponent<Button>().onClick.Invoke();
        // The full 50 is charged and the reward screen opens, but chestNumber stays 1. The ad
        // reward below leaves gold and gems unchanged.
        Assert.Equal(70, User.gem);
        Assert.True(Obj("GameSuccessPlane").activeSelf);
        Host.Wait(3.2f);
        // DOKill returns how many tweens it stopped, so 1 means the light behind the reward is
        // still running its one tween.
        Assert.Equal(1, Get<UIGameWinContainer>("GameSuccessPlane").lightBG.transform.DOKill());
        helper.UnionAds.Instance.SetRewardForTests(true);
        Click("AdReward");
        Assert.Equal((140, 70, 1), (User.gold, User.gem, User.chestNumber));
    }

    [Fact]
    public void SettingsToggleSavedSoundAndMusic()
    {
        var bgm = UIAudioManagerContainer.instance.bgm;
        Assert.True(bgm.isPlaying);
        Click("Setting");
        Assert.Equal(500, Get<RectTransform>("Settings").sizeDelta.y);
        Click("Sound");
        Click("Music");
        Assert.False(bgm.isPlaying);
        UIAudioManagerContainer.instance.Play("click");
        // With sound switched off, Play starts no click source.
        Assert.Equal(0, Playing("click"));
        Click("Setting");
        Assert.False(Obj("Sound").activeSelf);

        Restart();
        // Both toggles and the silent music come back off after a restart, so they are saved.
        Assert.False(Get<Toggle>("Sound").isOn);
        Assert.False(Get<Toggle>("Music").isOn);
        Assert.False(UIAudioManagerContainer.instance.Singing());
    }

    [Fact]
    public void PanelsOpenAndCloseAndLevelUpOpensItsPanel()
    {
        foreach (var (open, close, panel) in new[] { ("OpenSkill", "CloseSkill", "SkillPlane"), ("OpenShield", "CloseShield", "ShieldPlane"),
                     ("OpenChestPlane", "CloseChestPlane", "ChestPlane"), ("OpenDeveloper", "CloseDeveloper", "DeveloperPlane") })
        {
            Click(open);
            Assert.True(Obj(panel).activeSelf);
            Click(close);
            Assert.False(Obj(panel).activeSelf);
        }
        // The pop-up is opened through the controller and closed by its own button.
        UIControlContainer.instance.OpenPopPlane();
        Click("ClosePop");
        Assert.False(Obj("PopPlane").activeSelf);

        // One stage is not enough. The second completes a user level (50 progress each, as
        // RuleTests shows), and only then does the level-up panel open.
        User.UpgradeGameLevel();
        Assert.False(Obj("LevelUpPlane").activeSelf);
        User.UpgradeGameLevel();
        Assert.True(Obj("LevelUpPlane").activeSelf);
        Assert.Equal("2", Text("Level"));
        User.GetOneChest();
        // Moving the last opening 15 minutes back makes the chest ready. The level-up sound is
        // playing once the reward is collected.
        User.chestLastOpenedTime = User.chestLastOpenedTime.AddMinutes(-15);
        Host.Wait(0.1f);
        Click("OpenChest");
        Host.Wait(3.2f);
        Click("NormalReward");
        Assert.Equal(1, Playing("level-upgrade"));
        Assert.False(ItemState._self.ifChestAni);
    }

    [Fact]
    public void IdleCannonFiresEveryFourSeconds()
    {
        var animator = Get<Animator>("Cannon");
        int before = animator.triggers.Count;
        Host.Wait(8);
        // Eight seconds add exactly two triggers, one every four seconds, and every one of them is
        // FireTrigger.
        Assert.Equal(before + 2, animator.triggers.Count);
        Assert.All(animator.triggers, t => Assert.Equal("FireTrigger", t));
    }

    [Fact]
    public void StartBattleFadesThenLoadsTheBattle()
    {
        Click("StartBattle");
        Assert.Equal(1, PlayerPrefs.GetInt("gameTime"));
        Assert.True(Obj("VideoIn").activeInHierarchy);
        Host.Wait(1.5f);
        // The fade keeps the menu loaded at 1.5 seconds, and the battle scene is active by 2.5
        // seconds.
        Assert.Equal(0, Scene);
        Host.Wait(1);
        Assert.Equal(1, Scene);
        Assert.NotNull(MainBattleCtr._self);
    }

    [Fact]
    public void ResultShowsOnReturnAndIsCleared()
    {
        ToBattle();
        MainBattleCtr._self.GameWin();
        Host.Wait(2.5f);
        Assert.Equal(0, Scene);
        Assert.True(Obj("GameSuccessPlane").activeSelf);
        // The win raises gameLevel from 1 to 2.
        Assert.Equal(2, User.gameLevel);
        Assert.Equal(1, Playing("win"));
        Assert.Equal(0, User.GetGameType());
        Host.Wait(3.2f);
        helper.UnionAds.Instance.SetRewardForTests(true);
        Click("AdReward");
        // The ad reward moves gold from 100 to 180 and gems from 0 to 40.
        Assert.Equal((180, 40), (User.gold, User.gem));

        ToBattle();
        // 100 damage ends the battle as a loss. The level stays 2, since only the earlier win
        // raised it.
        MainBattleCtr.TakeDamage(100);
        Host.Wait(3.2f);
        Assert.Equal(0, Scene);
        Assert.True(Obj("Content-Fail").activeInHierarchy);
        Assert.Equal("2", Text("LevelText"));
        Assert.Equal(0, User.GetGameType());
    }
}
