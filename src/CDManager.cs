/*
 * Every fixed step, reads the player's league and rebuilds the countdown strings. Energy and rage
 * regain one point per CD seconds up to their maximum, with one string for the next point and one
 * for the time until full. The three summon timers count down to a deadline. A next time of -1
 * means no timer is running. Fields are passed by ref, so these calls also change the league's
 * values.
 */
using UnityEngine;

public class CDManager : Singleton<CDManager>
{
	public string energyCD = string.Empty;
    public string allEnergyCD = string.Empty;
	public string rageCD = string.Empty;
    public string allRageCD = string.Empty;
	public string summonACD = string.Empty;
	public string summonBCD = string.Empty;
	public string summonCCD = string.Empty;

	void FixedUpdate()
	{
		League league = Singleton<GameData>.Instance.myLeague;
		// With no league loaded, the strings keep their previous values.
		if (league == null)
			return;
		energyCD = advancedGetCDString(ref league.energy, league.maxEnergy, ref league.liNextEnergyRealtime, StaticData.getEnergyCDSeconds());
		rageCD = advancedGetCDString(ref league.rage, league.maxRage, ref league.liNextRageRealtime, StaticData.getRageCDSeconds());
        allEnergyCD = advancedGetAllCDString(ref league.energy, league.maxEnergy, ref league.liNextEnergyRealtime, StaticData.getEnergyCDSeconds());
        allRageCD = advancedGetAllCDString(ref league.rage, league.maxRage, ref league.liNextRageRealtime, StaticData.getRageCDSeconds());
		summonACD = getCDString(ref league.siNextSummonARealtime, null);
		summonBCD = getCDString(ref league.siNextSummonBRealtime, null);
		summonCCD = getCDString(ref league.siNextSummonCRealtime, null);
	}

	// 这个函数用于检测energy或者rage是否回满了，回满则刷新nextTime
	// 如果无法计算nextTime当前时间，那nextTime就会被设为-1，同时输出未能算时间的字符串
	private string advancedGetCDString(ref int currentValue, int maxValue, ref float nextTime, int CD)
	{
		// At or above the maximum, the timer stops.
		if (currentValue >= maxValue)
		{
            nextTime = -1f;
        }

		if (nextTime == -1f)
		{
			if (currentValue < maxValue)
			{
				nextTime = Time.realtimeSinceStartup + CD;
			}
		}
		else
		{
			// The new deadline is added to the old one, not to now, so regeneration stays on
			// schedule. Only one point is gained per call.
			if (Time.realtimeSinceStartup >= nextTime)
			{
				nextTime = nextTime + CD;
				currentValue++;
			}
		}

		if (nextTime == -1f)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
		}

		// Example: 3725.6 seconds left floors to 3725, which formats as 01:02:05.
		int leftSeconds = Mathf.FloorToInt(nextTime - Time.realtimeSinceStartup);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSeconds / 3600, leftSeconds % 3600 / 60, leftSeconds % 60);
	}

    private string advancedGetAllCDString(ref int currentValue, int maxValue, ref float nextTime, int CD)
    {
        if (currentValue >= maxValue)
        {
            nextTime = -1f;
        }

        if (nextTime == -1f)
        {
            if (currentValue < maxValue)
            {
                nextTime = Time.realtimeSinceStartup + CD;
            }
        }
        else
        {
            if (Time.realtimeSinceStartup >= nextTime)
            {
                nextTime = nextTime + CD;
                currentValue++;
            }
        }

        if (nextTime == -1f)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
        }

        int leftSeconds = Mathf.FloorToInt(nextTime - Time.realtimeSinceStartup);
        // The point in progress is covered by leftSeconds, hence the -1. Example: max 10, current
        // 7, CD 300, leftSeconds 120 gives 2*300+120=720, which is 00:12:00.
        int totalSeconds = ((maxValue - currentValue - 1) * CD + leftSeconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", totalSeconds / 3600, totalSeconds % 3600 / 60, totalSeconds % 60);
    }

	private string getCDString(ref float nextTime, string zeroString)
	{
		// The callers pass null, so the summon strings are null while idle.
		if (nextTime == -1f)
			return zeroString;

		int leftSeconds = Mathf.FloorToInt(nextTime - Time.realtimeSinceStartup);
		// Once the deadline passes, the timer goes idle, but this call still formats the zero or
		// negative remainder.
		if (leftSeconds <= 0)
		{
			nextTime = -1f;
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", leftSeconds / 3600, leftSeconds % 3600 / 60, leftSeconds % 60);
	}
}
