/*
 * Leaderboard row that shows one enemy league passed in through OnIn and forwards that league to
 * the enclosing LeaderBoardDlg when its challenge button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoardCell : DetailCell {
	
		public SysFontText nameText;
		public SysFontText rankingText;
		public SysFontText lvText;
		public SysFontText curPoints;
		public SysFontText additionalPoints;
		public List<Thumbnail> nailList;
		public GameObject characterContainer;
		public UIButtonMessage challengeBtn;
		public UIButtonMessage refreshBtn;
		EnemyLeague enemyLeague;
		// Use this for initialization
		void Start () {
				
		}
		
		public override void OnIn (object data)
		{
				this.enemyLeague = (EnemyLeague)data;
				
				nameText.Text = this.enemyLeague.name;
				rankingText.Text = this.enemyLeague.ranking.ToString();
				lvText.Text = "Lv." + this.enemyLeague.xplv.ToString();
				
				// The three character slots map one-to-one onto nailList, so indexes 0 to 2 must
				// exist in both lists. A null slot hides its thumbnail; otherwise the key is "c"
				// plus typeid, e.g. typeid 12 gives c12.
				if(this.enemyLeague.enemyChar[0] != null){
						nailList[0].showInfo("c"+this.enemyLeague.enemyChar[0].typeid,string.Empty,this.enemyLeague.enemyChar[0].rare);
				} else { 
						nailList[0].hideInfo(); 
				}
				if(this.enemyLeague.enemyChar[1] != null){
						nailList[1].showInfo("c"+this.enemyLeague.enemyChar[1].typeid,string.Empty,this.enemyLeague.enemyChar[1].rare);
				} else { 
						nailList[1].hideInfo(); 
				}
				if(this.enemyLeague.enemyChar[2] != null){
						nailList[2].showInfo("c"+this.enemyLeague.enemyChar[2].typeid,string.Empty,this.enemyLeague.enemyChar[2].rare);
				} else { 
						nailList[2].hideInfo(); 
				}		
		}
		
		public void onChallengeBtnClicked(){
				// Walks up the hierarchy to the dialog holding this cell and passes the league
				// stored by the last OnIn.
				NGUITools.FindInParents<LeaderBoardDlg>(this.gameObject).cellClicked(this.enemyLeague);
		}
		
}
