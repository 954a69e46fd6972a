/*
 * Fills one backpack row from a BpackItem built by BpackDlg. It colours the icon border and the
 * name by the rarity word found in the sprite id, and shows the open button only for items whose
 * use is "Open". Opening needs at least one mystery key in GameData: it sends
 * OpenMysteryBoxCommand, rebuilds the parent BpackDlg list, and shows the characters won in a
 * GameBonusDlg. Without a key, a key prompt opens instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BpackCell : DetailCell 
{
	public enum Buttons
	{
		USE,
		OPEN
	}
	
	public SysFontText nameText;
	public SysFontText descText;
	public List<UIButtonMessage> btnList;
	public UISprite avatarSp;
	public UISprite abatarBorder;
	public SysFontText countText;
	public UIButton openBtn;
	
	private BpackItem item;
	
	public UISprite charIcon;
	
	static Dictionary<string ,int> USETYPE = new Dictionary<string, int>
	{
		{"EquipGroup", (int)Buttons.USE},
		{"Characters", (int)Buttons.USE}
	};
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// data must be a BpackItem, or the cast throws. The rarity checks run in order and are not
	/// exclusive, so a sprite id holding several colour words ends with the last match, and one
	/// holding none leaves the border and name colours as they were.
	/// </summary>
	public override void OnIn(object data)
	{
		item = (BpackItem)data;
		
		nameText.Text = item.name;
		descText.Text = item.desc;
		countText.Text = item.count.ToString();
		avatarSp.spriteName = item.spriteId;
		if(item.spriteId.Contains("gray"))
		{	
			abatarBorder.color = Common.getBorderColor(Common.Rare.D);
			nameText.FontColor = Common.getBorderColor(Common.Rare.D);
		}
		if(item.spriteId.Contains("green"))
		{
			abatarBorder.color = Common.getBorderColor(Common.Rare.C);
			nameText.FontColor = Common.getBorderColor(Common.Rare.C);
		}
		if(item.spriteId.Contains("blue"))
		{
			abatarBorder.color = Common.getBorderColor(Common.Rare.B);
			nameText.FontColor = Common.getBorderColor(Common.Rare.B);
		}
		if(item.spriteId.Contains("purple"))
		{
			abatarBorder.color = Common.getBorderColor(Common.Rare.A);
			nameText.FontColor = Common.getBorderColor(Common.Rare.A);
		}
		switch(item.use)
		{
		case "Open":
			openBtn.gameObject.SetActive(true);
			break;
		default:
			openBtn.gameObject.SetActive(false);
			break;
		}
	}
	
	public void toEquipListDlg()
	{
		
	}
	
	public void toCharactersListDlg()
	{
		DlgManager.instance.ShowCharacterListDlg();
		hideDlg();
	}
	
	
	/// <summary>
	/// Only the button at index is shown and given funcname as its message; every other button in
	/// btnList is hidden, so an index past the end of the list hides them all.
	/// </summary>
	void selectButton(int index, string funcname)
	{
		for(int i = 0; i < btnList.Count; ++i)
		{
			if(index == i)
			{
				UIButtonMessage btn = btnList[i];
				btn.functionName = funcname;
				btn.gameObject.SetActive(true);
			}else{
				UIButtonMessage btn = btnList[i];
				btn.gameObject.SetActive(false);
			}
		}
	}
	
	void hideDlg()
	{
		// Looked up by the name Unity gives a cloned prefab; nothing happens if no such dialog is
		// open.
		GameObject dlgObj = GameObject.Find ("BpackDlg(Clone)");
		if(dlgObj != null)
		{
			BpackDlg dlg = dlgObj.GetComponent<BpackDlg>();
			dlg.hideByMoveTo(true,DlgBase.Direction.LEFT);
		}
	}
	
	void showBpackConfirmDlg()
	{
	}

	public void OnOpenBtnClicked()
	{
		if(Singleton<GameData>.Instance.myLeague.mysteryKey > 0)
		{
			CommonMask.show();
			
			OpenMysteryBoxCommand cmd = new OpenMysteryBoxCommand(Account.instance.uid,(Hashtable t) => {
				// Rebuilds the parent list from GameData, so this cell and its siblings are
				// recreated from the current counts before the bonus dialog appears.
				NGUITools.FindInParents<BpackDlg>(gameObject).init();
				CommonMask.hide();
				Hashtable result = t["result"] as Hashtable;
				ActivitiesBonus bonus = ParserActivitiesBonus.parse(result);
				GameBonusDlg dlg =  DlgManager.instance.showGameBonusDlg(settleBonus(bonus), GameBonusDlg.TitleType.SummonSuccess);
				
				dlg.onClose = () => {
					
				};
				
			},(string err_code, string err_msg, Hashtable data) => {
				CommonMask.hide();
			});
			cmd.excute();		
		}else{
			KeyPromptDlg dlg = DlgManager.instance.showKeyPromptDlg();
			
			dlg.onClose = () => {
				
			};
		}	
	}
	
	/// <summary>
	/// Only bonus.characters are converted. Each becomes a Character-type GameBonusItem carrying
	/// its typeid, name, price and experience level; other parts of the bonus are not passed to the
	/// dialog.
	/// </summary>
	List<GameBonusItem> settleBonus(ActivitiesBonus bonus)
	{
		List<GameBonusItem> newbonus = new List<GameBonusItem>();
		foreach(Character c in bonus.characters)
		{
			GameBonusItem item = new GameBonusItem();
			item.typeid = c.typeid;
			item.name = c.name;
			item.price = c.price;
			item.lv = c.xpLv;
			item.type = GameBonusItem.BonusType.Character;
			newbonus.Add(item);
		}		
		return newbonus;
	}
}
