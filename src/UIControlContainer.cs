/*
 * Keeps the main menu HUD in step with UserInfoContainer: panel toggles switch a GameObject and
 * play a click sound, and text labels plus a progress bar show gold, gems, game level, user level
 * and level progress. Start caches the progress bar, subscribes ContentUpdate to moneyChange and
 * LevelUpdate to levelChange, and writes the starting values directly. After a short timer it
 * fades the scene and asks UILoadingContainer to build skills. On a money change the gold and gem
 * labels count from their shown value to the stored one, and on a level change the level-up panel
 * opens when the level moved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Database;


public  class UIControlContainer : MonoBehaviour
{
    public GameObject levelUpPlane;

    public GameObject developerPlane;

    public GameObject normalPlane;

    public GameObject popPlane;

    public GameObject skillPlane;

    public GameObject chestPlane;

    public GameObject shieldPlane;
    
    public Text goldText;

    public Text gemText;

    public Text flagText;

    public Text starText;

    private GameObject levelProgress;
    
    /// <summary>
    /// Set in every Awake with no duplicate check, so the most recently awakened container is the
    /// one other scripts reach, such as UIGameWinContainer calling ChechLevel.
    /// </summary>
    public static UIControlContainer instance;
    /// <summary>
    /// Running counter tweens are kept so that a new money change can kill the previous animation
    /// before starting another.
    /// </summary>
    private  TweenerCore<float, float, FloatOptions> doTweeningGold;
    private  TweenerCore<float, float, FloatOptions> doTweeingGem;
    
    /// <summary>
    /// Length in seconds of each gold and gem counting animation.
    /// </summary>
    float doTweenTime = 1f;
    void Awake()
    {
        instance = this;
    }


    public void ToggleLevelUpPlane (bool open)
    {
        levelUpPlane.SetActive(open);
    }

    public void ToggleDeveloperPlane (bool open)
    {
        developerPlane.SetActive(open);
        UIAudioManagerContainer.instance.ClickSing();
    }
    public void ToggleChestPlane (bool open)
    {
        chestPlane.SetActive(open);
        UIAudioManagerContainer.instance.ClickSing();
    }
    public void ToggleShieldPlane (bool open)
    {
        shieldPlane.SetActive(open);
        UIAudioManagerContainer.instance.ClickSing();
    }
    public void OpenSkillPlane()
    {
        skillPlane.SetActive(true);
        Transform bg = FindChild.GetChild(skillPlane.transform, "bg");
        UIAudioManagerContainer.instance.ClickSing();
    }

    public void CloseSkillPlane()
    {
        skillPlane.SetActive(false);
        UIAudioManagerContainer.instance.ClickSing();
    }

    public void OpenPopPlane()
    {
        popPlane.SetActive(true);
        UIAudioManagerContainer.instance.ClickSing();
    }

    public void ClosePopPlane()
    {
        popPlane.SetActive(false);
        UIAudioManagerContainer.instance.ClickSing();
    }
    private void GoldUpdate ()
    {
        // Killing a still-playing tween stops two animations writing to goldText at once; the new
        // one starts from whatever number the old one last displayed.
        if (doTweeningGold != null && doTweeningGold.IsPlaying())
        {
            doTweeningGold.Kill();
        }
        // The start value is read back from the label, so the label must hold a plain integer or
        // int.Parse throws; e.g. label 100 and gold 250 counts from 100 up to 250 over one second,
        // with each step truncated to an int.
        int from = int.Parse(goldText.text);
        int to = UserInfoContainer.instance.gold;
        float startVAlue = float.Parse(from.ToString());
        float endValue = float.Parse(to.ToString());
        
        doTweeningGold = DOTween.To(()=>startVAlue, x=> 
        {
            int value = (int)x;
            goldText.text = value.ToString();
        }, endValue, doTweenTime);

    }

    private void GemUpdate ()
    {
        // Same pattern as GoldUpdate for the gem label, with its own tween handle so that gold and
        // gem animate independently.
        if (doTweeingGem != null && doTweeingGem.IsPlaying())
        {
            doTweeingGem.Kill();
        }
        int from = int.Parse(gemText.text);
        int to = UserInfoContainer.instance.gem;
        float startVAlue = float.Parse(from.ToString());
        float endValue = float.Parse(to.ToString());
        
        doTweeingGem = DOTween.To(()=>startVAlue, x=> 
        {
            int value = (int)x;
            gemText.text = value.ToString();
        }, endValue, doTweenTime);

    }

    /// <summary>
    /// Listener for moneyChange: animates both currencies and redraws the level labels and progress
    /// bar from UserInfoContainer.
    /// </summary>
    private void ContentUpdate()
    {
        GoldUpdate();
        GemUpdate();
        flagText.text = UserInfoContainer.instance.gameLevel.ToString();
        starText.text = UserInfoContainer.instance.userLevel.ToString();
        LevelProgress();
    }

    private void GoldUpdate(int gold)
    {
        print("gold + " + gold.ToString());
        ContentUpdate();
    }

    /// <summary>
    /// Listener for levelChange; the level-up panel opens only when the two levels differ, while
    /// the labels and progress bar refresh on every call.
    /// </summary>
    private void LevelUpdate(int myLevel, int oldLevel)
    {
        print(string.Format("mylevel: {0}", myLevel));
        flagText.text = UserInfoContainer.instance.gameLevel.ToString();
        starText.text = UserInfoContainer.instance.userLevel.ToString();
        if (myLevel != oldLevel)
        {
            this.ToggleLevelUpPlane(true);
        }
        LevelProgress();
    }

    /// <summary>
    /// Called from UIGameWinContainer.Open after the reward view closes, so the level-up sound
    /// plays only if the level-up panel is active at that point.
    /// </summary>
    public void ChechLevel()
    {
        if (levelUpPlane.gameObject.activeSelf)
        {
            UIAudioManagerContainer.instance.Play("level-upgrade", true);
        }
    }

    private void LevelProgress ()
    {
        // userLevelProgress is treated as a percentage: 50 gives 0.5 and a bar 80 units wide, and
        // 100 gives the full 160; the height stays 80.
        float progress = UserInfoContainer.instance.userLevelProgress / 100f;
        levelProgress.GetComponent<RectTransform>().sizeDelta = new Vector2(160 * progress, 80);
    }
    // Start is called before the first frame update
    void Start()
    {
        // levelProgress must be found before the LevelProgress call below, since that method
        // dereferences it.
        levelProgress = FindChild.GetChild(normalPlane.transform, "LevelProgress").gameObject;
        // Add Events
        UserInfoContainer.instance.moneyChange.AddListener(ContentUpdate);
        UserInfoContainer.instance.levelChange.AddListener(LevelUpdate);
        // update UI
        goldText.text = UserInfoContainer.instance.gold.ToString();
        gemText.text = UserInfoContainer.instance.gem.ToString();
        flagText.text = UserInfoContainer.instance.gameLevel.ToString();
        starText.text = UserInfoContainer.instance.userLevel.ToString();
        LevelProgress();
        if (normalPlane != null)
        {
            normalPlane.SetActive(true);
        }

        print("Scence Changer to back");

        // A 0.1 second tween on a throwaway float serves as a timer; its OnComplete fades the
        // scene out and then asks UILoadingContainer to build skills.
        float myFloat = 0f;
        DOTween.To(()=>myFloat, n=>myFloat = n, 1, 0.1f)
            .OnComplete(()=>{
                ScenceChanger.instance.FadeOut();
                UILoadingContainer.instance.BuildSkill();
            });
    }


    private void OnDestroy() 
    {
    }

}
