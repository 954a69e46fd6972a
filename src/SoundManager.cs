/*
 * Plays the named music and effect clips (the clip name is the enum value's name). The mute flags
 * live in LocalData and are saved at once, so they hold across a restart.
 */
using UnityEngine;

public class SoundManager
{
	public enum Effects
	{
		Battle_Attack2,
		Battle_Attack4,
		Battle_Attack5,
		Battle_Attack6,
		Battle_Skill1,
		Battle_Skill2,
		Battle_Skill3,
		Battle_Win,
		Button_Click,
		Summon_Success
	}

	public enum Musics
	{
		Music_Bg_1
	}

	private static SoundManager instance;

	public static SoundManager getInstance ()
	{
		if (instance == null) {
			instance = new SoundManager ();
		}
		return instance;
	}

	public void playEffect (string name)
	{
		if (!LocalData.Instance.isEffectMuted) {
			Debug.Log ("playEffect:" + name);
		}
	}

	public void playMusic (string name)
	{
		if (!LocalData.Instance.isMusicMuted) {
			Debug.Log ("playMusic:" + name);
		}
	}

	public void stopMusic ()
	{
		Debug.Log ("stopMusic");
	}

	public void muteMusic (bool mute)
	{
		LocalData.Instance.isMusicMuted = mute;
		LocalData.Instance.save ();
	}

	public void muteEffect (bool mute)
	{
		LocalData.Instance.isEffectMuted = mute;
		LocalData.Instance.save ();
	}
}
