/*
 * Runs a scene transition as a single instance that persists across loads. FadeIn shows the
 * overlay and its intro video, then chooses the other scene. Two seconds later, FadeComplete kills
 * all tweens, loads that scene and clears moving. FadeOut works only after that point. It swaps to
 * the outro video, starts fight music when entering scene 1, and hides the overlay after another 2
 * s.
 */
using DG.Tweening;
using Helper.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenceChanger : MonoBehaviour
{
	public GameObject parent;
	public RawImage videoIn;
	public RawImage videoOut;

	private bool moving = true;
	public int SceneIndex;

    public static ScenceChanger instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

	void Start()
	{
		parent.SetActive(false);
	}

	public void FadeIn()
	{
		moving = true;
		parent.SetActive(true);
		// From build index 0 the target becomes 1; from any other index it becomes 0.
		SceneIndex = SceneManager.GetActiveScene().buildIndex == 0 ? 1 : 0;

		videoIn.gameObject.SetActive(true);

		new DoInvoke(2f, FadeComplete);
		UIAudioManagerContainer.instance.Play("scenechanger");
	}

	public void FadeOut()
	{
		// moving starts true and clears only in FadeComplete, so FadeOut does nothing before the
		// first load finishes.
		if (moving)
		{
			return;
		}

		videoIn.gameObject.SetActive(false);
		videoOut.gameObject.SetActive(true);

		if (SceneIndex == 1)
        {
            UIAudioManagerContainer.instance.PlayBgm("bgm-fight");
        }

		new DoInvoke(2f, () =>
		{
			videoOut.gameObject.SetActive(false);
			parent.SetActive(false);
		});
	}

	private void FadeComplete()
	{
		moving = false;
		// Every running DOTween tween stops before the scene swap, including the looping ones.
		DOTween.KillAll();
		SceneManager.LoadScene(SceneIndex);
	}
}
