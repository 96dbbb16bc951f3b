using System;
using UnityEngine;
using UnityEngine.Events;

namespace Database
{
    /// <summary>
    /// The player's saved data, kept in PlayerPrefs; one instance lives across scenes.
    /// </summary>
    public class UserInfoContainer : MonoBehaviour
    {
        public static UserInfoContainer instance;

        public int gold;
        public int gem;
        public int gameLevel;
        public int userLevel;
        public int userLevelProgress;
        public int chestNumber;
        public int spendMinutes = 15;
        public UnityEvent moneyChange;
        public LevelChange levelChange;

        /// <summary>
        /// Progress a won stage adds; a player level is gained at 100.
        /// </summary>
        private int stageProgress = 50;

        private void Awake()
        {
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(this);
            // A first run starts at stage 1 and level 1, with the gold for a first upgrade.
            gold = PlayerPrefs.GetInt("gold", 100);
            gem = PlayerPrefs.GetInt("gem", 0);
            gameLevel = PlayerPrefs.GetInt("gameLevel", 1);
            userLevel = PlayerPrefs.GetInt("userLevel", 1);
            userLevelProgress = PlayerPrefs.GetInt("userLevelProgress", 0);
            chestNumber = PlayerPrefs.GetInt("chestNumber", 0);
        }

        public DateTime chestLastOpenedTime
        {
            get { return new DateTime(Convert.ToInt64(PlayerPrefs.GetString("chestLastOpenedTime", "0"))); }
            set { PlayerPrefs.SetString("chestLastOpenedTime", value.Ticks.ToString()); }
        }

        private void Save()
        {
            PlayerPrefs.SetInt("gold", gold);
            PlayerPrefs.SetInt("gem", gem);
            PlayerPrefs.SetInt("gameLevel", gameLevel);
            PlayerPrefs.SetInt("userLevel", userLevel);
            PlayerPrefs.SetInt("userLevelProgress", userLevelProgress);
            PlayerPrefs.SetInt("chestNumber", chestNumber);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Adds a signed amount: rewards pass a positive one, purchases a negative one.
        /// </summary>
        public void SpendGold(int number)
        {
            gold += number;
            Save();
            moneyChange.Invoke();
        }

        public void SpendGem(int number)
        {
            gem += number;
            Save();
            moneyChange.Invoke();
        }

        public int SkillLevel(string skillId)
        {
            return PlayerPrefs.GetInt("skill_" + skillId, 0);
        }

        public bool CanUpgradeSkill(UI.Skill skill)
        {
            return gold >= skill.UpLevelGold();
        }

        public int UpgradeSkill(UI.Skill skill)
        {
            gold -= skill.UpLevelGold();
            int level = SkillLevel(skill.skillId) + 1;
            PlayerPrefs.SetInt("skill_" + skill.skillId, level);
            Save();
            moneyChange.Invoke();
            return level;
        }

        public float GetK1()
        {
            return 1f;
        }

        public float GetK2()
        {
            return 0.1f;
        }

        public void UpgradeGameLevel()
        {
            int oldLevel = userLevel;
            gameLevel++;
            userLevelProgress += stageProgress;
            if (userLevelProgress >= 100)
            {
                userLevelProgress -= 100;
                userLevel++;
            }
            Save();
            levelChange.Invoke(userLevel, oldLevel);
        }

        /// <summary>
        /// The gold a stage is worth: 40 at the first stage.
        /// </summary>
        public int GetLevelGold()
        {
            return 30 + gameLevel * 10;
        }

        /// <summary>
        /// The gold of the reward chest, the stage's own.
        /// </summary>
        public int GetLevelGold(bool reward)
        {
            return GetLevelGold();
        }

        /// <summary>
        /// The wait starts when a chest arrives while none is held.
        /// </summary>
        public void GetOneChest()
        {
            if (chestNumber == 0)
            {
                chestLastOpenedTime = DateTime.Now;
            }
            chestNumber++;
            Save();
        }

        /// <summary>
        /// Opens a chest only when one is held and its wait is over; the wait then starts again.
        /// </summary>
        public int OpenOneChest()
        {
            if (chestNumber <= 0 || (DateTime.Now - chestLastOpenedTime).TotalMinutes < spendMinutes)
            {
                return 0;
            }
            chestNumber--;
            chestLastOpenedTime = DateTime.Now;
            Save();
            return 1;
        }

        public void SaveGameType(int type)
        {
            PlayerPrefs.SetInt("gameType", type);
        }

        public int GetGameType()
        {
            return PlayerPrefs.GetInt("gameType", 0);
        }

        public void GameTimeAdd()
        {
            PlayerPrefs.SetInt("gameTime", PlayerPrefs.GetInt("gameTime", 0) + 1);
        }

        public int GetSettingAudio()
        {
            return PlayerPrefs.GetInt("settingAudio", 1);
        }

        public int GetSettingBGM()
        {
            return PlayerPrefs.GetInt("settingBGM", 1);
        }

        public void SetSettingAudio(int open)
        {
            PlayerPrefs.SetInt("settingAudio", open);
        }

        public void SetSettingBGM(int open)
        {
            PlayerPrefs.SetInt("settingBGM", open);
        }
    }
}
