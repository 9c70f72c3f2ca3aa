/*
 * Holds one preloaded AudioSource for each SoundName plus a looping background music source, on an
 * object kept across scene loads. Every play call first reads the saved sound setting, so turning
 * sound off mutes new effects and music without any other step. SetBgm picks the music clip and
 * PlayBgm restarts it from the beginning.
 */
using System;
using UnityEngine;

public class Sound : MonoBehaviour
{
	public enum SoundName
	{
		OK,
		CANCEL,
		SLASH,
		BAD,
		GOOD,
		PERFECT,
		GET
	}

	public enum BgmName
	{
		TITLE,
		PLAY,
		UNKNOWN
	}

	private GameContext gameContext;

	/// <summary>
	/// The initializer's value is replaced in Awake by a component added to this object.
	/// </summary>
	private AudioSource bgmSource = new AudioSource();

	/// <summary>
	/// Seven slots, one per SoundName member; the enum's integer value is the index.
	/// </summary>
	private AudioSource[] audioSource = new AudioSource[7];

	private void Awake()
	{
		for (int i = 0; i < this.audioSource.Length; i++)
		{
			this.audioSource[i] = base.gameObject.AddComponent<AudioSource>();
		}
		this.audioSource[(int)SoundName.OK].clip = Resources.Load("Sound_org/ok") as AudioClip;
		this.audioSource[(int)SoundName.CANCEL].clip = Resources.Load("Sound_org/cancel") as AudioClip;
		this.audioSource[(int)SoundName.SLASH].clip = Resources.Load("Sound_org/slash") as AudioClip;
		this.audioSource[(int)SoundName.BAD].clip = Resources.Load("Sound_org/bad") as AudioClip;
		this.audioSource[(int)SoundName.GOOD].clip = Resources.Load("Sound_org/good") as AudioClip;
		this.audioSource[(int)SoundName.PERFECT].clip = Resources.Load("Sound_org/perfect") as AudioClip;
		this.audioSource[(int)SoundName.GET].clip = Resources.Load("Sound_org/get") as AudioClip;
		// The cancel sound plays at half volume; every other effect plays at the default volume.
		this.audioSource[(int)SoundName.CANCEL].volume = 0.5f;
		this.gameContext = GameObject.Find("GameContext").GetComponent<GameContext>();
		this.bgmSource = base.gameObject.AddComponent<AudioSource>();
		// Keeps this component, and with it the clips, alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetBgm(Sound.BgmName _name)
	{
		if (this.bgmSource.clip == null)
		{
			this.bgmSource.clip = new AudioClip();
		}
		// Any name other than PLAY, UNKNOWN included, selects the title track.
		this.bgmSource.clip = (Resources.Load((_name == Sound.BgmName.PLAY) ? "bgm/play" : "bgm/title") as AudioClip);
		this.bgmSource.loop = true;
		this.bgmSource.volume = 0.8f;
	}

	public void PlayBgm()
	{
		if (!this.gameContext.saveDataManager.LoadSoundSetting())
		{
			return;
		}
		if (this.bgmSource.clip != null)
		{
			// Stopping first makes PlayBgm restart an already playing track from its start.
			if (this.bgmSource.isPlaying)
			{
				this.bgmSource.Stop();
			}
			this.bgmSource.Play();
		}
	}

	public void StopBgm()
	{
		if (this.bgmSource.isPlaying)
		{
			this.bgmSource.Stop();
		}
	}

	public void Play(Sound.SoundName soundName)
	{
		if (!this.gameContext.saveDataManager.LoadSoundSetting())
		{
			return;
		}
		// Playback errors are logged instead of thrown, and "SoundPlay" is logged either way.
		try
		{
			this.audioSource[(int)soundName].Play();
		}
		catch (Exception ex)
		{
			this.gameContext.Debug.Log("Error" + ex.ToString());
		}
		this.gameContext.Debug.Log("SoundPlay");
	}
}
