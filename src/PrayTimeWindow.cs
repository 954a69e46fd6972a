/*
 * Models a once-a-day window in server time. If the window was used today it waits for tomorrow's
 * midnight; otherwise it stays open until today ends. updateByUI refreshes availability and a
 * countdown string, and opens a fresh day window once the close time passes.
 */
using System;

public class PrayTimeWindow : Singleton<PrayTimeWindow>{

	public bool isAvailable = false;
	public DateTime nextOpenTime;
	public DateTime nextCloseTime;
	public string timeString;

	public void init(bool prayedToday){
		if (prayedToday) {
			tomorrowTimeWindow();
		} else {
			refreshTodayTimeWindow();
		}
	}
	
	public void updateByUI(){
		DateTime now = ServerTime.getServerNow ();
		
		if(now < nextOpenTime){
			isAvailable = false;
			timeString = formatTimeSpan(nextOpenTime - now);
			
		}else if(now < nextCloseTime){
			isAvailable = true;
			timeString = formatTimeSpan(nextCloseTime - now);
		}else{
			//reset liContiniousPrayCounter
			if(isAvailable){
				Singleton<GameData>.Instance.myLeague.liContiniousPrayCounter = 0;
				timeString = "__:__:__";
			}else{
				timeString = "__:__:__";

			}
			refreshTodayTimeWindow();
		}
	}
	
	string formatTimeSpan(TimeSpan ts){
		return string.Format("{0:D2}:{1:D2}:{2:D2}",ts.Hours, ts.Minutes, ts.Seconds);
	}
	
	
	public void refreshTodayTimeWindow(){
		isAvailable = true;
		DateTime now = ServerTime.getServerNow ();
		nextOpenTime = now.Date;
		// Open from today's midnight to the next midnight.
		nextCloseTime = now.Date + TimeSpan.FromHours(24);
		
	}
	
	public void tomorrowTimeWindow(){
		isAvailable = false;
		DateTime now = ServerTime.getServerNow ();
		// Covers all of tomorrow, from the next midnight to the one after.
		nextOpenTime = now.Date + TimeSpan.FromHours(24);
		nextCloseTime = now.Date + TimeSpan.FromHours(48);
		
	}

	
}
