/*
 * Runs a timed chest. While the player holds chests, one becomes openable once openSpendMinutes
 * have passed since the stored last-opened time. ChestUpdate runs every frame and picks one of
 * three views: no chest, a countdown with a gem price that shrinks as time passes, or openable. It
 * also reports that state to ItemState. A successful ad callback moves the stored time back by the
 * full wait, and paying gems shows the win plane. Start must resolve the child transforms before
 * ChestUpdate can use them.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIChestContainer : MonoBehaviour
{
    public Sprite closeChest;
    public Sprite openChest;
    public GameObject chest;
    public GameObject chestItem;
    public GameObject chestTimerPlane;
    public GameObject chestPopPlane;
    public GameObject gameSuccessPlane;
    private bool opened;
    private Transform openView;
    private Transform notopenView;
    private Transform btnGem;
    private Transform btnAd;
    private Transform nochestView;
    private Transform timing;
    private Transform openBtn;
    private int gemOpenChestSpend = 50;
    private int openSpendMinutes = 15;
    private int openChestGemNeed = 50;

    private Transform target;
    private Transform target2;
    private Transform target3;

    public void OpenByGem()
    {
        // Spends the gem price set by the last countdown refresh, passed negated, and then
        // OpenChest shows the win plane.
        Database.UserInfoContainer.instance.SpendGem(openChestGemNeed * -1);
        OpenChest();
    }

    public void OpenByAd()
    {
        GoogleMobileAdsContainer.instance.OpenChest(delegate
        {
            Debug.Log("缩减箱子时间成功。");
            DateTime dateTime = Database.UserInfoContainer.instance.chestLastOpenedTime;
            // Shifting the last-opened time back by the whole wait makes the elapsed time at least
            // the wait, so the next refresh shows the chest as openable.
            dateTime = dateTime.AddMinutes(-openSpendMinutes);
            Database.UserInfoContainer.instance.chestLastOpenedTime = dateTime;
            ChestUpdate();
        }, delegate
        {
            Debug.Log("缩减箱子时间失败。");
            ChestUpdate();
        });
    }
    public void OpenChest()
    {
        gameSuccessPlane.SetActive(true);
        UIGameWinContainer.instance.From();
        chestPopPlane.SetActive(false);
    }
    private string TimerText(int time)
    {
        // Converts seconds to mm:ss; for example, 540 gives 09:00.
        return string.Format("{0:d2}:{1:d2}", time / 60, time % 60);
    }
    private void NoChest()
    {
        notopenView.gameObject.SetActive(false);
        openView.gameObject.SetActive(false);
        btnGem.gameObject.SetActive(false);
        btnAd.gameObject.SetActive(false);
        nochestView.gameObject.SetActive(true);
    }
    private void ChestPlaneUpdate()
    {
        openView.gameObject.SetActive(opened);
        notopenView.gameObject.SetActive(!opened);
        // The gem button is hidden in both states, and only the ad button is shown.
        btnGem.gameObject.SetActive(false);
        btnAd.gameObject.SetActive(true);
        nochestView.gameObject.SetActive(false);
    }

    private void SetNeedGem(int gem)
    {
        openChestGemNeed = gem;
        FindChild.GetChild(btnGem, "Text").GetComponent<Text>().text = gem.ToString();
    }

    private void ChestUpdate()
    {
        // Returns early while the user database singleton is missing or destroyed.
        if (!Database.UserInfoContainer.instance)
        {
            return;
        }
        int num = Database.UserInfoContainer.instance.chestNumber;
        chestItem.GetComponent<SpriteRenderer>().sprite = closeChest;
        if (num > 0)
        {
            DateTime dateTime = Convert.ToDateTime(Database.UserInfoContainer.instance.chestLastOpenedTime);
            DateTime now = DateTime.Now;
            TimeSpan timeSpan = now.Subtract(dateTime);
            chestTimerPlane.SetActive(true);

            if (timeSpan.TotalMinutes < openSpendMinutes)
            {
                openBtn.gameObject.SetActive(false);
                timing.gameObject.SetActive(true);
                // Remaining seconds are the wait in seconds minus the elapsed seconds. With a 15
                // minute wait and 6 minutes elapsed, that is 540, shown as 09:00.
                string tText = TimerText(Convert.ToInt32(openSpendMinutes * 60 - timeSpan.TotalSeconds));
                target.GetComponent<Text>().text = tText;
                target2.GetComponent<TextMeshProUGUI>().text = tText;
                target3.GetComponent<TextMeshProUGUI>().text = Database.UserInfoContainer.instance.chestNumber.ToString();
                opened = false;
                double spendMi = openSpendMinutes - timeSpan.TotalMinutes;
                // This is the fraction of the wait still left, clamped to 0..1. It reaches 1 if
                // the stored time lies in the future. The gem price is that share of
                // gemOpenChestSpend rounded up; for example, 9 of 15 minutes left gives 0.6 and 30
                // gems.
                float percentage = (spendMi >= openSpendMinutes) ? 1 : (spendMi > 0) ? ((float)spendMi / openSpendMinutes) : 0;
                int needGem = (int)Math.Ceiling(percentage * gemOpenChestSpend);
                SetNeedGem(needGem);
                ItemState._self.SetChestState(false);
                
            }
            else
            {
                openBtn.gameObject.SetActive(true);
                timing.gameObject.SetActive(false);
                chestItem.GetComponent<SpriteRenderer>().sprite = openChest;
                opened = true;
                ItemState._self.SetChestState(true);
                
            }
            ChestPlaneUpdate();
        }
        else
        {
            chestTimerPlane.SetActive(false);
            opened = false;
            ItemState._self.SetChestState(false);
            NoChest();
        }
    }

    
    private void AdLoaded(string type, string id)
    {
        if (type == "startload")
        {
            btnAd.GetComponent<Button>().interactable = false;
            return;
        }
        btnAd.GetComponent<Button>().interactable = true;
    }

    private void Start()
    {
        openView = FindChild.GetChild(chestPopPlane.transform, "OpenView");
        notopenView = FindChild.GetChild(chestPopPlane.transform, "NotOpenView");
        btnGem = FindChild.GetChild(notopenView, "BuyByGem");
        btnAd = FindChild.GetChild(notopenView, "BuyByAd");
        nochestView = FindChild.GetChild(chestPopPlane.transform, "NoChestView");

        timing = FindChild.GetChild(chestTimerPlane.transform, "Timing");
        openBtn = FindChild.GetChild(chestTimerPlane.transform, "OpenChest");
        target = FindChild.GetChild(timing.transform, "TimeText");
        target2 = FindChild.GetChild(chestPopPlane.transform, "TimeTextMesh");
        target3 = FindChild.GetChild(chestPopPlane.transform, "ChestNumber");

        // The wait length comes from the user database and replaces the 15 minute default.
        openSpendMinutes = Database.UserInfoContainer.instance.spendMinutes;
        ChestUpdate();
    }

    private void Update()
    {
        ChestUpdate();
    }
}
