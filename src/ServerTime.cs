/*
 * Estimates server time by storing one server timestamp together with the local realtime clock at
 * that moment, then adding the elapsed realtime.
 */
using System;

public class ServerTime {

	public static double syncpointRealtime;
	private static DateTime syncpointServerTime;
	public static void init(DateTime dt){
		syncpointServerTime = dt;

		syncpointRealtime = UnityEngine.Time.realtimeSinceStartup;
	}

	public static void init(DateTime dt,DateTime startOfToday){


		syncpointRealtime = UnityEngine.Time.realtimeSinceStartup;
		// Rebases dt by its offset from startOfToday onto dt's own date: dt 10:00 with
		// startOfToday 04:00 gives 06:00 on dt's date.
		syncpointServerTime = dt.Date + (dt - startOfToday);
	}
	
	
	public static DateTime getServerNow(){
		return syncpointServerTime + TimeSpan.FromSeconds(UnityEngine.Time.realtimeSinceStartup - syncpointRealtime);
	}

	public static float getTodayLeftSeconds(){
		return (int )(TimeSpan.FromDays(1) - getServerNow ().TimeOfDay).TotalSeconds + UnityEngine.Time.realtimeSinceStartup;

	}

}
