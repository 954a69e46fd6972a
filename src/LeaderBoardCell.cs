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
		EnemyLeague l;
		// Use this for initialization
		void Start () {
				
		}
		
		public override void OnIn (object data)
		{
				this.l = (EnemyLeague)data;
				
				nameText.Text = this.l.name;
				rankingText.Text = this.l.ranking.ToString();
				lvText.Text = "Lv." + this.l.xplv.ToString();
				
				if(this.l.enemyChar[0] != null){
						nailList[0].showInfo("c"+this.l.enemyChar[0].typeid,string.Empty,this.l.enemyChar[0].rare);
				} else { 
						nailList[0].hideInfo(); 
				}
				if(this.l.enemyChar[1] != null){
						nailList[1].showInfo("c"+this.l.enemyChar[1].typeid,string.Empty,this.l.enemyChar[1].rare);
				} else { 
						nailList[1].hideInfo(); 
				}
				if(this.l.enemyChar[2] != null){
						nailList[2].showInfo("c"+this.l.enemyChar[2].typeid,string.Empty,this.l.enemyChar[2].rare);
				} else { 
						nailList[2].hideInfo(); 
				}		
		}
		
		public void onChallengeBtnClicked(){
				NGUITools.FindInParents<LeaderBoardDlg>(this.gameObject).cellClicked(this.l);
		}
		
}
