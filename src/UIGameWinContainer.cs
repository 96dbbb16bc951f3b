/*
 * Plays the reward chest sequence each time this object is enabled and lets the player claim the
 * reward. OnEnable hides the effects and buttons, spins and grows the chest, pops the lid, and
 * works out the gold and gem amounts. When the lid opens, particles appear, and a later timer
 * shows the buttons. OpenGameEndChest claims through an ad or directly, then Open closes the view,
 * shows parent, consumes a pending chest and checks the level-up sound. From marks the next claim
 * as coming from a chest, which decides whether OpenOneChest is called.
 */
using Database;
using UnityEngine;
using DG.Tweening;
using TMPro;

public  class UIGameWinContainer : MonoBehaviour
{
    public GameObject chest;
    public GameObject parent;

    public GameObject[] btns;

    public GameObject lightBG;
    
    public static UIGameWinContainer instance;

    private bool openFromChest;

    /// <summary>
    /// Starts true, so the ad button appears unless AdLoaded has reported that a load is in
    /// progress.
    /// </summary>
    private bool isLoaded = true;

    private int totleGold;

    /// <summary>
    /// The gem reward is fixed at 20, while gold comes from GetLevelGold on each enable.
    /// </summary>
    private int totleGem = 20;

    /// <summary>
    /// Seconds before the chest animation starts; the lid timings below are offsets from this
    /// delay.
    /// </summary>
    float dely = 0.8f;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable() {

        Transform GoldParticleSystem = FindChild.GetChild(this.transform, "Particle System Gold");
        Transform GemParticleSystem = FindChild.GetChild(this.transform, "Particle System Gem");
        Transform LightParticleSystem = FindChild.GetChild(this.transform, "Particle System Light");

        // Particles and both buttons are hidden on each enable so that they reappear only at their
        // point in the sequence.
        GoldParticleSystem.gameObject.SetActive(false);
        GemParticleSystem.gameObject.SetActive(false);
        LightParticleSystem.gameObject.SetActive(false);

        btns[0].SetActive(false);
        btns[1].SetActive(false);
        Transform chestOpen = FindChild.GetChild(chest.transform, "Chest");

        // open chest
        this.chest.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Rotation is reset to zero and From() makes the chest spin from 720 back to that zero;
        // likewise the scale is set to 1.5 and grows from 0 to it over 0.7 seconds, both after the
        // delay.
        this.chest.transform.DOLocalRotate(new Vector3(0, 720, 0), 1.5f, RotateMode.FastBeyond360).From().SetDelay(dely);
        this.chest.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        this.chest.transform.DOScale(0, 0.7f).From().SetDelay(dely);

        Transform chestTop = FindChild.GetChild(chestOpen, "up");
        // A zero-length tween snaps the lid shut before the pop. The lid then opens to 75 degrees
        // between 2.0 and 2.25 seconds, which triggers ShowCoinGem, and the elastic swing to 120
        // starts at 2.25, as the pop ends.
        chestTop.DOLocalRotate(new Vector3(0,0,0), 0);
        // up pop
        chestTop
        .DOLocalRotate(new Vector3(0, 75, 0), 0.25f, RotateMode.FastBeyond360)
        .SetEase(Ease.Linear)
        .SetDelay(dely + 1.2f)
        .OnComplete(ShowCoinGem);

        // up idle
        chestTop
        .DOLocalRotate(new Vector3(0, 120, 0), 2f, RotateMode.FastBeyond360)
        .SetDelay(dely + 1.45f)
        .SetEase(Ease.OutElastic);


        // DOKill first stops the endless spin from an earlier enable, so the loops don't stack.
        this.lightBG.transform.DOKill();
        this.lightBG.transform.DOScale(0, dely + 0.2f).From();
        this.lightBG.transform.DOLocalRotate(new Vector3(0, 0, 360), 15, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
    
        // show money
        totleGold = UserInfoContainer.instance.GetLevelGold(true);
        // adSkip
        TMP_Text adGold = FindChild.GetChild(btns[0].transform, "gold").GetComponent<TextMeshProUGUI>();
        // btns[0] is the ad claim and shows doubled amounts, e.g. 150 gold and 20 gems show as 300
        // and 40; btns[1] shows the plain amounts.
        adGold.text = (this.totleGold * 2).ToString();

        TMP_Text adGem = FindChild.GetChild(btns[0].transform, "gem").GetComponent<TextMeshProUGUI>();
        adGem.text = (this.totleGem * 2).ToString();
        
        // normalSkip
        TMP_Text gold = FindChild.GetChild(btns[1].transform, "gold").GetComponent<TextMeshProUGUI>();
        gold.text = this.totleGold.ToString();

        TMP_Text gem = FindChild.GetChild(btns[1].transform, "gem").GetComponent<TextMeshProUGUI>();
        gem.text = this.totleGem.ToString();
    }

    private void AdLoaded(string type, string id)
    {
        // Any type other than startload counts as loaded and shows the ad button.
        if (type == "startload")
        {
            btns[0].SetActive(false);
            this.isLoaded = false;
        } else {
            btns[0].SetActive(true);
            this.isLoaded = true;
        }
    }

    private void ShowBtns()
    {
        if (this.isLoaded)
        {
            btns[0].SetActive(true);
        }
        btns[1].SetActive(true);
    }

    private void ShowCoinGem()
    {
        Transform GoldParticleSystem = FindChild.GetChild(this.transform, "Particle System Gold");
        Transform GemParticleSystem = FindChild.GetChild(this.transform, "Particle System Gem");
        Transform LightParticleSystem = FindChild.GetChild(this.transform, "Particle System Light");

        GoldParticleSystem.gameObject.SetActive(true);
        GemParticleSystem.gameObject.SetActive(true);
        LightParticleSystem.gameObject.SetActive(true);
        
        float myFloat = 0;
        // A throwaway tween acts as a 0.8 second timer before the claim buttons appear.
        DOTween.To(()=>myFloat, n=>myFloat = n, 1, 0.8f).OnComplete(ShowBtns);
    }


    private void DisableView()
    {
        print("disable game end view");
    }
    public void Open()
    {
        UIAudioManagerContainer.instance.Play("open-chest");
        parent.SetActive(true);
        // Deactivating this object means the next activation runs OnEnable again and replays the
        // whole sequence.
        this.gameObject.SetActive(false);
        RemoveOneChest();
        UIControlContainer.instance.ChechLevel();
    }

    public void From()
    {
        openFromChest = true;
    }

    /// <summary>
    /// Consumes a chest only when From was called, and always clears the flag.
    /// </summary>
    private void RemoveOneChest()
    {
        if (this.openFromChest)
        {
            UserInfoContainer.instance.OpenOneChest();
        }
        this.openFromChest = false;
    }

    public void OpenGameEndChest(bool withAd)
    {
        if (openFromChest)
        {
            // The flag is cleared here, so the later Open call does not consume a second chest in
            // RemoveOneChest. If OpenOneChest returns anything but 1, the view closes with no
            // reward.
            int number = UserInfoContainer.instance.OpenOneChest();
            openFromChest = false;
            print(string.Format("打开宝箱: {0}", number));
            if (number != 1)
            {
                Open();
                return;
            }
        }
        print(string.Format("openFromChest: {0} {1}", openFromChest, withAd));
        // With an ad, Open waits for the DoubleReward callback; otherwise the amounts are passed
        // to SpendGold and SpendGem and the view closes at once.
        if (withAd)
        {
            // 广告模式
            GoogleMobileAdsContainer.instance.DoubleReward(totleGold, totleGem, ()=>{
                print("双倍宝箱金币钻石");
                Open();
            });
            
        } else {
            UserInfoContainer.instance.SpendGold(totleGold);
            UserInfoContainer.instance.SpendGem(totleGem);
            Open();
        }
    }
}
