/*
 * Keeps one lazily created instance that turns the static season and mission tables into runtime
 * Sesson and Mission objects, then overlays player progress on them. Seasons and episodes are
 * looked up by 1-based number in lists. The constructor reads SessonDef.all and MissionDef.all, so
 * MissionDef.init must have run before instance is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager {
	
	static MissionManager _instance;
	public List<Sesson> sessons = new List<Sesson>();
	
	private MissionManager()
	{
		initFromStatic();
	}
	
	public static MissionManager instance
	{
		get {
			if (_instance == null) {
				_instance = new MissionManager();

			}
			return _instance;
		}
	}
	
	/// <summary>
	/// se is 1-based; a value above the count returns null, but zero or a negative value indexes
	/// out of range.
	/// </summary>
	public Sesson getSesson( int se ){
		if( sessons.Count < se){
			return null;
		}
		
		return sessons [se - 1];
	}
	
	public Mission getMission(int se,int ep){

		Sesson sesson =  getSesson (se);
		if(sesson ==  null ){
			return null;
		}
		
		if(sesson.missions.Count < ep){
			return null;
		}
		
		return sesson.missions[ep-1];
	}

	/// <summary>
	/// Accepts an id such as "2-4" and forwards season 2, episode 4.
	/// </summary>
	public void updateAMission(string id,Hashtable data){
		 

		string[] s = id.Split ('-');
		int se = int.Parse (s [0]);
		int ep = int.Parse (s [1]);


		updateAMission (se, ep, data);

	}


	

	/// <summary>
	/// Keys w, c, d, r and t hold win count, total challenges, today's challenges, stars and a Unix
	/// time in seconds, all as doubles. An unknown mission leaves mission null, and the first
	/// assignment throws.
	/// </summary>
	public void updateAMission(int se,int ep,Hashtable data){

		Mission mission = getMission (se, ep);

		mission.totalWinCount = (int)(double)data["w"];
		mission.totalChallengeCount = (int)(double)data["c"];
		mission.todayChallengeCount = (int)(double)data["d"];

		mission.stars = (int)(double)data["r"];

		mission.t = Utils.FromUnixTime( (double)data["t"] );
		
		Debug.Log ("[MISSION]" + mission.se + "_" + mission.ep + "_" + mission.t  );



		
	}



	private void initFromStatic(){
		
		

		// Seasons are read as 1, 2, 3 and so on until a number has no SessonDef, and episodes
		// within a season until an "s-ep" id is missing, so any gap ends the walk: with 1-1, 1-2
		// and 1-4, only the first two load.
		int s = 1;

		
		while (true) {
			Sesson sesson = new Sesson();
			sesson.se = s;
			sesson.def = SessonDef.all[s.ToString()] as SessonDef;
			// Only season 1 starts open.
			if(s == 1){
				sesson.isOpen = true;
			}



			if(sesson.def == null){
				break;
			}

			this.sessons.Add(sesson);
			
			int ep = 1;
			while (true) {
				Mission mission = new Mission();
				mission.se = s;
				mission.ep = ep;
				mission.def = MissionDef.all[s + "-"  + ep] as MissionDef;
				if( mission.def == null){
					break;
				}
				sesson.missions.Add(mission);



				ep +=1;

			}

			s+=1;

			

		}


		
		
	}
	
	
	public void dumpProgress(){
		// Logs one line per season listing "se-ep:wins|" for each of its missions.
		for(int i = 1 ; i <= this.sessons.Count ; i++){
			Sesson sesson = this.getSesson(i);
			
			string str = string.Empty;
			
			for(int j = 1 ; j <= sesson.missions.Count ; j++){
				Mission mission = this.getMission(i,j);
				
				str += mission.se + "-" + mission.ep + ":" + mission.totalWinCount + "|";
			}
			
			Debug.Log(str);
		}
		
		
	}

	

	
	
}
