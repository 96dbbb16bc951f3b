/*
 * A skill or upgrade asset whose attack value and gold cost for the next level are computed from
 * the player's current level for this skillId, read from UserInfoContainer. GetAttack() and
 * GetAttackNextLevel() look up that level and pass it down to GetAttack(levelUp, level), which
 * picks one of three formulas. UpLevelGold also takes two multipliers from UserInfoContainer. Play
 * sends the skill's clip to the UI audio manager.
 */
using Database;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [CreateAssetMenu(fileName = "New Skill", menuName = "Inventory/Skill")]
    public class Skill : ScriptableObject
    {
        public string skillId = "";
        public string skillName = "";
        public Sprite icon = null;
        public string description = "";
        public int sort = 0;
        public Sprite typeIcon;
        public bool isTop = true;
        public bool isMin = true;
        public bool isSkill = true;
        public float attack = 10;
        public int attackNumber = 1;
        public float baseNumber = 1;
        public AudioClip clip;
        public int minLevel = 1;
        public int maxLevel = 999;
        public float baseUpgrade = 1.1f;
        public int gold = 100;
        public int life = 0;
        public int gem = 0;
        public string symbol = "";
        public bool mainSymbol = false;
        /// <summary>
        /// Three cases: non-skill entries grow by one per level (attack 10, level 2, levelUp 1
        /// gives 13), "targetball" grows by 10 per level (level 3 gives 170), and other skills use
        /// the two stepped loops below.
        /// </summary>
        public int GetAttack(int levelUp, int level)
        {
            if (isSkill == false)
            {
                return System.Convert.ToInt32(attack + level + levelUp);
            }
            else if (skillId == "targetball")
            {
                return 140 + (level + levelUp) * 10;
            }
            else
            {
                // The first loop raises n until sum reaches lvl and saves that n in minNForSum.
                // The second loop keeps going until sum reaches lvl + 1. Both stop at once when
                // sum already meets the bound.
                int lvl = level + levelUp;
                int n = 0;
                int sum = 1;
                int minNForSum = 0;
                while (sum < lvl)
                {
                    n++;
                    float temp = -0.5f + Mathf.Pow(1.5f * n + Mathf.Sqrt(2.25f * n * n + 0.25f / 432), 0.33333333333333333f) - Mathf.Pow(-(1.5f * n - Mathf.Sqrt(2.25f * n * n + 0.25f / 432)), 0.33333333333333333f);
                    sum = Mathf.FloorToInt((temp + 1) * temp / 2) + 1;
                }
                minNForSum = n;
                while (sum < (lvl + 1) )
                {
                    n++;
                    float temp = -0.5f + Mathf.Pow(1.5f * n + Mathf.Sqrt(2.25f * n * n + 0.25f / 432), 0.33333333333333333f) - Mathf.Pow(-(1.5f * n - Mathf.Sqrt(2.25f * n * n + 0.25f / 432)), 0.33333333333333333f);
                    sum = Mathf.FloorToInt((temp + 1) * temp / 2) + 1;
                }

                // The halving is integer division, so n = 3 and minNForSum = 2 give 3 / 2 = 1 and
                // a result of 120 * attack.
                return System.Convert.ToInt32((100 + (n + minNForSum - 2) / 2 * 20) * attack);
            }
        }

        public int GetAttack()
        {
            return GetAttack(UserInfoContainer.instance.SkillLevel(skillId));
        }

        /// <summary>
        /// The levelUp argument is fixed at 0 here.
        /// </summary>
        public int GetAttack(int level)
        {
            return GetAttack(0, level);
        }

        /// <summary>
        /// Returns how much attack one more level adds, not the attack at the next level.
        /// </summary>
        public int GetAttackNextLevel()
        {
            int level = UserInfoContainer.instance.SkillLevel(skillId);
            return GetAttack(level + 1) - GetAttack(level);
        }

        public int UpLevelGold()
        {
            int level = UserInfoContainer.instance.SkillLevel(skillId);
            float result = 0;
            float k1 = UserInfoContainer.instance.GetK1();
            float k2 = UserInfoContainer.instance.GetK2();
            // For non-skill entries the integer (4 + level) * 10 is divided by k1 and then rounded
            // up; with level 1 and k1 = 1 that is 50 whatever k2 is.
            if (isSkill == false)
            {
                result = (4 + (level)) * 10 / k1 * (1 + k2 * (level - 1));
                result = (float)System.Math.Ceiling(result);
            }
            else
            {
                // This grows with the square of the next level; with level 1, k1 = 1 and the
                // default baseUpgrade 1.1 it gives 48.125, which converts to 48.
                result = (((level + 1) * (level + 1) + 31) * 1.25f * k1 * baseUpgrade);
            }
            return System.Convert.ToInt32(result);
        }

        public void Play()
        {
            if (clip != null)
            {
                UIAudioManagerContainer.instance.Play(clip);
            } else
            {
                Debug.Log((skillName + " not found clip"));
            }
        }
    }
}
