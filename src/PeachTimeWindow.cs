/*
 * Tracks the open and close times of a repeating daily window whose hour ranges come from
 * TimewindowDef, all in server time from ServerTime. init picks the starting window from the
 * current hour plus the server's window number and done flag. updateByUI is then called repeatedly
 * to refresh availability and a countdown string, and it moves to the next window once the current
 * one has closed.
 */
using System.Collections.Generic;
using System;

public class PeachTimeWindow : Singleton<PeachTimeWindow> {

	/// <summary>
	/// x is the start hour and y the end hour; both are added to today's midnight, so a value of 24
	/// or more lands on a later day.
	/// </summary>
	static public List<UnityEngine.Vector2> TimewindowDef = new List<UnityEngine.Vector2>(){
		new UnityEngine.Vector2(11,13),
		new UnityEngine.Vector2(19,21),
		new UnityEngine.Vector2(35,37),
	};


	private int currentTimewindow = 0;
	public bool isAvailable = false;
	public DateTime nextOpenTime;
	public DateTime nextCloseTime;
	public string timeString;

	public void init(int serverTw, bool currentDone){

		UnityEngine.Debug.Log("server side peach data:" + serverTw + ","+currentDone);
		setTimeWindow(this.getTw (serverTw, currentDone));

	}


	/// <summary>
	/// serverTw is compared as 1-based against the 0-based local index. Before a window's start
	/// hour, that window is chosen; inside it, the same window is chosen unless currentDone is set,
	/// and then the following one. At hour 12 with serverTw 1 and currentDone true, tw 0 matches
	/// and 1 is returned. A mismatch is logged and the local window is used.
	/// </summary>
	private int getTw(int serverTw, bool currentDone){
		DateTime ds = ServerTime.getServerNow();
		for (int tw = 0; tw < TimewindowDef.Count; tw++) {
			if(ds.Hour < TimewindowDef[tw].x){
				return tw % TimewindowDef.Count;
			}else if(TimewindowDef[tw].x <= ds.Hour && ds.Hour < TimewindowDef[tw].y){
				if( serverTw-1 != tw  ){
					UnityEngine.Debug.LogError("Opps! timewindow not sync,continue anyway");
					UnityEngine.Debug.LogError("Server:" + serverTw + "," + currentDone);
					UnityEngine.Debug.LogError("local:" + tw);
					UnityEngine.Debug.LogError("Opps! timewindow not sync,continue anyway");
					return tw % TimewindowDef.Count;
				}

				if(!currentDone){
					return tw % TimewindowDef.Count;

				}else{
					return (tw+1) % TimewindowDef.Count;

				}
			}
		}//for
		
		UnityEngine.Debug.LogError("Opps! find timewindow error!");
		return -1;

	}

	public void updateByUI(){
		DateTime now = ServerTime.getServerNow ();
 
		// Before opening it counts down to the open time, and while open to the close time. After
		// the close it only advances the window, so isAvailable and timeString keep their old
		// values until the next call.
		if(now < nextOpenTime){
			isAvailable = false;
			timeString = formatTimeSpan(nextOpenTime - now);

		}else if(now < nextCloseTime){
			isAvailable = true;
			timeString = formatTimeSpan(nextCloseTime - now);
		}else{
			nextTimeWindow();
		}
	}

	/// <summary>
	/// Only the Hours component is shown, so whole days are dropped: a span of 25 hours displays as
	/// 01:00:00.
	/// </summary>
	string formatTimeSpan(TimeSpan ts){
		return string.Format("{0:D2}:{1:D2}:{2:D2}",ts.Hours, ts.Minutes, ts.Seconds);
	}

	public void nextTimeWindow(){
		
		// Times are rebuilt from today's midnight each time, so a window that has already passed
		// today is skipped by the following updateByUI calls.
		currentTimewindow = (currentTimewindow + 1) % TimewindowDef.Count;
		DateTime now = ServerTime.getServerNow ();
		nextOpenTime = now.Date + TimeSpan.FromHours(TimewindowDef[currentTimewindow].x);
		nextCloseTime = now.Date + TimeSpan.FromHours(TimewindowDef[currentTimewindow].y);
 
	}

	/// <summary>
	/// Same computation as nextTimeWindow, but for a chosen index instead of the following one.
	/// </summary>
	private void setTimeWindow(int n){
	
		currentTimewindow = n;
		DateTime now = ServerTime.getServerNow ();
		nextOpenTime = now.Date + TimeSpan.FromHours(TimewindowDef[currentTimewindow].x);
		nextCloseTime = now.Date + TimeSpan.FromHours(TimewindowDef[currentTimewindow].y);
	}

}
