/*
 * Fuses selected trumps into trumpA. init shows trumpA, then OnTrumpSpriteClicked opens a select
 * dialog whose result goes to ShowSelectedTrumps, which fills the material slots and sums the XP
 * they give. OnBtnFuseClicked sends the materials' seq values to TrumpFuseCommand. On success it
 * plays two effect coroutines, and the second one shows the before/after differences through
 * ShowFuseResult. OnContinueFuseClicked resets the slots for another round. isDirty tells the
 * opener whether a fuse was attempted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrumpFuseDlg : DlgBase
{
	public	UILabel		trumpName;
	public	UISprite	trumpSprite;
	public	UISprite	trumpSprite_bg;
	public	UISprite	trumpSprite_border;
	public	UILabel		trumpLevel;
	public	UISprite	trumpRareSp;
	public	UILabel		trumpSkillPowerLabel;
	public	UILabel		trumpSkillPower;
	public	UILabel		TrumpXp;
	public	UILabel		provideXp;
	public	UILabel		curCoin;
	public	UILabel		curCash;

	public	GameObject	beforeFuse;
	public	GameObject	afterFuse;
	public	GameObject	fuseAnimation;
	
	public	UIImageButton	fuseBtn;
	public	UIImageButton	continueFuseBtn;	
	
	public	Trump		trumpA;
	/// <summary>
	/// The border objects are indexed in step with the children of the "Table" slots.
	/// </summary>
	public	List<GameObject>	borderList = new List<GameObject>();

	/// <summary>
	/// Holds the materials from the last selection, which OnBtnFuseClicked sends.
	/// </summary>
	private	List<Trump>	trumpData = new List<Trump>();
	/// <summary>
	/// Set when a fuse command is started; TrumpListDlg checks it on close to re-sort its list.
	/// </summary>
	public	bool		isDirty = false;
	
	public	GameObject	fuseEffect1;
	public	GameObject	fuseEffect2;
	public	Transform	fuseTransMark;
	/// <summary>
	/// The fuse button stays disabled until ShowSelectedTrumps receives at least one material.
	/// </summary>
	public	void	init (Trump trump)
	{
		trumpA = trump;
		
		afterFuse.SetActive(false);
		beforeFuse.SetActive(true);
		fuseBtn.isEnabled = false;
		
		continueFuseBtn.gameObject.SetActive(false);
		fuseAnimation.SetActive(false);
		
		curCash.text = Singleton<GameData>.Instance.myLeague.cash.ToString();
		curCoin.text = Singleton<GameData>.Instance.myLeague.coins.ToString();
		
		
		trumpName.text = trumpA.name;
		trumpName.color = Common.getTextColor(trumpA.rare);
		trumpLevel.text = "" + trumpA.xplevel;
		
		trumpRareSp.spriteName = "Icon_Rare_" + trumpA.rare.ToString();
		
		// A skill power of zero hides both the power value and its caption.
		if (trumpA.skillPower == 0)
		{
			trumpSkillPower.enabled = false;
			trumpSkillPowerLabel.enabled = false;	
		}
		else
		{
			trumpSkillPower.enabled = true;
			trumpSkillPowerLabel.enabled = true;
			trumpSkillPower.text = "" + trumpA.skillPower;
		}
		
		TrumpXp.text = "" + trumpA.xp + "/" + trumpA.nextLevelXp;
		
		trumpSprite.spriteName = trumpA.getIconName();
				
		trumpSprite_bg.spriteName = "Rare_bg_" + trumpA.rare;
		trumpSprite_border.color = Common.getBorderColor(trumpA.rare);
		
		provideXp.text = Localization.Localize("fuse.SelectTrump");
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Excludes trumps already in use and trumpA itself, so neither can be picked as a material.
	/// </summary>
	public void	OnTrumpSpriteClicked()
	{
		
		List<string> forbidenList = new List<string>(Singleton<GameData>.Instance.myLeague.getUsingTrumpUidList());
		forbidenList.Add(trumpA.uid);
		
		TrumpSelectDlg	selectDlg = DlgManager.instance.ShowTrumpSelectDlg(forbidenList, TrumpSelectDlg.FunctionType.SELECT);
		selectDlg.onClose = delegate(){
			return;
		};
		selectDlg.onSelectDlgClose = ShowSelectedTrumps;
	}
	
	public void	OnBtnFuseClicked()
	{
		// The collider stays off until the error callback turns it back on, which blocks repeat
		// submissions while a request is pending.
		fuseBtn.GetComponent<BoxCollider>().enabled = false;
		// Builds a comma-separated list of material seq values, for example seqs 3 and 7 give
		// "3,7".
		string mat = string.Empty;
		foreach (Trump t in trumpData)
		{
			if (mat != string.Empty)
			{
				mat +=",";
			}
				mat += t.seq;
		}
		Debug.Log("matrials="+mat);
		
		// backup old data
		int oldXp = trumpA.xp;
		// These saved values are subtracted from trumpA's values in the success callback to get
		// the gains shown in the result.
		int oldXpLv = trumpA.xplevel;
		int oldPower = trumpA.skillPower;
		CommonMask.show();
		new TrumpFuseCommand(Account.instance.uid,
			trumpA,
			mat,
			delegate(Hashtable t){
			// show  effect
			fuseAnimation.SetActive(true);
			beforeFuse.SetActive(false);
			StartCoroutine(OnPlayFuseEffect1());
			
			int diff_xp = trumpA.xp - oldXp;
			int diff_lv = trumpA.xplevel - oldXpLv;
			int diff_power = trumpA.skillPower - oldPower;
			
			Character c = t["char"] as Character;
			// If the response carries a Character, any open TeamInfoDlg is told to redraw it.
			if (c != null)
			{
				GameObject tObj = GameObject.Find("TeamInfoDlg(Clone)") ;
				if (tObj != null)
				{
					TeamInfoDlg teamInfo = tObj.GetComponent<TeamInfoDlg>();
					teamInfo.SendMessage("updateView", c);
				}
			}
			CommonMask.hide();
			// The second effect waits two seconds and then shows the differences worked out above.
			StartCoroutine(OnPlayFuseEffect2(diff_xp,diff_lv,diff_power));
			
		},delegate(string err_code, string err_msg, Hashtable data){
			CommonMask.hide();
			// On failure the button becomes clickable again so the user can retry.
			fuseBtn.GetComponent<BoxCollider>().enabled = true;
			return;
			
		}).excute();
		
		// This is set whether the command later succeeds or fails.
		isDirty = true;
	}
	
	/// <summary>
	/// A null selection means the select dialog returned nothing, and it is ignored.
	/// </summary>
	public void	ShowSelectedTrumps (List<Trump> selectTrumps)
	{
		if (selectTrumps != null)
		{
			
			Debug.Log("selectTrumps.Count: " + selectTrumps.Count);
			
			trumpData.Clear();
			trumpData = selectTrumps;
			
			// Resets every slot to its empty placeholder before filling the first
			// selectTrumps.Count slots.
			OnContinueFuseClicked();
			
			
			Transform table = beforeFuse.transform.FindChild("Table");
			
			int	provide = 0;
			// The table and borderList need at least as many entries as selected trumps; SELECT
			// mode allows up to 4.
			for (int i= 0; i <selectTrumps.Count;i++)
			{
				UISprite iconSp = table.GetChild(i).GetChild(1).GetComponent<UISprite>();
				iconSp.transform.localScale = new Vector3(131f,113f,1);
				
				UISprite bgSp = table.GetChild(i).GetChild(0).GetComponent<UISprite>();
				bgSp.transform.localPosition = new Vector3(7.06f,-4.49f,0f);
				bgSp.transform.localScale = new Vector3(189f,187f,1f);
				
				borderList[i].SetActive(true);
				UISprite tb = borderList[i].GetComponent<UISprite>();
				
				iconSp.atlas = trumpSprite.atlas;
				iconSp.spriteName = selectTrumps[i].getIconName();
				bgSp.spriteName = "Rare_bg_" + selectTrumps[i].rare;
				tb.color = Common.getBorderColor(selectTrumps[i].rare);
				
				// The XP the materials give is summed, for example materials giving 100 and 50
				// show 150.
				provide += StaticData.getTrumpFuseProvideXp(selectTrumps[i]);
			}
			provideXp.text = Localization.Localize("fuse.ProvideXp") + provide;
			if (selectTrumps.Count >= 1)
			{
				fuseBtn.isEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// The first three children of afterFuse are taken as the XP, level and power labels, in that
	/// order.
	/// </summary>
	public void	ShowFuseResult(int diff_xp, int diff_lv, int diff_power)
	{
		
		afterFuse.SetActive(true);
		afterFuse.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Localize("XP") + diff_xp + Localization.Localize("Point");
		afterFuse.transform.GetChild(1).GetComponent<UILabel>().text = Localization.Localize("LV") + diff_lv +Localization.Localize("Degree");
		afterFuse.transform.GetChild(2).GetComponent<UILabel>().text = Localization.Localize("Power") + diff_power + Localization.Localize("Point");
		
			
		trumpLevel.text = "" + trumpA.xplevel;
		TrumpXp.text = "" + trumpA.xp + "/" + trumpA.nextLevelXp;
		trumpSkillPower.text = "" + trumpA.skillPower;
		
		// Swaps the fuse button for the continue button until OnContinueFuseClicked swaps them
		// back.
		fuseBtn.gameObject.SetActive(false);
		continueFuseBtn.gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Puts the dialog back in its pre-fuse state: empty slot icons, hidden borders and a disabled
	/// fuse button until a new selection arrives.
	/// </summary>
	public void	OnContinueFuseClicked()
	{
		afterFuse.SetActive(false);
		fuseAnimation.SetActive(false);
		beforeFuse.SetActive(true);
			
		foreach (GameObject go in borderList)
		{
				go.SetActive(false);
		}
		Transform table = beforeFuse.transform.FindChild("Table");
		for (int j = 0; j < table.childCount; j++)
		{
			UISprite iconSp = table.GetChild(j).GetChild(1).GetComponent<UISprite>();
			UISprite bgSp = table.GetChild(j).GetChild(0).GetComponent<UISprite>();
			iconSp.atlas = trumpRareSp.atlas;
			iconSp.spriteName = "homepage_add";
			bgSp.spriteName = "teamBarCell";
			bgSp.transform.localPosition = Vector3.zero;
		}
		
		
		continueFuseBtn.gameObject.SetActive(false);
		fuseBtn.gameObject.SetActive(true);
		fuseBtn.isEnabled = false;
		
		
		provideXp.text = Localization.Localize("fuse.SelectTrump");
	}
	
	/// <summary>
	/// Waits half a second, then spawns the first effect. Its TweenTransform uses the same from and
	/// to, which pins it at fuseTransMark.
	/// </summary>
	IEnumerator OnPlayFuseEffect1()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject go = Instantiate(fuseEffect1) as GameObject;
		TweenTransform tt = go.AddComponent<TweenTransform>();
		tt.from = fuseTransMark;
		tt.to = fuseTransMark;
	}
	
	/// <summary>
	/// Spawns the second effect at once. After two seconds it shows the result and removes the
	/// first effect's clone, found by name.
	/// </summary>
	IEnumerator OnPlayFuseEffect2(int diff_xp, int diff_lv, int diff_power)
	{
		GameObject go = Instantiate(fuseEffect2) as GameObject;
		TweenTransform tt = go.AddComponent<TweenTransform>();
		tt.from = fuseTransMark;
		tt.to = fuseTransMark;
		
		yield return new WaitForSeconds(2);
		
		ShowFuseResult(diff_xp, diff_lv, diff_power);
		GameObject goo = GameObject.Find("TrumpFuseEffect1(Clone)");
		if (goo != null)
		{
			Destroy(goo);
		}
		
	}

}
