using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Provides a convenient way to play sound effects.
/// </summary>

public class SfxLibrary : MonoBehaviour
{
	static bool mLoaded = false;
	static float mGlobalVolume = 1f;
	public static SfxLibrary instance{private set; get;}

	
	public AudioListener sfxListerner;
	public AudioSource music;
	bool _mute=false;
	private AudioSource _sfxSource;
	Dictionary<string, AudioClip> audioDict;
	public SfxLibrary(){
		instance = this;
		audioDict = new Dictionary<string, AudioClip>();
	}
	/// <summary>
	/// The value is read from PlayerPrefs "Sound" once, defaulting to 1. The setter writes only
	/// when the value changes.
	/// </summary>
	public static float soundVolume
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
			}
			return mGlobalVolume;
		}
		set
		{
			if (mGlobalVolume != value)
			{
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}
	/// <summary>
	/// Results are cached by name, including null, so a missing resource is not loaded again.
	/// </summary>
	public AudioClip Query(string name)
	{

		if (audioDict.ContainsKey(name))
		{
			return audioDict[name];
		}
		
		AudioClip clip = Resources.Load("Sound/" + name) as AudioClip;
		audioDict[name] = clip;
		return clip;
	}

	public void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1f, 1f);
	}
	public void PlaySound(AudioClip clip, float delayTime)
	{
		// Mute and volume are checked when the delay ends, not when the sound is scheduled.
		UIMessage.instance.StartDelayCall (delayTime, () => {
			PlaySound(clip, 1f, 1f);
		});
	}
	public void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if(_mute)
			return;
		// Effective volume is the given volume × soundVolume. For example, 1 × 0.5 = 0.5. At or
		// below 0.01 nothing plays.
		volume *= soundVolume;
		
		if (clip != null && volume > 0.01f)
		{

			if (_sfxSource == null)
				_sfxSource = sfxListerner.gameObject.AddComponent<AudioSource>();
			if (_sfxSource != null)
			{
				_sfxSource.pitch = pitch;
				_sfxSource.priority = 255;
				_sfxSource.PlayOneShot(clip, volume);
			}
		}
	}
	void Start(){
		// A stored option value of 1 means muted.
		_mute = ClientOption.GetOptinValue (ClientOption.OptionName.Mute)==1?true:false;
	}
	/// <summary>
	/// Sets the mute.
	/// </summary>
	/// <param name="setMute">If set to <c>true</c> set mute.</param>
	public void SetMute(bool setMute){
		// This mutes the scene music too, and persists the setting.
		ScenesManager.instance.audioSource.mute = setMute;
		_mute = setMute;
		ClientOption.SetOptinValue (ClientOption.OptionName.Mute , setMute? 1:0);
	}
	public void PauseMusic(bool pause){
		// While muted this does nothing. It only acts when the playing state differs from the
		// request.
		if (_mute)
			return;
		if (music.isPlaying && pause) {
			music.Pause();		
		} else if (!music.isPlaying && !pause) {
			music.Play();
		}
	}
}
