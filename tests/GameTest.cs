using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Database;
using GameHost;
using helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, with its own saved-data folder and a seeded Random.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "ballgame-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        UnityEngine.Random.InitState(3);
        UnionAds.Instance.SetRewardForTests(false);
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.safeArea = new Rect(0, 0, 1080, 1920);
        Host.Boot(data);
    }

    public void Dispose()
    {
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
        Engine.Reset();
        Directory.Delete(data, true);
    }

    protected void Restart() => Host.Boot(data);
    protected static UserInfoContainer User => UserInfoContainer.instance;
    protected static GameObject Obj(string name) => Engine.Objects().Last(g => g.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    protected static string Tmp(string name) => Get<TMPro.TextMeshProUGUI>(name).text;
    protected static void Click(string name, int n = 1) => Assert.True(Host.Click(name, n), "nothing to press: " + name + string.Join("\n", Debug.Lines.TakeLast(40)));
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Effects the audio manager is playing under that clip name.</summary>
    protected static int Playing(string clip) =>
        UIAudioManagerContainer.instance.GetComponents<AudioSource>().Count(s => s.clip != null && s.clip.name == clip && s.isPlaying);

    protected static UI.Skill Skill(string id) =>
        UIGameManagerContainer.instance.skillList.Cast<UI.Skill>().Concat(UIGameManagerContainer.instance.skillNormalList.Cast<UI.Skill>()).First(s => s.skillId == id);

    /// <summary>Buys one level of each skill with gold given for it.</summary>
    protected static void Own(params string[] ids)
    {
        foreach (var id in ids)
        {
            User.SpendGold(Skill(id).UpLevelGold());
            User.UpgradeSkill(Skill(id));
        }
    }

    protected static void ToBattle()
    {
        Click("StartBattle");
        // The fade covers the battle for two seconds after it loads.
        Host.Wait(4.5f);
        Assert.Equal(1, Scene);
    }

    protected static List<BlockCtr> Blocks => MainBattleCtr.blockList.Select(b => b.GetComponent<BlockCtr>()).ToList();

    protected static void ClearBlocks()
    {
        foreach (var b in MainBattleCtr.blockList) UnityEngine.Object.Destroy(b);
        MainBattleCtr.blockList.Clear();
    }

    /// <summary>A block made by BlockCreator's own createABlock, then put at (x, y).</summary>
    protected static BlockCtr Place(float x, float y, string type = "normal")
    {
        var make = typeof(BlockCreator).GetMethod("createABlock", BindingFlags.Instance | BindingFlags.NonPublic);
        var go = (GameObject)make.Invoke(BlockCreator._self, new object[] { 0, 0, type, BlockCreator.normalHealth, 1 });
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<BlockCtr>().ifShield = false;
        return go.GetComponent<BlockCtr>();
    }

    /// <summary>One ball of that kind from ShootBall, straight up from below x.</summary>
    protected static GameObject Fire(string kind, float x)
    {
        ShootBall._self.addBall(new Vector2(x, -7), kind, ShootBall.typeName.IndexOf(kind), Vector2.up);
        return MainBattleCtr.ballList.Last();
    }
}
