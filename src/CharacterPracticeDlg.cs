/*
 * Lets the player train one character's base stats, paying with either a practice potion or cash.
 * init loads the current base stats from the server and shows them. A practice request returns a
 * newly rolled character, which PracticeConfirmDlg shows beside the old one, and the player's
 * choice is sent back with PracticeConfirmCommand. Resource labels are refreshed from GameData
 * every frame. init must run before practice, since both commands send the stored character.
 */
using UnityEngine;
using System.Collections;

public class CharacterPracticeDlg : DlgBase 
{
	public delegate void VoidDelegate();
	
	public PrimaryAttributesModel attributesModel;
	
	public UILabel curCashText;
	
	public UILabel curCoinText;	
	
	public UILabel nameText;
	
	public UICheckbox byPracticePotion;
	
	public UICheckbox byCash;
	
	public UICheckbox curPracticeMode;

	public UISprite avatarSp;
	
	public UISprite avatarBgBorderSp;
	
	public UILabel practicePotionText;
	
	public UIImageButton practiceBtn;
	
	public UILabel limitHp;
	public UILabel limitDef;
	public UILabel limitAtk;
	public UILabel limitSp;

	/// <summary>
	/// Set by the two checkbox handlers; false means potion mode, which is the starting state.
	/// </summary>
	bool isByCash = false; 
	
	private Character character;
	
	
	// Use this for initialization
	void Start () 
	{
		
		curPracticeMode = byPracticePotion;
		if(Singleton<GameData>.Instance.myLeague.practicePotion<=0)
		{
			practiceBtn.isEnabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		refreshResources();
	}

	public void init(Character c)
	{
		CommonMask.show();
	
		character = c;
	
		// The reply's numbers are unboxed as double and truncated to int, so a stat sent as any
		// other type makes the cast throw. The mask is hidden on either outcome.
		new LoadCharBaseCommand(Account.instance.uid,character,
		                           (Hashtable t)=>{						
									Hashtable recData = t["result"] as Hashtable;
									Hashtable charBase = recData["char"] as Hashtable;
									character.baseHp = (int)((double)charBase["hp"]);
									character.baseAtk = (int)((double)charBase["atk"]);	
									character.baseSp = (int)((double)charBase["sp"]);
									character.baseDef = (int)((double)charBase["def"]);
									showCharInfo(character);
			                        CommonMask.hide();
			
		},(string err_code, string err_msg, Hashtable data) => {
			CommonMask.hide();
			return;
		}).excute();
		}
		
		public void showCharInfo(Character c)
		{		
			nameText.text = c.name;
			nameText.color = Common.getTextColor(c.rare);
			
			attributesModel.setAttributesData(c.baseHp.ToString(), c.baseSp.ToString(), c.baseAtk.ToString(), c.baseDef.ToString());
		
			avatarSp.spriteName = "c"+ c.typeid.ToString();
			avatarBgBorderSp.color = Common.getBorderColor(c.rare);
			
			curCashText.text = Singleton<GameData>.Instance.myLeague.cash.ToString();
		
			curCoinText.text = Singleton<GameData>.Instance.myLeague.coins.ToString();
		
			practicePotionText.text = Singleton<GameData>.Instance.myLeague.practicePotion.ToString();
			
			// The bracketed values show the character's current practice figure for each stat.
			limitHp.text = "("+c.curPraHp.ToString()+")";
			limitDef.text = "("+c.curPraDef.ToString()+")";
			limitAtk.text = "("+c.curPraAtk.ToString()+")";
			limitSp.text = "("+c.curPraSp.ToString()+")";
			

		}

	public void onCancelBtnClicked()
	{	
		OnBtnBackClicked();
	}
	
	public void onPracticeBtnClicked()
	{
		CommonMask.show();
		
		// The mode letter sent to the server is "b" for cash and "a" for potion.
		new PracticeCommand(Account.instance.uid,character,isByCash?"b":"a",
			                (Hashtable t)=>{
			
			Character newchar =  t["newchar"] as Character ;
			showConfirm(newchar);
			
			CommonMask.hide();
			
			// Checked after the reply, so a potion spent by this request can leave the button
			// disabled; cash mode never disables it.
			if(!isByCash && Singleton<GameData>.Instance.myLeague.practicePotion<=0)
			{
				practiceBtn.isEnabled = false;
			}
			
		},(string err_code, string err_msg, Hashtable data) => {
			CommonMask.hide();
			return;
		}).excute();
	}
	
	void showConfirm(Character newchar)
	{
		PracticeConfirmDlg dlg = DlgManager.instance.showPracticeConfirmDlg(newchar,character);
		// Closing without accepting sends the confirm command with false, and nothing is done with
		// the reply.
		dlg.onClose = () => 
		{
			new PracticeConfirmCommand(Account.instance.uid,character,false,
				(Hashtable t)=>{				
				return;	
			},(string err_code, string err_msg, Hashtable data) => {
				return;
			}).excute();	
		};
		
		dlg.onAccept = () =>
		{
			// Accepting sends true. Once the server replies, the new base stats are copied into
			// the held character, and the stats and bracketed practice values are redrawn from the
			// new character.
			new PracticeConfirmCommand(Account.instance.uid,character,true,
			                           (Hashtable t)=>{
							CommonMask.hide();
							character.baseHp = newchar.baseHp ;
							character.baseAtk = newchar.baseAtk ;
							character.baseDef = newchar.baseDef ;
							character.baseSp = newchar.baseSp ;
							attributesModel.setAttributesData(newchar.baseHp.ToString(), newchar.baseSp.ToString(), newchar.baseAtk.ToString(), newchar.baseDef.ToString());
							limitHp.text = "("+newchar.curPraHp.ToString()+")";
							limitDef.text = "("+newchar.curPraDef.ToString()+")";
							limitAtk.text = "("+newchar.curPraAtk.ToString()+")";
							limitSp.text = "("+newchar.curPraSp.ToString()+")";
							
							Debug.LogError("char bsp 2:"+character.baseSp+"  curSp:"+character.currentSp);
							
						},(string err_code, string err_msg, Hashtable data) => {
							CommonMask.hide();
							return;
						}).excute();
			
		};
	}
	
	public void onPracticeByPotion()
	{
		isByCash = false;
		// Switching back to potions enables the button only while at least one potion is held.
		practiceBtn.isEnabled = Singleton<GameData>.Instance.myLeague.practicePotion > 0;
		Debug.Log(isByCash);
	}
	
	public void onPracticeByCash()
	{
		isByCash = true;
		practiceBtn.isEnabled = true;
		Debug.Log(isByCash);
	}
	
	/// <summary>
	/// Called from Update every frame, so cash, coins or potions that change elsewhere show here
	/// without a reload.
	/// </summary>
	void refreshResources()
	{
		curCashText.text = Singleton<GameData>.Instance.myLeague.cash.ToString();
		
		curCoinText.text = Singleton<GameData>.Instance.myLeague.coins.ToString();
		
		practicePotionText.text = Singleton<GameData>.Instance.myLeague.practicePotion.ToString();
	}
}
