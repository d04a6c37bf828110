/*
 * Plays one-shot sound effects and a background track through a shared singleton, loading clips
 * from Resources on first request and caching them by name. InitAudioSource hands over the
 * background AudioSource, and two static flags seeded from DataManager gate effects and background
 * volume. Effects named "onMove" are throttled against a timestamp that only updata refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
public class SoundManager 
{
	private static SoundManager _instance = new SoundManager ();
	public SoundManager(){}
	public static SoundManager GetInstance()
	{
		return _instance;
	}
	public static bool openGameSound = true;
	public static bool openBackgroundMusic = true;

	public void Init()
	{
		// The flags are reloaded only while the clip cache is empty, that is before any sound has
		// been requested, so later calls change nothing.
		if(dicsound.Count==0)
		{
			openBackgroundMusic = (DataManager.GetInstance().GetSoundOn()==1);
			openGameSound = (DataManager.GetInstance().GetMusicOn()==1);
		}
	}

	public AudioSource gameAudioSource = null;
	public Dictionary<string,AudioClip> dicsound = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Real time last passed in by updata; it stays 0 until the first call, which lets onMovemusic
	/// play without throttling.
	/// </summary>
	private float theTimeSince = 0;
	public void updata()
	{
		theTimeSince = Time.realtimeSinceStartup;
	}
	Vector3 point =new Vector3(0,0,-20);
	float volume =1f;
	float updataTime = 0.1f;
	float thePlayTime = 0;
	void onMovemusic(AudioClip ac)
	{
		// Plays at most once per updataTime (0.1 s) of updata time; e.g. last play at 4.95 and
		// updata at 5.00 gives 0.05, so the clip is skipped.
		if (theTimeSince - thePlayTime > updataTime || theTimeSince == 0)
		{
			thePlayTime = theTimeSince;
			AudioSource.PlayClipAtPoint(ac, point,volume);
		}
	}
	public void InitAudioSource( AudioSource audiosource )
	{
		openBackgroundMusic = (DataManager.GetInstance().GetSoundOn()==1);
		openGameSound = (DataManager.GetInstance().GetMusicOn()==1);
		gameAudioSource = audiosource;
	}
	public AudioClip GetSound( string name )
	{
		// A failed load is not cached, so a missing clip is looked up again on every call and null
		// comes back.
		if(dicsound.ContainsKey (name) == false)
		{
			AudioClip ac = Resources.Load<AudioClip>("Sounds/"+name);
			if (ac)
			{
				dicsound.Add(name, ac);
			}
		}
		AudioClip tac = null;
		dicsound.TryGetValue(name,out tac);
		return tac;
	}
	public void PlaySound( string name )
	{
		AudioClip ac = GetSound(name);
		if(ac!= null&&openGameSound)
		{
			if (name == "onMove")
			{
				onMovemusic(ac);
				return;
			}
			AudioSource.PlayClipAtPoint(ac, point,volume);
		}
	}
	public void PlaySound( AudioClip ac)
	{
		if(ac!= null&&openGameSound)
		{
			if (ac.name == "onMove")
			{
				onMovemusic(ac);
				return;
			}
			AudioSource.PlayClipAtPoint(ac, point,volume);
		}
	}
	public void SetPlayBackgroundMusic(bool play)
	{
		if(gameAudioSource !=null )
		{
			if(play )
			{
				gameAudioSource.volume = 1;
			}
			else
			{
				gameAudioSource.volume = 0f;
			}
		}
	}
	public void SetBackgroundMusic( string name )
	{
		AudioClip ac = GetSound(name);
		if(gameAudioSource !=null )
		{
			if(ac != null)
			{
				// Playback restarts only when a different clip is assigned; repeating the current
				// name just reapplies the volume.
				if(gameAudioSource.clip == null 
				   || gameAudioSource.clip != ac)
				{
					gameAudioSource.clip = ac;
					gameAudioSource.PlayDelayed(0.2f);
				}
				if(openBackgroundMusic == false)
				{
                    gameAudioSource.volume = 0f;
                }
                else
                {
                    gameAudioSource.volume = 1;
				}
			}
			else{
				// An unknown name mutes the source and keeps the old clip assigned.
				gameAudioSource.volume = 0f;
			}
		}
	}

	/// <summary>
	/// Works like the one-argument version, but a newly assigned clip starts after the caller's
	/// delay rather than 0.2 s.
	/// </summary>
	public void SetBackgroundMusic( string name,float delay )
	{
		AudioClip ac = GetSound(name);
		if(gameAudioSource !=null )
		{
			if(ac != null)
			{
				if(gameAudioSource.clip == null 
				   || gameAudioSource.clip != ac)
				{
					gameAudioSource.clip = ac;
					gameAudioSource.PlayDelayed(delay);
				}
				if(openBackgroundMusic == false)
				{
                    gameAudioSource.volume = 0f;
                }
                else
                {
                    gameAudioSource.volume = 1;
				}
			}
			else{
				gameAudioSource.volume = 0f;
			}
		}
	}
}
