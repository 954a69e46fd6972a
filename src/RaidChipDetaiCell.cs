/*
 * Cell that shows an enemy league's name, level and first three characters as thumbnails, hiding
 * the thumbnail for any empty slot. The raid button forwards the league to the enclosing
 * RaidChipListDlg. A shared GameData.isClicked flag lets that happen only while the flag is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidChipDetaiCell : DetailCell {
	
	
	public SysFontText name;
	
	public SysFontText lv;
	
	public UISprite sprite1;
	
	public UISprite sprite2;
	
	public UISprite sprite3;
	
	public UIButton raidBtn;
	
	public EnemyLeague enemyLeague;
	
	public List<Thumbnail> nailList;
	
	
	
	void Start () {
		
	}
	
	void Update () {
	
	}
	
	public override void OnIn (object data)
	{
		enemyLeague = (EnemyLeague)data;
		Debug.Log("enemyLeague:"+enemyLeague);
		name.Text = enemyLeague.name;
		
		lv.Text = "" + enemyLeague.xplv;
		// Reads enemyChar indices 0 to 2 and nailList indices 0 to 2, so both must hold at least
		// three entries; a null character hides its thumbnail.
		if(enemyLeague.enemyChar[0] == null)
		{
			nailList[0].hideInfo();
		}else
			nailList[0].showInfo("c"+enemyLeague.enemyChar[0].typeid, "", enemyLeague.enemyChar[0].rare);
		
		if(enemyLeague.enemyChar[1] == null)
		{
			Debug.Log(enemyLeague.enemyChar[1]);
			nailList[1].hideInfo();
		}
		else
			nailList[1].showInfo("c"+enemyLeague.enemyChar[1].typeid, "", enemyLeague.enemyChar[1].rare);
		
		if(enemyLeague.enemyChar[2] == null)
		{
			nailList[2].hideInfo();
		}else
			nailList[2].showInfo("c"+enemyLeague.enemyChar[2].typeid, "", enemyLeague.enemyChar[2].rare);
			
	}

	public void OnRaidClicked()
	{
		Debug.Log("Clicked on ......" +name.Text);
		// This cell only sets the flag and never clears it, so while it stays true every cell of
		// this type ignores raid clicks.
		if(!Singleton<GameData>.Instance.isClicked)
		{
			
			RaidChipListDlg raidDlg = NGUITools.FindInParents<RaidChipListDlg>(gameObject);
			raidDlg.tryToRaid(enemyLeague);
			Singleton<GameData>.Instance.isClicked = true;
			
		}
	}

	
}
