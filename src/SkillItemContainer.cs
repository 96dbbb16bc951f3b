/*
 * Shows one upgradable skill row and performs its upgrades. The level is cached in _skillLevel but
 * re-read from the user database in passSkill and GetLevel. CanUpgrade decides whether an upgrade
 * is allowed and, as a side effect, leaves the refusal text in notext, which Upgrade then pops up
 * through ShowNote. The row redraws on every money change, and each redraw re-runs CanUpgrade to
 * pick the button sprite.
 */
using DG.Tweening;
using Helper.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class SkillItemContainer : MonoBehaviour
{

	public void passSkill(UI.Skill id)
	{
		this._skillId = id.skillId;
		this.mySkill = id;
		this._skillLevel = Database.UserInfoContainer.instance.SkillLevel(this._skillId);
	}


	public int GetLevel()
	{
		this._skillLevel = Database.UserInfoContainer.instance.SkillLevel(this._skillId);
		return this._skillLevel;
	}

	public void Upgrade()
	{
		if (this.CanUpgrade())
		{
			// UpgradeSkill returns the new level, and that value replaces the cached level before
			// the redraw.
			this._skillLevel = Database.UserInfoContainer.instance.UpgradeSkill(this.mySkill);
			UIAudioManagerContainer.instance.Play("spend-gold");
			ContentUpdate();
			notext = "";
		}else{
			
			// Only a gold shortage opens the pop-up plane. Refusals for level or cap reasons just
			// show the notice.
			if (!Database.UserInfoContainer.instance.CanUpgradeSkill(this.mySkill))
			{
				UIControlContainer.instance.OpenPopPlane();
			}
		}
		// notext is left by CanUpgrade on a refusal; a successful upgrade clears it, so no notice
		// appears.
		if (notext != "") { ShowNote(notext); UIAudioManagerContainer.instance.Play("click"); }
	}

	private void ChangeBtnState()
	{
		upgradeBtn.GetComponent<Image>().sprite = (this.CanUpgrade()) ? canClickSprite : notClickSprite;
	}

	/// <summary>
	/// Checks run in order, and the first failure sets the notice. Gold is checked first. For
	/// skills flagged isMin, the code then checks that the level is below the user level, that the
	/// player meets the skill's minimum level, and the cap. A maxLevel of -1 means the skill has no
	/// cap.
	/// </summary>
	public bool CanUpgrade()
	{
		bool flag = false;
		flag = Database.UserInfoContainer.instance.CanUpgradeSkill(this.mySkill);
		if (!flag)
		{
			notext = "你的金币不足";
		}

		if (flag && mySkill.isMin)
		{
			flag = (this._skillLevel < Database.UserInfoContainer.instance.userLevel);
			if (!flag)
			{
				notext = "你的等级不足";
			}
		}
		if (flag && mySkill.isMin)
		{
			flag = (mySkill.minLevel <= Database.UserInfoContainer.instance.userLevel);
			if (!flag)
			{
				notext = "玩家" + mySkill.minLevel + "级,才可升级";
			}
		}
		if (flag && mySkill.isMin && (mySkill.maxLevel != -1))
		{
			flag = (this._skillLevel < mySkill.maxLevel);
			if (!flag)
			{
				notext = "技能满级,无法升级";
			}
		}
		// This cap check applies whether or not isMin is set. For example, with maxLevel 10 and
		// level 10 the upgrade is refused even when there is enough gold.
		if (this._skillLevel >= mySkill.maxLevel && (mySkill.maxLevel != -1))
		{
			flag = false;
			notext = "技能满级,无法升级";
		}
		// Clears the notice on success, so text from an earlier refusal does not linger.
		if (flag)
		{
			notext = "";
		}
		return flag;
	}

	private void ShowNote(string text)
	{
		doInvoke?.Kill();
		note.SetActive(true);
		FindChild.GetChild(note.transform, "Text").gameObject.GetComponent<Text>().text = text;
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


	private void ContentUpdate()
	{

		TextMeshProUGUI component = this.attack.GetComponent<TextMeshProUGUI>();
		TextMeshProUGUI component2 = this.nextLevel.GetComponent<TextMeshProUGUI>();

		// Skills flagged mainSymbol show only their symbol and no next-level gain.
		if (mySkill.mainSymbol)
		{
			component.text = mySkill.symbol;
			component2.text = "";
		}
		else
		{
			component.text = mySkill.GetAttack().ToString() + mySkill.symbol;
			component2.text = "+" + mySkill.GetAttackNextLevel().ToString()+ mySkill.symbol;
		}

		this.upgradeGold.GetComponent<TextMeshProUGUI>().text = this.mySkill.UpLevelGold().ToString();
		// GetLevel re-reads the level from the database, which refreshes the cached level that the
		// MAX check below uses.
		this._name.text = this.mySkill.skillName+ string.Format(" (Lv{0})",this.GetLevel());
		this._description.text = this.mySkill.description;
		if (this._skillLevel >= this.mySkill.maxLevel && (this.mySkill.maxLevel != -1))
		{
			this.upgradeGold.GetComponent<TextMeshProUGUI>().text = "MAX";
		}

		if (!mySkill.isSkill)
		{
			typeIcon.sprite = this.mySkill.typeIcon;
		}
		if (this.mySkill.icon != null)
		{
			icon.sprite = this.mySkill.icon;
		}
		ChangeBtnState();
	}
	private void Start()
	{
		note.SetActive(false);
		Database.UserInfoContainer.instance.moneyChange.AddListener(new UnityEngine.Events.UnityAction(this.ContentUpdate));
		this.ContentUpdate();
	}
	private string _skillId;
	private int _skillLevel;
	public UI.Skill mySkill;
	public Image icon;
	public GameObject attack;
	public GameObject nextLevel;
	public GameObject upgradeGold;
	public GameObject upgradeBtn;
	public Image typeIcon;
	public Text _name;
	public Text _description;

	public GameObject note;
	public Sprite canClickSprite;
	public Sprite notClickSprite;

	DoInvoke doInvoke;
	string notext="";
}
