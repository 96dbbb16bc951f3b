/*
 * Gives the game scene read access to the skill data held by UIGameManagerContainer and to the
 * game level. It records the outcome with SaveGameType, which UIGameManagerContainer.Start reads
 * back: 1 for a win, 2 for a fail and 0 for stopped. GetSkills keeps only skills whose level in
 * UserInfoContainer is above zero.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using Database;

public  class UIGameinfoContainer : MonoBehaviour
{
    public static UIGameinfoContainer instance;

    void Awake()
    {
        instance = this;
    }

    public ArrayList GetSkills()
    {
        ArrayList list = new ArrayList();
        foreach (UI.Skill skill in UIGameManagerContainer.instance.skillList)
        {
            if(UserInfoContainer.instance.SkillLevel(skill.skillId) > 0)
            {
                list.Add(skill);
            }

        }

        return list;
    }

    public ArrayList GetNormalSkill()
    {
        return UIGameManagerContainer.instance.skillNormalList;
    }
    public int GetHealth()
    {
        // FirstOrDefault returns 0 when no skill has the id health, and Cast throws if the list
        // holds anything other than UI.Skill.
        return UIGameManagerContainer.instance.skillNormalList
        .Cast<UI.Skill>()
        .Where((UI.Skill skill) => skill.skillId == "health")
        .Select((UI.Skill skill) => skill.GetAttack())
        .FirstOrDefault();
    }
    
    public int GetBallAttack()
    {
        return UIGameManagerContainer.instance.skillNormalList
        .Cast<UI.Skill>()
        .Where((UI.Skill skill) => skill.skillId == "BaseBall")
        .Select((UI.Skill skill) => skill.GetAttack())
        .FirstOrDefault();
    }
    
    public int GetGameLevel()
    {
        return UserInfoContainer.instance.gameLevel;
    }
    public void SaveWin()
    {
        print("win");
        UserInfoContainer.instance.SaveGameType(1);
    }

    public void SaveFail()
    {
        print("fail");
        UserInfoContainer.instance.SaveGameType(2);
    }

    public void StopGame()
    {
        print("stop game");
        UserInfoContainer.instance.SaveGameType(0);
    }
}
