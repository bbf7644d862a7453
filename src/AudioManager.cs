/*
 * Plays sounds from AudioSources on this object's children, addressed by child index. A mute
 * switch is kept in PlayerPrefs under SOUND_SET, where 1 means muted. Each play method checks the
 * index against the child count, then returns before touching the source while muted.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AudioManager : PersistentSingleton<AudioManager>
{
	public const string SOUND_SET = "SUD";

	/// <summary>
	/// Child indexes of the sounds that are played by name.
	/// </summary>
	public enum AudioName
	{
		Start = 0,
		Die = 6,
		Button = 7,
		Revive = 9
	}

	public List<AudioSource> audioSourceList = new List<AudioSource> ();

	protected override void Awake ()
	{
		_fillList ();
	}

	private void _fillList ()
	{
		// Stops at the first child without an AudioSource, so later children never enter the list
		// even though indexes are checked against childCount.
		for (int i = 0; i < transform.childCount; i++) {
			if (!transform.GetChild (i).GetComponent<AudioSource> ()) {
				Debug.LogError ("没有AudioSource组件");
				return;
			}
			audioSourceList.Add (transform.GetChild (i).GetComponent<AudioSource> ());
		}
	}

	public void audioSet (bool soundOff)
	{
		if (soundOff) {
			PlayerPrefs.SetInt (SOUND_SET, 1);
		} else {
			PlayerPrefs.SetInt (SOUND_SET, 0);
		}
	}

	public void playWhichAudio (int which)
	{
		if (which < 0 || which >= transform.childCount) {
			Debug.LogError ("找不到这个声音");
			return;
		}

		if (PlayerPrefs.GetInt (SOUND_SET, 0) == 1) {
			return;
		}
		audioSourceList [which].Play ();
	}

	public void soundEffectPlay (bool open, int which)
	{
		if (which < 0 || which >= transform.childCount) {
			Debug.LogError ("找不到这个声音");
			return;
		}

		if (PlayerPrefs.GetInt (SOUND_SET, 0) == 1) {
			return;
		}

		if (open) {
			audioSourceList [which].loop = true;
			audioSourceList [which].Play ();
		} else {
			audioSourceList [which].Stop ();
			audioSourceList [which].loop = false;
			// Stopping also clears looping and restores the 0.8 base pitch that pitchController
			// adds to.
			audioSourceList [which].pitch = 0.8f;
		}
	}

	public void pitchController (float vol, int which)
	{
		if (which < 0 || which >= transform.childCount) {
			Debug.LogError ("找不到这个声音");
			return;
		}

		if (PlayerPrefs.GetInt (SOUND_SET, 0) == 1) {
			return;
		}
		// Pitch runs from 0.8 to 1.8; for example, vol 0.5 gives 1.3.
		audioSourceList [which].pitch = Mathf.Clamp (vol, 0f, 1f) + 0.8f;
	}
}
