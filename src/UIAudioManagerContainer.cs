/*
 * Keeps one persistent audio manager that plays one-shot effects and background music. Each effect
 * gets its own new AudioSource on this object, and that source is destroyed after the clip's
 * length. A looping replacement source can take over from the default bgm until DefaultBgm removes
 * it. The singing and bgmsing flags gate playback, and Sing and Bgm write them to the user
 * database whenever they change. An effect played with pauseBgm silences the music until the clip
 * ends, and then BgmSing restores it.
 */
using System;
using DG.Tweening;
using Helper.Common;
using JetBrains.Annotations;
using UnityEngine;


public class UIAudioManagerContainer : MonoBehaviour
{
    private void Awake()
	{
		// A second copy destroys its own object, so the first instance stays the singleton across
		// scene loads.
		if (UIAudioManagerContainer.instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		UIAudioManagerContainer.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public bool Singing()
	{
		return this.singing;
	}

	public bool Bgmsing()
	{
		return this.bgmsing;
	}

	public void ClickSing()
	{
		if (this.singing)
		{
			Play("click");
		}
	}

	public void BgmSing()
	{
		AudioSource bgmPlayer = bgm;

		// When a replacement track exists, the default bgm stays paused and the replacement is
		// played or paused instead.
		if (bgmSwitch)
		{
			bgmPlayer.Pause();
			bgmPlayer = bgmSwitch;
		}

		if (this.bgmsing && !transientPause)
		{
			bgmPlayer.Play();
			return;
		}
		bgmPlayer.Pause();
	}
	public void PauseBgm()
	{
		if (bgmsing && bgm.isPlaying) { bgm.Pause(); }
	}

	private void PauseAll()
	{
		foreach (UnityEngine.AudioSource audioSource in base.gameObject.GetComponents<UnityEngine.AudioSource>())
		{
			// Sources whose clip name contains "bgm" are skipped, so turning effects off leaves
			// music playing.
			if (audioSource != null && audioSource.clip.name.IndexOf("bgm", StringComparison.Ordinal) < 0)
			{
				audioSource.Pause();
			}
		}
	}

	public void Sing(bool open)
	{
		this.singing = open;
		Database.UserInfoContainer.instance.SetSettingAudio(open ? 1 : 0);
		if (!this.singing)
		{
			this.PauseAll();
		}
	}

	public void Bgm(bool open)
	{
		this.bgmsing = open;
		Database.UserInfoContainer.instance.SetSettingBGM(open ? 1 : 0);
		this.BgmSing();
	}

	public void PlayBgm(string url)
	{
		DefaultBgm();
		AudioClip clip = GetClip(url);

		bgmSwitch = gameObject.AddComponent<AudioSource>();
		bgmSwitch.clip = clip;
		bgmSwitch.loop = true;
		bgmSwitch.volume = 1.0f;
		bgmSwitch.playOnAwake = false;

		// With music off, the replacement source is still created, so a later Bgm(true) plays it
		// through BgmSing.
		if (!bgmsing) return;
		bgm.Pause();

		bgmSwitch.Play();
	}
	public void DefaultBgm()
	{
		if (bgmSwitch)
		{
			bgmSwitch.Pause();
			Destroy(this.bgmSwitch);
		}

		bgmSwitch = null;
	}

    private void Start()
    {
        this.singing = (Database.UserInfoContainer.instance.GetSettingAudio() == 1) ? true : false;
		this.bgmsing = (Database.UserInfoContainer.instance.GetSettingBGM() == 1) ? true : false;
    }

	private AudioClip GetClip(string url)
	{
		return (AudioClip)Resources.Load("Audio/" + url);
	}

	public AudioSource Play(string audioLink, bool pauseBgm)
	{
		if (!this.singing)
		{
			return null;
		}

		AudioClip clip = GetClip(audioLink);
		AudioSource audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.volume = 1f;
		audioSource.playOnAwake = false;
		audioSource.Play();
		this.AudioPlayFinished(clip.length, audioSource, pauseBgm);
		// While transientPause is set, BgmSing keeps music paused. The timer started in
		// AudioPlayFinished clears the flag when the clip ends.
		transientPause = pauseBgm;
		if (!pauseBgm) { return audioSource; }
		bgm.Pause();
		if(bgmSwitch) bgmSwitch.Pause();
		return audioSource;
	}

	public void Play(string audioLink)
	{
		Play(audioLink, false);
	}

	public void Play(AudioClip clip)
	{
		if (!this.singing)
		{
			return;
		}
		UnityEngine.AudioSource audioSource = base.gameObject.AddComponent<UnityEngine.AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.volume = 1f;
		audioSource.playOnAwake = false;
		audioSource.Play();
		this.AudioPlayFinished(clip.length, audioSource);
	}

	private void AudioPlayFinished(float time, [NotNull] AudioSource source)
	{
		if (!source)
		{
			throw new ArgumentNullException("source");
		}

		new DoInvoke(time, ()=>
		{
            UnityEngine.Object.Destroy(source);
        });
	}

	private void AudioPlayFinished(float time, [NotNull] AudioSource source, bool pauseBgm)
	{
		this.AudioPlayFinished(time, source);
		if (pauseBgm)
		{
			new DoInvoke(time, () =>
			{
				transientPause = false;
				BgmSing();
			});
		}
	}

	public static UIAudioManagerContainer instance;

	private bool singing = true;

	private bool bgmsing = true;

	private bool transientPause;

	public AudioSource bgm;
	private AudioSource bgmSwitch;
}
