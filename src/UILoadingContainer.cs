/*
 * Loads Skill assets into two lists when the component starts and passes each list to its event,
 * skillChange or normalSkillChange. With debuging set, it reads .asset files under a project
 * folder through Resources.Load. Otherwise it unloads every loaded asset bundle and loads the
 * skill and normal bundles from the streaming-assets folder for _system. Awake creates the events
 * when none were assigned, so they exist before Start calls BuildSkill.
 */
using UI;
using System.IO;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class UILoadingContainer : MonoBehaviour
{

    bool debuging = false;

    public ArrayList skillList = new ArrayList();
    public ArrayList skillNormalList = new ArrayList();
    public SkillChange skillChange;
    public NormalSkillChange normalSkillChange;
    public static UILoadingContainer instance;
    private void Awake()
    {
        instance = this;
        if (skillChange == null)
        {
            skillChange = new SkillChange();
        }
        if (normalSkillChange == null)
        {
            normalSkillChange = new NormalSkillChange();
        }
    }
    private void Start()
    {
        BuildSkill();
    }


    public void BuildSkill()
    {
        
        DateTime start = DateTime.Now;
        if (debuging)
        {
            skillList = GetAssetByFile("Skill");
            skillNormalList = GetAssetByFile("NormalSkill");
        }
        else
        {
            // Unloading every bundle, with its loaded objects, lets the same bundles load again
            // when BuildSkill runs more than once; Unity refuses to load a bundle that is already
            // loaded.
            AssetBundle.UnloadAllAssetBundles(true);
            skillList = GetAsset("skill");
            skillNormalList = GetAsset("normal");
        }
        print($"skill from local: {debuging}");
        print($"skillNormalList: {this.skillNormalList.Count} {this.skillNormalList}");
        skillChange.Invoke(this.skillList);
        normalSkillChange.Invoke(this.skillNormalList);
        // Elapsed time is reported in whole milliseconds.
        print($"Invoke skill list 更新技能列表花费: {(int)(DateTime.Now - start).TotalMilliseconds} ms");
    }

    /// <summary>
    /// Prints the bundle names listed in the iOS manifest bundle.
    /// </summary>
    void GetiOS()
    {
        AssetBundle assetBundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/iOS");
        AssetBundleManifest bundleManifest = assetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
        foreach (string name in bundleManifest.GetAllAssetBundles()) {
            print(name);
        }
    }
    private ArrayList GetAssetByFile(string path)
    {
        ArrayList arr = new ArrayList();
        
        // A relative path, resolved against the process working directory, which in the editor is
        // the project root.
        DirectoryInfo raindir = new DirectoryInfo("Assets/EntityCache/Resources/" + path);
        FileInfo[] files = raindir.GetFiles("*", SearchOption.AllDirectories);
        foreach (FileInfo file in files)
        {
            if (file.Name.EndsWith(".asset", StringComparison.Ordinal))//我要的是.asset文件，所有要做判断
            {
                // Strips the extension, so a file named Fire.asset is loaded as path/Fire.
                string name = file.Name.Substring(0, file.Name.LastIndexOf(".", StringComparison.Ordinal));
                Skill skill = Resources.Load<Skill>(path + "/" + name);
                arr.Add(skill);
            }
        }

        return arr;
    }

    /// <summary>
    /// Platform folder under streaming assets that GetAsset reads from.
    /// </summary>
    String _system = "Android";

    private ArrayList GetAsset(string path)
    {
        var filPath = Path.Combine(Application.streamingAssetsPath, _system, path);
        Debug.Log("get assets: " + filPath);
        ArrayList arr = new ArrayList();
        AssetBundle bundle = AssetBundle.LoadFromFile(filPath);
        foreach (var asset in bundle.LoadAllAssets())
        {
            // The cast throws if the bundle holds anything that is not a Skill.
            arr.Add((Skill)asset);
        }
        return arr;
    }
}
