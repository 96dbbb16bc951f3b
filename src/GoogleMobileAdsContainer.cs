/*
 * Grants gold and gem after rewarded ads shown through UnionAds, kept as a single instance.
 * GetGem, DoubleReward and OpenChest each pass UnionAds two callbacks. The first sets adTypeNow
 * and lets SetGemGold compute the amounts. The second runs GetReward, which hands gold and gem to
 * UserInfoContainer and resets them. GetReward uses whatever the shared fields hold, so the
 * amounts from SetGemGold apply only once that first callback has run.
 */
using System;
using helper;
using UnityEngine;
using Database;

public class GoogleMobileAdsContainer : MonoBehaviour
{
	private bool debuging;
	private string adTypeNow;

	public AdLoaded adLoaded;
	private Action _cacheCallback;
	private int gold;
	private int gem;

	// 获取实例
	public static GoogleMobileAdsContainer instance;

	void Awake()
	{
		// A later copy destroys its own GameObject, so instance keeps the first one that woke.
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
	}

	private void Start()
	{
		PreLoad();
	}

	private void SetDefault()
	{
		gold = 0;
		gem = 0;
	}

	private void GetReward()
	{
		print($"You get {adTypeNow} reward gold: {gold}, gem: {gem}");
		// After the amounts are passed on, SetDefault zeroes them, so the next ad starts from 0
		// unless its caller sets them.
		UserInfoContainer.instance.SpendGold(gold);
		UserInfoContainer.instance.SpendGem(gem);
		UIAudioManagerContainer.instance.BgmSing();
		SetDefault();
	}

	private void SetGemGold()
	{
		switch (adTypeNow)
		{
			case "Gem":
			{
				gold = 0;
				gem = 50;
				break;
			}
			case "GameEnd":
			{
				// Doubles what DoubleReward stored; for example, 30 gold and 5 gem become 60 gold
				// and 10 gem.
				gold *= 2;
				gem *= 2;
				break;
			}
			case "openChest":
			{
				gold = 0;
				gem = 0;
				break;
			}
			default:
			{
				gold = 0;
				gem = 0;
				break;
			}
		}
	}

	public void GetGem()
	{
		UnionAds.Instance.ShowExpressRewardAd(
			() => { adTypeNow = "Gem"; SetGemGold(); },
			GetReward);
	}

	public void DoubleReward(int _gold, int _gem, Action callback)
	{
		gold = _gold; gem = _gem;
		UnionAds.Instance.ShowExpressRewardAd(
			() => { adTypeNow = "GameEnd"; SetGemGold(); },
			() =>
			{
				GetReward();
				callback?.Invoke();
			});
	}

	public void OpenChest(Action callback, Action callfail)
	{
		gold = 0;
		gem = 0;
		// OpenChest zeroes both amounts before the ad and again in SetGemGold, so GetReward passes
		// 0 and 0.
		UnionAds.Instance.ShowExpressRewardAd(
			() => { adTypeNow = "openChest"; SetGemGold(); },
			() =>
			{
				GetReward();
				callback?.Invoke();
			});
	}

	public void PreLoad()
	{
		adTypeNow = "Gem";
		SetDefault();
	}

	private void ReLoadAd()
	{
		SetDefault();
	}

	private string adGemUnitId = "ca-app-pub-0000000000000000/0000000000";
	private string adDoubleUnitId = "ca-app-pub-0000000000000000/0000000001";
	private string adChestUnitId = "ca-app-pub-0000000000000000/0000000002";
}
