/*
 * Shows one PVP reputation reward with the number of it the player holds, and lets the player
 * redeem it again. Each redeem sends RedeemReputationCommand with the reward's typeid. On success
 * the reward is added to the league counters in GameData and the count is redrawn. Start sets
 * onClose to destroy the dialog.
 */
using UnityEngine;
using System.Collections;

public class ClaimRewardsDlg : DlgBase 
{
	private PvpBonus curBonus;
	
	public UISprite borderSp;
	public UILabel nameText;
	public UILabel descText;
	public UILabel countText;
	public UISprite iconSp;
	
	// Use this for initialization
	void Start () 
	{
		onClose = () => { hide(); };
	}
	
	/// <summary>
	/// Must run before a redeem, because the redeem callback reads curBonus.
	/// </summary>
	public void init(PvpBonus bonus)
	{
		curBonus = bonus;
		setCountText(bonus);
		descText.text = bonus.desc;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void hide()
	{
		Destroy(gameObject);
	}
	
	public void onContinueExchangeBtnClicked()
	{
		CommonMask.show();
		RedeemReputationCommand cmd = new RedeemReputationCommand(Account.instance.uid,curBonus.typeid,
			                                                      (Hashtable t)=>{
			CommonMask.hide();
			refreshData(curBonus);
			setCountText(curBonus);	
		}, (string err_code, string err_msg, Hashtable t) =>{ 
			Debug.LogError("onRedeemReputationError");
			CommonMask.hide();
			return;
		});		
		cmd.excute();	
	}
	
	/// <summary>
	/// The first positive field in the order e1, e2, e3, e4, practice potion picks the name, icon
	/// and held count; the practice potion keeps whatever icon and colours were already set. With
	/// no positive field the count shows 0. Counts of 100 or more show as "99+", so 150 shows "99+"
	/// and 99 shows "99".
	/// </summary>
	void setCountText(PvpBonus bonus)
	{
		int currentCount = 0;
		if(bonus.e1 > 0)
		{
			nameText.text = Localization.Localize("EquipClips_e1");
			currentCount = Singleton<GameData>.Instance.myLeague.equipClips.e1;
			iconSp.spriteName = "crystal_gray";
			borderSp.color = Common.getBorderColor(Common.Rare.D);
			nameText.color = Common.getBorderColor(Common.Rare.D);
		}		
		else if(bonus.e2 > 0)
		{
			nameText.text = Localization.Localize("EquipClips_e2");
			currentCount = Singleton<GameData>.Instance.myLeague.equipClips.e2;
			iconSp.spriteName = "crystal_green";
			borderSp.color = Common.getBorderColor(Common.Rare.C);
			nameText.color = Common.getBorderColor(Common.Rare.C);
		}
		else if(bonus.e3 > 0)
		{
			nameText.text = Localization.Localize("EquipClips_e3");
			currentCount = Singleton<GameData>.Instance.myLeague.equipClips.e3;
			iconSp.spriteName = "crystal_blue";
			borderSp.color = Common.getBorderColor(Common.Rare.B);
			nameText.color = Common.getBorderColor(Common.Rare.B);
		}
		else if(bonus.e4 > 0)
		{
			nameText.text = Localization.Localize("EquipClips_e4");
			currentCount = Singleton<GameData>.Instance.myLeague.equipClips.e4;
			iconSp.spriteName = "crystal_purple";
			borderSp.color = Common.getBorderColor(Common.Rare.A);
			nameText.color = Common.getBorderColor(Common.Rare.A);
		}
		else if(bonus.practicePotion > 0)
		{
			nameText.text = Localization.Localize("practicePotion");
			currentCount = Singleton<GameData>.Instance.myLeague.practicePotion;
		}
		
		if(currentCount < 100)
		{
			countText.text = currentCount.ToString();
		}else{
			countText.text = "99+";
		}
	}
	
	/// <summary>
	/// Unlike the display, every positive field is added and reported as a GotConsumeProp event, so
	/// a reward with e1 of 1 and forgePotion of 2 raises both counters. Cash is added in every
	/// case, including when it is zero.
	/// </summary>
	void refreshData(PvpBonus bonus)
	{
		if(bonus.e1 > 0)
		{
			Singleton<GameData>.Instance.myLeague.equipClips.e1 += bonus.e1;
			UM.instance.onEvent("GotConsumeProp",EquipClips.getNameByType("1"));
		}		
		if(bonus.e2 > 0)
		{
			Singleton<GameData>.Instance.myLeague.equipClips.e2 += bonus.e2;
			UM.instance.onEvent("GotConsumeProp",EquipClips.getNameByType("2"));
		}
		if(bonus.e3 > 0)
		{
			Singleton<GameData>.Instance.myLeague.equipClips.e3 += bonus.e3;
			UM.instance.onEvent("GotConsumeProp",EquipClips.getNameByType("3"));
		}
		if(bonus.e4 > 0)
		{
			Singleton<GameData>.Instance.myLeague.equipClips.e4 += bonus.e4;
			UM.instance.onEvent("GotConsumeProp",EquipClips.getNameByType("4"));
		}
		if(bonus.practicePotion > 0)
		{
			Singleton<GameData>.Instance.myLeague.practicePotion += bonus.practicePotion;
			UM.instance.onEvent("GotConsumeProp","practicePotion");
		}
		if(bonus.forgePotion > 0)
		{
			Singleton<GameData>.Instance.myLeague.forgePotion += bonus.forgePotion;
			UM.instance.onEvent("GotConsumeProp","forgePotion");
		}
		Singleton<GameData>.Instance.myLeague.cash += bonus.cash;
	}
}
