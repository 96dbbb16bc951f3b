/*
 * Sells gold for gems in three fixed packs costing 100, 200 and 500 gems. The gold amounts scale
 * with the player's level gold at 1x, 3x and 8x. Each pack button is re-skinned and made clickable
 * only while the player holds enough gems, and this is refreshed whenever the money or level
 * events fire. A click reads the pack's gold amount back from its displayed label, so
 * GoldTextUpdate must keep those labels current.
 */
using System;
using DG.Tweening;
using Helper.Common;
using UnityEngine;

using UnityEngine.UI;


public class ShopContainer : MonoBehaviour
{
	public Text goldLittleText;
	public Button goldLittle;
	public Text goldBagText;
	public Button goldBag;
	public Text goldLotText;
	public Button goldLot;
	public Button gemBuy;
	public Sprite canBuySprite;
	public Sprite notBuySprite;
	public GameObject note;
	private DoInvoke doInvoke;

	public void BuyGem()
	{
		GoogleMobileAdsContainer.instance.GetGem();
	}
	private void ShowNote(string text)
	{
		// Cancels any pending hide, so an earlier timer cannot close a repeated notice early. The
		// tween scales the note from 0 up to 1, and the hide is scheduled 1.5 s after the tween
		// ends.
		doInvoke?.Kill();
		note.SetActive(true);
		FindChild.GetChild(note.transform, "Text").gameObject.GetComponent<Text>().text=text ;
		note.transform.localScale = new Vector3(1, 1, 1);
		note.transform.DOKill();
		note.transform.DOScale(0, 0.4f).SetEase(Ease.OutElastic).From(false).OnComplete(() =>
		{
			doInvoke = new DoInvoke(1.5f, () =>
			{
				note.SetActive(false);
			});
		});
	}
	public void BuyGold(int gem,int gold)
	{
		// With too few gems nothing happens and no notice is shown.
		if (this.CanBuyGold(gem))
		{
			print("buy gold: " + gold + " use gem : " + gem);
			// The gem cost is passed negated, while the gold amount is passed unchanged.
			Database.UserInfoContainer.instance.SpendGem(gem * -1);
			Database.UserInfoContainer.instance.SpendGold(gold);
			UIAudioManagerContainer.instance.Play("spend-gem");
			return;
		}
	}

	private bool CanBuyGold(int gem)
	{
		if (Database.UserInfoContainer.instance.gem < gem)
		{
			return false;
		}
		return true;
	}

	private void GoldTextUpdate()
	{
		goldLittleText.text = Database.UserInfoContainer.instance.GetLevelGold().ToString();
		// With a level gold of 20, the three labels read 20, 60 and 160.
		int num = Database.UserInfoContainer.instance.GetLevelGold() * 3;
		goldBagText.text = num.ToString();
		int num2 = Database.UserInfoContainer.instance.GetLevelGold() * 8;
		goldLotText.text = num2.ToString();
	}
	private void ContentUpdate()
	{
		goldLittle.image.sprite =  (this.CanBuyGold(100)) ? canBuySprite : notBuySprite;
		goldBag.image.sprite = (this.CanBuyGold(200)) ? canBuySprite : notBuySprite;
		goldLot.image.sprite = (this.CanBuyGold(500)) ? canBuySprite : notBuySprite;

		goldLittle.interactable = this.CanBuyGold(100);
		goldBag.interactable = this.CanBuyGold(200);
		goldLot.interactable = this.CanBuyGold(500);
		GoldTextUpdate();
	}


	private void LevelChange(int level, int old)
	{
		GoldTextUpdate();
	}
	private void AdLoaded(string type, string id)
	{
		print("商店兑换钻石，是否可以：" + type);
		gemBuy.interactable = (type == "startload")? false:true ;
	}

	private void Start()
	{
		Database.UserInfoContainer.instance.moneyChange.AddListener(new UnityEngine.Events.UnityAction(this.ContentUpdate));
		Database.UserInfoContainer.instance.levelChange.AddListener(new UnityEngine.Events.UnityAction<int, int>(this.LevelChange));
		this.ContentUpdate();

		// The gold amount is parsed from the label at click time, so a label that is not a plain
		// integer makes Convert.ToInt32 throw.
		this.goldLittle.onClick.AddListener(() => BuyGold(100, Convert.ToInt32(goldLittleText.text)));
		this.goldBag.onClick.AddListener(() => BuyGold(200, Convert.ToInt32(goldBagText.text)));
		this.goldLot.onClick.AddListener(() => BuyGold(500, Convert.ToInt32(goldLotText.text)));
	}
}
