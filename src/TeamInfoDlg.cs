/*
 * Runs the team info dialog: a TeamBar picks one Character, and the card area shows its stats, xp
 * and mind progress, card art, three trump slots and three equipment slots. init, the layout
 * dialog's close and the info dialog's close all rebuild or refresh the bar from GameData's team,
 * fall back to index 0 when nothing is selected, and redraw. Clicking an empty slot opens a select
 * dialog, and clicking a filled one opens an info dialog. Choosing an item first sends a wear-off
 * command for its earlier owner, then a wear-on EquipCommand for the current character, with
 * CommonMask shown until the reply. The slot handlers index into currentEquips and currentTrumps,
 * which showCharacterInfo fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamInfoDlg : DlgBase
{
	public TeamBar teamBar;

	public UILabel cNameText;

	public UILabel cValueText;

	public UILabel cLvText;

	public UISprite cRareSp;

	public UILabel cHpText;

	public UILabel cSpText;

	public UILabel cAtkText;

	public UILabel cDefText;
	
	public UITexture cardTexture;
	
	public ProgressBar charLvBar;

    public ProgressBar mindLvBar;

    public UILabel mindText;

	/// <summary>
	/// Slot widgets for slots 0 to 2. showCharacterInfo and showWhiteArea read the first three
	/// entries of both lists, so each list needs at least three.
	/// </summary>
	public List<Thumbnail> equips = new List<Thumbnail>();

	public List<Thumbnail> trumps = new List<Thumbnail>();

	/// <summary>
	/// Index 0 is weapon, 1 is armor and 2 is amulet, with null for an empty slot.
	/// showCharacterInfo rebuilds it on each redraw, and showWhiteArea clears it.
	/// </summary>
	public List<Equip> currentEquips = new List<Equip>();

	/// <summary>
	/// Holds one entry per element of the character's trumpsUidList, null where that uid is null.
	/// </summary>
	public List<Trump> currentTrumps = new List<Trump>();

	public Character currentCharacter = null;

	/// <summary>
	/// Copied from teamBar's selected index each time the selection or team changes.
	/// </summary>
	private int curSelectedIndex = 0;

	public GameObject cardInfo;

	private void Start()
	{
	}

	public void init()
	{
		List<Character> team = Singleton<GameData>.Instance.myLeague.team;
		teamBar.init(team, OnCharacterBarClicked);
		refreshCurrentCharacter();
		updateView(currentCharacter);
	}

	/// <summary>
	/// If the bar has no selection, this selects index 0 and reads again. That can still be null
	/// for an empty slot, and updateView then shows the blank area.
	/// </summary>
	private void refreshCurrentCharacter()
	{
		currentCharacter = teamBar.getSelected();
		curSelectedIndex = teamBar.getSelectedIndex();
		if (currentCharacter == null)
		{
			teamBar.setSelectedIndex(0);
			currentCharacter = teamBar.getSelected();
		}
	}

	private void Update()
	{
		
	}

	public void UpdateView(Character c)
	{
		updateView(c);
	}

	public void onLayOutBtnClick()
	{
		TeamLayoutDlg teamLayoutDlg = DlgManager.instance.showTeamLayoutDlg();
		teamLayoutDlg.init(Singleton<GameData>.Instance.myLeague.team);
		// After the layout dialog closes, the bar is rebuilt from the possibly reordered team, the
		// selection is reread, and this dialog is shown again from the default direction.
		teamLayoutDlg.onClose = delegate
		{
			List<Character> team = Singleton<GameData>.Instance.myLeague.team;
			teamBar.init(team, OnCharacterBarClicked);
			refreshCurrentCharacter();
			updateView(currentCharacter);
			showByMoveFrom(Direction.DEFUALT);
		};
	}

	private void OnCharacterBarClicked(Character character)
	{
		currentCharacter = character;
		curSelectedIndex = teamBar.getSelectedIndex();
		updateView(currentCharacter);
	}

	private void updateView(Character character)
	{
		if (character == null)
		{
			showWhiteArea();
        }
        else
        {
            showCharacterInfo(character);  
        }
		
	}

	public void onEquip0Clicked()
	{
		onEquipClicked(0);
	}

	public void onEquip1Clicked()
	{
		onEquipClicked(1);
	}

	public void onEquip2Clicked()
	{
		onEquipClicked(2);
	}

	public void onTrump0Clicked()
	{
        // Of the six slot handlers, only this one plays the button click sound.
        SoundManager.getInstance().playEffect(SoundManager.Effects.Button_Click.ToString());
		onTrumpClicked(0);
	}

	public void onTrump1Clicked()
	{
		onTrumpClicked(1);
	}

	public void onTrump2Clicked()
	{
		onTrumpClicked(2);
	}

	public void onEquipClicked(int index)
	{
		Debug.Log("onEquipClicked:" + index);
		EquipInfoDlg equipInfoDlg = null;
		EquipSelectDlg equipSelectDlg = null;
		// The three cases differ only in the Equip.Use passed to the select dialog. An index
		// outside 0 to 2 opens nothing, both dialog variables stay null, and no callbacks are
		// attached.
		switch (index)
		{
		case 0:
			Debug.Log("Weapon");
			if (currentEquips[index] == null)
			{
				equipSelectDlg = DlgManager.instance.ShowEquipSelectDlg(null, Equip.Use.WEAPON, EquipSelectDlg.TitleType.Select);
			}
			else
			{
				equipInfoDlg = DlgManager.instance.ShowEquipInfoDlg(currentEquips[index], currentCharacter);
			}
			break;
		case 1:
			Debug.Log("ARMOR");
			if (currentEquips[index] == null)
			{
				equipSelectDlg = DlgManager.instance.ShowEquipSelectDlg(null, Equip.Use.ARMOR, EquipSelectDlg.TitleType.Select);
			}
			else
			{
				equipInfoDlg = DlgManager.instance.ShowEquipInfoDlg(currentEquips[index], currentCharacter);
			}
			break;
		case 2:
			Debug.Log("AMULET");
			if (currentEquips[index] == null)
			{
				equipSelectDlg = DlgManager.instance.ShowEquipSelectDlg(null, Equip.Use.AMULET, EquipSelectDlg.TitleType.Select);
			}
			else
			{
				equipInfoDlg = DlgManager.instance.ShowEquipInfoDlg(currentEquips[index], currentCharacter);
			}
			break;
		}
		if (equipInfoDlg != null)
		{
			equipInfoDlg.onClose = delegate
			{
			};
			// onWearOffEquip is called before the wear-on command without waiting for its reply,
			// so both commands go out back to back. The view redraws only when the wear-on
			// succeeds, and an error just hides the mask.
			equipInfoDlg.onChangeEquip = delegate(Equip newEquip)
			{
				if (newEquip != null)
				{
					CommonMask.show();
					onWearOffEquip(newEquip);
					new EquipCommand(Account.instance.uid, currentCharacter, newEquip, null, -1, EquipCommand.Wear.On, delegate(Hashtable t)
					{
						updateView(currentCharacter);
						CommonMask.hide();
					}, delegate(string err_code, string err_msg, Hashtable data)
					{
						CommonMask.hide();
					}).excute();
				}
			};
		}
		if (equipSelectDlg != null)
		{
			equipSelectDlg.onClose = delegate
			{
			};
			equipSelectDlg.onEquipSelectDlgClose = delegate(Equip equipSelect)
			{
				if (equipSelect != null)
				{
					Debug.Log("equip select: " + equipSelect.uid);
					CommonMask.show();
					onWearOffEquip(equipSelect);
					new EquipCommand(Account.instance.uid, currentCharacter, equipSelect, null, -1, EquipCommand.Wear.On, delegate(Hashtable t)
					{
						updateView(currentCharacter);
						CommonMask.hide();
					}, delegate(string err_code, string err_msg, Hashtable data)
					{
						CommonMask.hide();
					}).excute();
				}
			};
		}
	}

	public void onTrumpClicked(int index)
	{
		Debug.Log("onTrumpClicked:" + index);
		TrumpSelectDlg trumpSelectDlg = null;
		TrumpInfoDlg trumpInfoDlg = null;
		// A null entry opens the select dialog in CHANGE mode with the character's trump uid list.
		// A filled entry opens the info dialog for that slot index.
		if (currentTrumps[index] == null)
		{
			trumpSelectDlg = DlgManager.instance.ShowTrumpSelectDlg(currentCharacter.trumpsUidList, TrumpSelectDlg.FunctionType.CHANGE);
			trumpSelectDlg.onSelectDlgClose = delegate(List<Trump> selected)
			{
				// Only the first selected trump is used. If it already belongs to the current
				// character, the mask is hidden and nothing is sent. Otherwise it is taken off its
				// earlier owner and put on at this slot index.
				if (selected != null && selected[0] != null)
				{
					CommonMask.show();
					Character trumpChar = selected[0].getTrumpChar();
					if (trumpChar == currentCharacter)
					{
						CommonMask.hide();
					}
					else
					{
						onWearOffTrump(selected[0]);
						new EquipCommand(Account.instance.uid, currentCharacter, null, selected[0], index, EquipCommand.Wear.On, delegate(Hashtable t)
						{
							updateView(currentCharacter);
							CommonMask.hide();
						}, delegate(string err_code, string err_msg, Hashtable data)
						{
							CommonMask.hide();
						}).excute();
					}
				}
			};
			trumpSelectDlg.onClose = delegate
			{
			};
		}
		else
		{
			trumpInfoDlg = DlgManager.instance.ShowTrumpInfoDlg(currentTrumps[index], currentCharacter, index);
			trumpInfoDlg.onClose = delegate
			{
			};
			// Same flow as the select callback above, for a trump picked from the info dialog of a
			// filled slot.
			trumpInfoDlg.onChangeTrump = delegate(Trump newTrump)
			{
				if (newTrump != null)
				{
					CommonMask.show();
					Character trumpChar = newTrump.getTrumpChar();
					if (trumpChar == currentCharacter)
					{
						CommonMask.hide();
					}
					else
					{
						onWearOffTrump(newTrump);
						new EquipCommand(Account.instance.uid, currentCharacter, null, newTrump, index, EquipCommand.Wear.On, delegate(Hashtable t)
						{
							updateView(currentCharacter);
							CommonMask.hide();
						}, delegate(string err_code, string err_msg, Hashtable data)
						{
							CommonMask.hide();
						}).excute();
					}
				}
			};
		}
	}

    /// <summary>
    /// 卡片点击
    /// </summary>
	public void onCenterCardClicked()
	{
		// With a character selected, its info dialog opens. On close the grid data is refreshed in
		// place through teamBar.grid.setData rather than teamBar.init, and the selection is
		// reread. With no character, the slot is empty and the character picker opens instead.
		if (currentCharacter != null)
		{
			CharacterInfoDlg characterInfoDlg = DlgManager.instance.ShowCharacterInfoDlg(currentCharacter);
			characterInfoDlg.onClose = delegate
			{
				List<Character> team = Singleton<GameData>.Instance.myLeague.team;
				teamBar.grid.setData(team);
				refreshCurrentCharacter();
				updateView(currentCharacter);
			};
		}
		else
		{
			CharacterSingleSelectDlg characterSingleSelectDlg = DlgManager.instance.ShowCharacterSingleSelectDlg(Singleton<GameData>.Instance.myLeague.team);
			characterSingleSelectDlg.onCharacterSingleSelectDlgClose = onCharacterSingleSelectDlgClose;
			characterSingleSelectDlg.onClose = delegate
			{
			};
		}
	}

	public void onCharacterSingleSelectDlgClose(Character character)
	{
		// Writes the chosen character, null included, into a copy of the team at the bar's
		// selected index, then sends that copy. No mask is shown around this command.
		List<Character> characterList = new List<Character>(Singleton<GameData>.Instance.myLeague.team);
		characterList[teamBar.getSelectedIndex()] = character;
		new ConfteamCommand(Account.instance.uid, characterList, character, delegate(Hashtable t)
		{
			// On success the bar is rebuilt from the sent list, and curSelectedIndex is set to the
			// list's last index (4 for five slots). On error nothing changes.
			currentCharacter = character;
			teamBar.init(characterList, OnCharacterBarClicked);
			curSelectedIndex = characterList.Count - 1;
			updateView(currentCharacter);
		}, delegate(string err_code, string err_msg, Hashtable data)
		{
		}).excute();
	}

    /// <summary>
    /// 显示角色
    /// </summary>
    /// <param name="character"></param>
	private void showCharacterInfo(Character character)
	{   
        cardInfo.SetActive(true);
		currentCharacter = character;
		cNameText.text = character.name;
		cNameText.color = Common.getTextColor(character.rare);
		cNameText.effectStyle = UILabel.Effect.None;
		cRareSp.active = true;
		cRareSp.spriteName = "Icon_Rare_" + character.rare;
		cLvText.text = string.Empty + character.xpLv;
		cHpText.text = string.Empty + character.currentHp;
		cSpText.text = string.Empty + character.currentSp;
		cAtkText.text = string.Empty + character.currentAtk;
		cDefText.text = string.Empty + character.currentDef;
	    cValueText.text = character.price.ToString();
        mindText.text = character.mindLv.ToString();

		// The bars show progress within the current level. With xp 150 in a level from 100 to 300,
		// the bar gets value 50 of max 200 and the text 50/200. Mind uses the same scheme with its
		// own level table.
		LevelData xpLvData = StaticData.getCharXpLvData(character.xp);
		charLvBar.updateBar(Mathf.FloorToInt(character.xp - xpLvData.thisLvMin), 0, xpLvData.thisLvMax - xpLvData.thisLvMin, Mathf.FloorToInt(character.xp - xpLvData.thisLvMin) + "/" + (xpLvData.thisLvMax - xpLvData.thisLvMin));
        LevelData mindLvData = StaticData.getCharMindLvData(character.mind);
        mindLvBar.updateBar(Mathf.FloorToInt(character.mind - mindLvData.thisLvMin), 0, mindLvData.thisLvMax - mindLvData.thisLvMin, Mathf.FloorToInt(character.mind - mindLvData.thisLvMin) + "/" + (mindLvData.thisLvMax - mindLvData.thisLvMin));

		cardTexture.active = true;
		string path = "cards_chars/C" + character.typeid;
		// Unloads the previous card texture before loading the new one by typeid. The quad is
		// scaled to a fixed height of 798 with width kept to the image's aspect, so a 512x1024
		// texture gives width 399 under integer division.
		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D texture = Resources.Load(path) as Texture2D;
		cardTexture.mainTexture = texture;
        cardTexture.transform.localScale = new Vector3(texture.width * 798 / texture.height, 798, 1);

        currentTrumps.Clear();
		// Each uid is resolved through the league's trumpHashtable. The thumbnail loop that
		// follows reads indices 0 to 2, so trumpsUidList needs at least three entries.
		foreach (string trumpUid in character.trumpsUidList)
		{    
            if (trumpUid == null)
			{
				currentTrumps.Add(null);
			}
			else
			{
				Trump trump=Singleton<GameData>.Instance.myLeague.trumpHashtable[ trumpUid] as Trump;
				currentTrumps.Add(trump);
			}
		}
		for (int i = 0; i < 3; i++)
		{
			Thumbnail thumbnail = trumps[i];
			if (currentTrumps[i] != null)
			{
				thumbnail.showInfo(currentTrumps[i].getIconName(), currentTrumps[i].name, currentTrumps[i].rare);
				Debug.Log("trump " + currentTrumps[i].uid);
			}
			else
			{
				thumbnail.hideInfo();
			}
		}
		// Always adds exactly three entries in weapon, armor, amulet order, which matches the
		// Equip.Use mapping in onEquipClicked.
		currentEquips.Clear();
		if (character.equipWeaponUid != null)
		{
			currentEquips.Add(Singleton<GameData>.Instance.myLeague.equipHashtable[character.equipWeaponUid] as Equip);
		}
		else
		{
			currentEquips.Add(null);
		}
		if (character.equipArmorUid != null)
		{
            currentEquips.Add(Singleton<GameData>.Instance.myLeague.equipHashtable[ character.equipArmorUid] as Equip);
		}
		else
		{
			currentEquips.Add(null);
		}
		if (character.equipAmuletUid != null)
		{
            currentEquips.Add(Singleton<GameData>.Instance.myLeague.equipHashtable[ character.equipAmuletUid] as Equip);
		}
		else
		{
			currentEquips.Add(null);
		}
		for (int j = 0; j < currentEquips.Count; j++)
		{
			Thumbnail thumbnail = equips[j];
			if (currentEquips[j] != null)
			{
				thumbnail.showInfo(currentEquips[j].getIconName(), currentEquips[j].name, currentEquips[j].rare);
			}
			else
			{
				thumbnail.hideInfo();
			}
		}
	}

	/// <summary>
	/// Hides the card and all six slot thumbnails and leaves both current lists empty.
	/// </summary>
	private void showWhiteArea()
	{
        cardInfo.SetActive(false);
		currentTrumps.Clear();
		for (int i = 0; i < 3; i++)
		{
			trumps[i].hideInfo();
		}
		currentEquips.Clear();
        for (int j = 0; j < 3; j++)
        {
            equips[j].hideInfo();
        }
	}

	private void onWearOffEquip(Equip equip)
	{
		// A wear-off is sent only for an item marked as equipped that has a known owner. Its
		// callbacks ignore both success and error.
		if (equip.isEquiped)
		{
			Character equipChar = equip.getEquipChar();
			if (equipChar != null)
			{
				new EquipCommand(Account.instance.uid, equipChar, equip, null, -1, EquipCommand.Wear.Off, delegate(Hashtable t)
				{
				}, delegate(string err_code, string err_msg, Hashtable data)
				{
				}).excute();
			}
		}
	}

	private void onWearOffTrump(Trump trump)
	{
		if (trump.isEquiped)
		{
			Character trumpChar = trump.getTrumpChar();
			// The trump is taken off at the slot index it reports, so the owner's matching slot is
			// the one freed.
			int trumpIndex = trump.getTrumpIndex();
			if (trumpChar != null)
			{
				new EquipCommand(Account.instance.uid, trumpChar, null, trump, trumpIndex, EquipCommand.Wear.Off, delegate(Hashtable t)
				{
				}, delegate(string err_code, string err_msg, Hashtable data)
				{
				}).excute();
			}
		}
	}
}
