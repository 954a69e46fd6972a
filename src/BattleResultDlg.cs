/*
 * Shows the win or lose panel after a battle: init fills stars, coin and xp labels and one row per
 * non-null team member, Start resets the time scale and places the effect, and the buttons either
 * hand back to BattleDlg through onReplay or reload the league before closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleResultDlg : DlgBase
{
	public VoidDelegate onReplay;
	public bool raidClipResult = false;
	public Transform effectTrans;
	
	public List<BattleResultUnit> units = new List<BattleResultUnit>();
	
	public UIButton okBtn;
	public UILabel coin;
	public UILabel xp;
	
	public UISprite Decor_Left;
	public UISprite Decor_Right;
	public UISprite Title;
	
	public GameObject star_1;
	public GameObject star_2;
	public GameObject star_3;
	public GameObject effect;
	
	public Transform ExpTrans;
	public Transform CoinsTrans;
	
	private AudioSource audioSource;
	
	private static Command.ErrorDelegate vm;

	void Start()
	{
		// Playback leaves Time.timeScale at 2.5 or more; this restores normal speed while the
		// dialog is shown.
		Time.timeScale = 1;
		playEffect();
	}
	
	public void init(bool result, BattleBonus battleBonus)
	{
		raidClipResult = result;
		if(result)
		{
			Decor_Left.spriteName = "Icon_Battle_Win_Decor";
			Decor_Right.spriteName = "Icon_Battle_Win_Decor";
			Title.spriteName = "Icon_Battle_Win_Title";
			
			coin.text = "" + battleBonus.coin;
			
			
			star_1.SetActive(false);
			star_2.SetActive(false);
			star_3.SetActive(false);
			
			// Stars are laid out for the count shown: one at x 0, two at -55 and 55, three at
			// -110, 0 and 110; any other count leaves all three hidden.
			switch(battleBonus.stars)
			{
			case 1:
				star_1.SetActive(true);
				star_1.transform.localPosition = new Vector3(0, star_1.transform.localPosition.y, star_1.transform.localPosition.z);
				break;
			case 2:
				star_1.SetActive(true);
				star_2.SetActive(true);
				star_1.transform.localPosition = new Vector3(-55, star_1.transform.localPosition.y, star_1.transform.localPosition.z);
				star_2.transform.localPosition = new Vector3(55, star_2.transform.localPosition.y, star_2.transform.localPosition.z);
				break;
			case 3:
				star_1.SetActive(true);
				star_2.SetActive(true);
				star_3.SetActive(true);
				
				star_1.transform.localPosition = new Vector3(-110, star_1.transform.localPosition.y, star_1.transform.localPosition.z);
				star_2.transform.localPosition = new Vector3(0, star_2.transform.localPosition.y, star_2.transform.localPosition.z);
				star_3.transform.localPosition = new Vector3(110, star_3.transform.localPosition.y, star_3.transform.localPosition.z);
				break;
			}
			
			xp.text = "" + battleBonus.xp;
			
			effect.SetActive(true);
			
			ExpTrans.localPosition = Vector3.zero;
			CoinsTrans.localPosition = Vector3.zero;
		}
		else
		{
			Decor_Left.spriteName = "Icon_Battle_Lose_Decor";
			Decor_Right.spriteName = "Icon_Battle_Lose_Decor";
			Title.spriteName = "Icon_Battle_Lose_Title";
			
			
			coin.text = "" + battleBonus.coin;
			xp.text = "" + battleBonus.xp;
			
			star_1.SetActive(false);
			star_2.SetActive(false);
			star_3.SetActive(false);
			effect.SetActive(false);
			
			// With no stars on a loss, the exp and coin groups are raised by 40.
			ExpTrans.localPosition = new Vector3(0, 40, 0);
			CoinsTrans.localPosition = new Vector3(0, 40, 0);
		}
		
		// Rows follow the non-null members of myLeague.team in order; extra rows are hidden, and
		// members beyond the row count get no row and no xp.
		List<Character> myTeam = Singleton<GameData>.Instance.myLeague.team;
		List<Character> real = new List<Character>();
		foreach(Character c in myTeam)
		{
			if(c != null)
			{
				real.Add(c);
			}
		}
		
		for(int i = 0; i < units.Count; ++i)
		{
			if(i < real.Count)
			{
				units[i].nameText.Text = real[i].name;
				units[i].nameText.FontColor = Common.getTextColor(real[i].rare);
				units[i].iconFrame.color = Common.getBorderColor(real[i].rare);
			
			
				units[i].icon.spriteName = "c" + real[i].typeid;
				units[i].xpUpText.Text = battleBonus.xp.ToString();
				units[i].curLvText.Text = real[i].xpLv.ToString();
				
				// This changes the league's Character object: curLvText reads xpLv before the
				// bonus is added and lvUpText after it.
				real[i].xp += battleBonus.xp; 
				units[i].lvUpText.Text = real[i].xpLv.ToString();
			}
			else
			{
				units[i].gameObject.SetActive(false);
			}
		}
		
		if(result)
		{
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Win.ToString());
		}
		//新手引导
		if(8 == TutorialCenter.getInstance().tutorialStep)
		{
			TutorialCenter.getInstance().GoToStep8();
		}
	}
	
	/// <summary>
	/// Ignored at tutorial step 9; otherwise slides out to the right and calls onReplay, which must
	/// already be set, as BattleDlg.skipBattleRecords does.
	/// </summary>
	public void onReplayClicked()
	{
		if(TutorialCenter.getInstance().tutorialStep == 9)
		{
			return;
		}
		hideByMoveTo(true, DlgBase.Direction.RIGHT);
		onReplay();
	}
	
	//成功失败界面点击
	public void OnBtnOkClicked()
	{
		//先返回到主menu界面
		UIButtonMessage okBtnUIBtnMsg = okBtn.transform.GetComponent<UIButtonMessage>();
		//获取物体的脚本放空
		okBtnUIBtnMsg.functionName = "";
		
		// The cleared functionName blocks repeat clicks while LoadLeagueCommand runs, and the
		// error callback restores it for a retry. On success the mask hides, the main menu
		// returns, onClose runs (BattleDlg re-shows DlgManager's children and goes back), menu
		// music starts and the dialog destroys itself.
		CommonMask.show();
		
		//重新加载用户数据.
		LoadLeagueCommand loadLeague = new LoadLeagueCommand(
			Account.instance.uid,
			delegate(Hashtable t) {
				CommonMask.hide();
				DlgManager.instance.ToggleMainMenuAndServerMsgObj(true);
				onClose();
				//播放主界面的声音
				SoundManager.getInstance().playMusic(SoundManager.Musics.Music_Bg_1.ToString());
				Destroy(gameObject);
			},
			delegate(string err_code, string err_msg, Hashtable data) {
				Debug.LogError("LoadLeagueCommand error");
				CommonMask.hide();
				okBtnUIBtnMsg.functionName = "OnBtnOkClicked";
			} );
		
		loadLeague.excute();
	}
	
	
	public void playEffect()
	{
		if(effectTrans != null)
		{
			// Puts the effect 600 above centre at z -100 and scales it by 100; does nothing
			// without effectTrans.
			effectTrans.localPosition = new Vector3(0, 600, -100);
			effectTrans.localScale = new Vector3(100, 100, 100);
		}
	}
}

public class BattleResultDlgTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BattleResultDlg brDlg = FindObjectOfType(typeof(BattleResultDlg)) as BattleResultDlg;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
