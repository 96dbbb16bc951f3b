/*
 * Runs the menu scene's skill panels, outcome panels and decorative cannon. Skill lists arrive
 * through UILoadingContainer's skillChange and normalSkillChange events. Each rebuild destroys the
 * old views, sorts the list with SkillCompare and creates one Skill-Item per skill. On every
 * moneyChange, GoldChange works out which groups hold an upgradable skill and sets their buttons
 * and ItemState flags. Start also reads the game type saved by the game scene to show a win or
 * fail panel once, then resets it, and a looping timer fires the cannon and queues a random turret
 * turn every four seconds.
 */
using Database;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public  class UIGameManagerContainer : MonoBehaviour
{
    public GameObject skillPlaneTop;

    public GameObject skillPlaneBottom;

    public GameObject skillNormalPlane;
    
    public GameObject skillBtn;

    public GameObject shieldBtn;

    public GameObject gameEndPlane;

    public GameObject gameSuccessPlane;

    public GameObject cannon;

    /// <summary>
    /// skillList and skillNormalList hold the sorted UI.Skill data last received; the Instance
    /// lists hold the matching SkillItemContainer views in the same order.
    /// </summary>
    public ArrayList skillList = new ArrayList();
    public ArrayList skillNormalList = new ArrayList();
    public ArrayList skillListInstance = new ArrayList();

    public ArrayList skillNormalListInstance = new ArrayList();

    public static UIGameManagerContainer instance;


    void Awake()
    {
        // A second container destroys itself, so the first instance is kept.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private SkillItemContainer BuildSkillPlane(UI.Skill skillId, Boolean Top)
    {
        Transform parent = Top ? skillPlaneTop.transform : skillPlaneBottom.transform;
        return buildSkillItem(skillId, parent);
    }

    /// <summary>
    /// Loads the Skill-Item prefab from Resources on each call and instantiates it with
    /// worldPositionStays false, so it takes the parent's local layout.
    /// </summary>
    private SkillItemContainer buildSkillItem(UI.Skill skillId, Transform parent)
    {
        GameObject skillItem = Instantiate(Resources.Load("Prefabs/UI/Skill-Item") as GameObject, parent, false);
        SkillItemContainer controller = skillItem.GetComponent<SkillItemContainer>();
        controller.passSkill(skillId);

        return controller;
    }

    /// <summary>
    /// Listener for skillChange. The received list is stored and sorted in place, so the caller's
    /// ArrayList is reordered too. Each skill goes to the top or bottom plane by isTop. An
    /// affordable upgrade only raises the book flag here; GoldChange is what can clear it.
    /// </summary>
    private void BuildSkill(ArrayList list)
    {
        foreach (Transform child in FindChild.GetAllChilds(skillPlaneTop.transform))
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in FindChild.GetAllChilds(skillPlaneBottom.transform))
        {
            Destroy(child.gameObject);
        }
        // Existing views are destroyed and the instance list is replaced, so GoldChange checks
        // only the new items.
        skillListInstance = new ArrayList();
        skillList = list;
        skillList.Sort(new SkillCompare());
        foreach (UI.Skill skill in skillList)
        {
            SkillItemContainer instance = BuildSkillPlane(skill, skill.isTop);
            skillListInstance.Add(instance);
            if (skill.UpLevelGold() <= UserInfoContainer.instance.gold)  
            {
                ItemState._self.SetBookState(true);
            }

        }
    }

    /// <summary>
    /// Listener for normalSkillChange; it does the same rebuild as BuildSkill into a single plane
    /// and raises the boom flag when any upgrade costs no more than the current gold.
    /// </summary>
    private void BuildNormalSkill(ArrayList list)
    {
        foreach (Transform child in FindChild.GetAllChilds(skillNormalPlane.transform))
        {
            Destroy(child.gameObject);
        }

        skillNormalListInstance = new ArrayList();
        skillNormalList = list;
        skillNormalList.Sort(new SkillCompare());
        foreach (UI.Skill skill in this.skillNormalList)
        {
            SkillItemContainer instance = this.buildSkillItem(skill, skillNormalPlane.transform);
            skillNormalListInstance.Add(instance);
            if (skill.UpLevelGold() <= UserInfoContainer.instance.gold)
            {
                ItemState._self.SetBoomState(true);
            }
        }
    }

    public void ScenceChange()
    {
        UserInfoContainer.instance.GameTimeAdd();
        ScenceChanger.instance.FadeIn();
    }

    public void CloseGameEndPlane()
    {
        gameEndPlane.SetActive(false);
    }

    public void OpenChest(GameObject self)
    {
        self.SetActive(false);
        gameSuccessPlane.SetActive(true);
    }

    /// <summary>
    /// Listener for moneyChange: a button and its ItemState flag are on when at least one item of
    /// its group reports CanUpgrade and off otherwise, so an empty group turns them off.
    /// </summary>
    private void GoldChange()
    {
        bool active = false;
        foreach (SkillItemContainer instance in this.skillListInstance)
        {
            if (instance.CanUpgrade())
            {
                active = true;
            }
        }
        this.skillBtn.SetActive(active);
        ItemState._self.SetBookState(active);
        Debug.Log(string.Format("技能可升级： {0}", active));

        active = false;
        foreach (SkillItemContainer instance2 in this.skillNormalListInstance)
        {
            if (instance2.CanUpgrade())
            {
                active = true;
            }
        }
        this.shieldBtn.SetActive(active);
        ItemState._self.SetBoomState(active);
        Debug.Log(string.Format("基础技能可升级： {0}", active));
    }
    
    // Start is called before the first frame update
    void Start()
    {
    
        Application.targetFrameRate = 30;
        UILoadingContainer.instance.skillChange.AddListener(BuildSkill);
        UILoadingContainer.instance.normalSkillChange.AddListener(BuildNormalSkill);
        UserInfoContainer.instance.moneyChange.AddListener(GoldChange);


        print("检查游戏状态");
        // Handles the result saved by the game scene: 1 shows the win panel, raises the game level
        // and plays the win sound; 2 shows the fail content with the current level; any other
        // value does nothing.
        switch (UserInfoContainer.instance.GetGameType())
        {
            case 1:
                print("game win");
                gameSuccessPlane.SetActive(true);
                UserInfoContainer.instance.UpgradeGameLevel();
                UIAudioManagerContainer.instance.Play("win", true);
                break;
            case 2:
                print("game fail");
                gameEndPlane.SetActive(true);
                Transform fail =  FindChild.GetChild(gameEndPlane.transform, "Content-Fail");
                fail.gameObject.SetActive(true);
                FindChild.GetChild(fail, "LevelText").gameObject
                    .GetComponent<Text>().text = UserInfoContainer.instance.gameLevel.ToString();
                UIAudioManagerContainer.instance.Play("faild", true);
                break;
            default:
                print("nothing happen");
                break;
        }
        // Resetting the saved type to 0 means the result is shown only once, on the first Start
        // after a game.
        UserInfoContainer.instance.SaveGameType(0);

        float myFloat = 0;
        // The cannon fires once now, then a 4 second looping throwaway tween fires it again at the
        // end of each loop, forever.
        RunCannon();
        DOTween.To(()=>myFloat, n=>myFloat = n, 1, 4)
            .OnStepComplete(RunCannon).SetLoops(-1);
        // This initial call sets the buttons before any money change arrives.
        GoldChange();
    }

    private void RunCannon()
    {
        Animator animator = cannon.GetComponent<Animator>();
        
        animator.SetTrigger("FireTrigger");
        RandomCannon();
        
    }

    private void RandomCannon()
    {
        float myFloat = 0;
        System.Random r = new System.Random();

        Transform cannonTop = FindChild.GetChild(cannon.transform, "top");
        // Next(110) gives 0 to 109, so the target angle runs from 85 down to -24 degrees, and the
        // turn lasts that value over 100 but at least 0.25 seconds. Waiting 3.5 minus the duration
        // makes every turn end 3.5 seconds after firing, before the next 4 second shot; e.g. 60
        // gives a 25 degree target, a 0.6 second turn and a 2.9 second wait.
        int cannonRotate = r.Next(110);
        int toRotate = 85 - cannonRotate;
        float durtion = cannonRotate / 100f;
        durtion = durtion > 0.25f ? durtion : 0.25f;
        DOTween.To(()=>myFloat, n=>myFloat = n, 1, 3.5f - durtion).OnComplete(()=>{
            cannonTop.DOLocalRotate(new Vector3(0, toRotate, 0), durtion).SetEase(Ease.InOutSine);
        });
    }

}

public class SkillCompare : IComparer
{
    /// <summary>
    /// Orders by minLevel ascending and breaks ties by sort ascending; e.g. minLevel 1 with sort 5
    /// comes before minLevel 2 with sort 0.
    /// </summary>
    public int Compare(object x, object y)
    {
        UI.Skill skillX = (UI.Skill)x;
        UI.Skill skillY = (UI.Skill)y;
        if (skillX.minLevel == skillY.minLevel)
        {
            // 最低等级相同，按照顺序排
            return skillX.sort.CompareTo(skillY.sort);
        } else {
            // 最低等级不同
            return skillX.minLevel.CompareTo(skillY.minLevel);
        }
    }
}
