/*
 * Switches between two tabbed panels, and the top button's sprite holds the tab state. ChangeTab
 * sets that sprite, and ChangePlane reads it back to show the matching panel, swap the bottom
 * button's sprite, and scale the chosen button to 1 and the other to 0.9 over 0.2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillCtrlContainer : MonoBehaviour
{
	public Button btnTop;
	public Button btnBottom;
	public GameObject planeTop;
	public GameObject planeBottom;
	public Sprite on;
	public Sprite off;

	readonly float scaleSize = 0.9f;
	readonly float duration = 0.2f;
	
	private void Start()
	{
		ChangeTab(0);
	}
	public void ChangeTab(int index)
	{
		// Index 0 selects the top tab, and any other value selects the bottom tab.
		if (index == 0)
		{
			btnTop.image.sprite = on;
		}
		else
		{
			btnTop.image.sprite = off;
		}
		ChangePlane();
	}
	private void ChangePlane()
	{
		if (btnTop.image.sprite == on)
		{
			planeTop.SetActive(true);
			planeBottom.SetActive(false);
			btnBottom.image.sprite = off;
			btnTop.transform.DOScale(1, duration);
			btnBottom.transform.DOScale(scaleSize, duration);
		}
		else
		{
			planeTop.SetActive(false);
			planeBottom.SetActive(true);
			btnBottom.image.sprite = on;
			btnTop.transform.DOScale(scaleSize, duration);
            btnBottom.transform.DOScale(1, duration);
		}
	}
}
