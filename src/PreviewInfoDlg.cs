/*
 * Fills one shared preview panel with the stats, text, rarity icon and card image of a character,
 * trump, trump clip, equipment or equipment clip, either from an owned instance or from its
 * definition, where the Def variants show level 1 and hide the price. Each init method first
 * toggles which attribute groups are visible and then writes the shared name, desc, price and
 * rareSprite widgets, so the panel shows the layout of the last call. init stores a BattleBonus
 * that initCharData later reads, so it has to run first if mind bonuses should change the
 * character view. Each call that loads a card image unloads the previous texture first.
 * OnBackClicked closes through onClose and destroys the dialog.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class PreviewInfoDlg : DlgBase
{
	public GameObject charAttributeObj;
	public GameObject attributeObj;
	public GameObject ET_AttributeObj;
	public GameObject charMindAddObj;
	public GameObject cardTextureObj;
	public GameObject trump_AttributeObj;
	public GameObject equip_AttributeObj;

	public UILabel name;
	public UILabel lv;

	public UILabel xpLv;	
	public UILabel hp;
	public UILabel atk;
	public UILabel def;
	public UILabel sp;	

	public UILabel mindLv;

	public UILabel power;
	public GameObject trumpPowerObj;
	public UISprite powerSprite;
	public GameObject powerLabel;

	public UILabel skillEffect1;
	public UISprite skillEffect1_sprite;
	
	public UILabel skillEffect2;
	public UISprite skillEffect2_sprite;

	public UILabel skillAdd;
	public UISprite skillAdd_sprite;
	
	public UILabel skillAdd1;
	public UISprite skillAdd1_sprite;

	public UILabel skillAdd2;
	public UISprite skillAdd2_sprite;

	public UISprite trumpSkill;
	
	public UILabel desc;
	public UILabel desc_skill;
	public UILabel price;

	public UISprite rareSprite;
	public UITexture cardTexture;
	/// <summary>
	/// bonus is set by init and read only by initCharData, where it picks between the plain stat
	/// view and the mind-bonus view; tempBonus is created fresh by init.
	/// </summary>
	private BattleBonus bonus, tempBonus;
	
	public ProgressBar lvBar;		
	public ProgressBar mindLvBar;

	public UISprite equipClipsSprite;

	/// <summary>
	/// Stores the battle bonus for later initCharData calls; a null bonus makes initCharData show
	/// the plain stats.
	/// </summary>
	public void init(BattleBonus bonus)
	{
		this.bonus = bonus;
		tempBonus = new BattleBonus();
	}

	/// <summary>
	/// Shows a character definition at its starting state: level 1, initial stats, empty bars and
	/// no price.
	/// </summary>
	public void initCharDefData(CharDef c)
	{	
		ET_AttributeObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(false);
		
		xpLv.text = "1";
		hp.text = "" + c.initHp;
		atk.text = "" + c.initAtk;
		def.text = "" + c.initDef;
		sp.text = "" + c.initSp;
		
		mindLv.text = "1";			
		// The bars start empty against fixed maxima of 80 and 200, shown as 0/80 and 0/200,
		// instead of reading level data as initCharData does.
		lvBar.updateBar(0, 0, 80, "0" + "/" + 80);
		mindLvBar.updateBar(0, 0, 200, "0" + "/" + 200);
		
		name.text = "" + c.name;
		name.color = Common.getTextColor(c.rare);
		desc.text = c.desc;
		price.transform.parent.gameObject.SetActive(false);

		rareSprite.spriteName = "Icon_Rare_" + c.rare.ToString();

		string str = "cards_chars/C" + c.typeid;

		// The previous card texture is unloaded before the new one replaces it, so repeated
		// previews release the image they no longer show.
		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;
		// Scales the card to a fixed height of 884 while keeping the image's aspect ratio, using
		// integer division; for example a 512 by 1024 texture gets width 442. The texture must
		// exist at the path, since t is used without a null check.
		cardTexture.transform.localScale = new Vector3(
		t.width * 884 / t.height,
		884,1);

	}

	/// <summary>
	/// Shows an owned character; when the stored bonus has a mind entry for this type, the stat
	/// block is swapped for the mind-bonus block and the stat labels and bars are left untouched.
	/// </summary>
	public void initCharData(Character c)
	{	
		ET_AttributeObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(false);
		if (bonus != null && bonus.charMind[c.typeid] != null)
		{
			charAttributeObj.SetActive(false);
			charMindAddObj.SetActive(true);
		}
		else{
			charAttributeObj.SetActive(true);
			charMindAddObj.SetActive(false);

			xpLv.text = "" + c.xpLv;
			hp.text = "" + c.currentHp;
			atk.text = "" + c.currentAtk;
			def.text = "" + c.currentDef;
			sp.text = "" + c.currentSp;
		
			mindLv.text = "" + c.mindLv;
			
			LevelData ld = StaticData.getCharXpLvData(c.xp);
			// Bars show progress within the current level: xp minus the level's minimum, over the
			// level's span, so xp 150 in a level spanning 100 to 300 shows 50/200.
			lvBar.updateBar(Mathf.FloorToInt(c.xp - ld.thisLvMin), 0, ld.thisLvMax - ld.thisLvMin, Mathf.FloorToInt(c.xp - ld.thisLvMin) + "/" + (ld.thisLvMax - ld.thisLvMin));
		
			// The mind bar uses the same within-level arithmetic on c.mind with mind level data.
			LevelData mld = StaticData.getCharMindLvData(c.mind);			
			mindLvBar.updateBar(Mathf.FloorToInt(c.mind - mld.thisLvMin),0 ,mld.thisLvMax - mld.thisLvMin,Mathf.FloorToInt(c.mind - mld.thisLvMin) + "/" + (mld.thisLvMax - mld.thisLvMin));
		}
		name.text = "" + c.name;
		name.color = Common.getTextColor(c.rare);
		desc.text = c.desc;
		price.text = "" + c.price;

		rareSprite.spriteName = "Icon_Rare_" + c.rare.ToString();

		string str = "cards_chars/C" + c.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;
		cardTexture.transform.localScale = new Vector3(
		t.width * 884 / t.height,
		884,1);
	}
	/// <summary>
	/// Shows a trump clip with only its name, suffixed with the localized Clip word, and its card
	/// image; attributeObj is hidden and the ET_AttributeObj group shown, with no stats filled in.
	/// </summary>
	public void initTrumpClipData(TrumpClip trumpClip)
	{
		name.text = trumpClip.name + Localization.Localize("Clip");

		string str = "cards_trumps/t_" + trumpClip.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;
		
		attributeObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(false);
		ET_AttributeObj.gameObject.SetActive(true);
		
	}
	/// <summary>
	/// Shows an owned trump: the trump attribute group, level, skill target icon, description and
	/// skill bonuses scaled by its level.
	/// </summary>
	public void initTrumpData(Trump trump)
	{		
		ET_AttributeObj.SetActive(true);
		charAttributeObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(false);
		charMindAddObj.SetActive(false);
		trump_AttributeObj.SetActive(true);
		equip_AttributeObj.SetActive(false);
	
		name.text = trump.name;
		name.color = Common.getTextColor(trump.rare);
		lv.text = "" + trump.xplevel;

		// Passive skills use the Passive icon; active ones pick an icon by area, and an area other
		// than the three listed keeps the icon from the previous preview.
		if (trump.skillType == Trump.SkillType.PASSIVE)
			trumpSkill.spriteName = "Passive";
		else
		{
			if (trump.aoe == Trump.AOE.SELF_ALL)
				trumpSkill.spriteName = "SelfGroup";
	        if (trump.aoe == Trump.AOE.OPPONENT_SINGLE)
	        	trumpSkill.spriteName = "EnemySingle";
	        if (trump.aoe == Trump.AOE.OPPONENT_ALL)
	        	trumpSkill.spriteName = "EnemyGroup";
		}

		desc.text = trump.desc;
		desc_skill.text = trump.def.desc_skill;
		price.text = "" + trump.price;

		rareSprite.spriteName = "Icon_Rare_" + trump.rare.ToString();

		string str = "cards_trumps/t_" + trump.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;		

		// With a skill_add table the power row is replaced by one or two bonus rows; without one,
		// only the power row shows.
		if (trump.def.skill_add != null)
		{
			trumpPowerObj.SetActive(false);

			// A single entry shows one row whose icon follows its key (hp, atk, def or sp); a key
			// outside these keeps the previous icon.
			if (trump.def.skill_add.Count == 1)
			{
				skillAdd2.transform.parent.gameObject.SetActive(false);
				skillAdd.transform.parent.gameObject.SetActive(true);

				foreach (DictionaryEntry entry in trump.def.skill_add)
				{
					string key = entry.Key as string;
					// The stored fraction is shown as a percentage times the trump level, e.g. 0.5
					// at level 2 gives +100%.
					skillAdd.text = "+" + (System.Convert.ToSingle(entry.Value) * 100 * trump.xplevel) + "%";
					switch(key)
					{
						case "hp":
							skillAdd_sprite.spriteName = "Icon_17";
							break;
						case "atk":
							skillAdd_sprite.spriteName = "Icon_16";
							break;
						case "def":
							skillAdd_sprite.spriteName = "Icon_18";
							break;
						case "sp":
							skillAdd_sprite.spriteName = "Icon_15";
							break;
					}
				}
			}
			else
			{
				// Any other count, including an empty table, shows the two-row layout, which reads
				// only the atk and def entries; a missing key reads as null, which
				// Convert.ToSingle turns into 0, so that row shows +0%.
				skillAdd2.transform.parent.gameObject.SetActive(true);
				skillAdd.transform.parent.gameObject.SetActive(false);
				
				skillAdd1_sprite.spriteName = "Icon_16";
				skillAdd2_sprite.spriteName = "Icon_18";
				
				Hashtable table = trump.def.skill_add;
				
				skillAdd1.text = "+" + (System.Convert.ToSingle(table["atk"]) * 100 * trump.xplevel) + "%";
				skillAdd2.text = "+" + (System.Convert.ToSingle(table["def"]) * 100 * trump.xplevel) + "%";
			}
		}
		else
		{
			trumpPowerObj.SetActive(true);
			skillAdd2.transform.parent.gameObject.SetActive(false);
			skillAdd.transform.parent.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Same layout as initTrumpData but for a trump definition: the level is fixed at 1, the price
	/// is hidden and skill bonuses are not scaled by level.
	/// </summary>
	public void initTrumpDefData(TrumpDef trump)
	{		
		ET_AttributeObj.SetActive(true);
		charAttributeObj.SetActive(false);		
		equipClipsSprite.gameObject.SetActive(false);
		charMindAddObj.SetActive(false);
		trump_AttributeObj.SetActive(true);
		equip_AttributeObj.SetActive(false);

		name.text = trump.name;
		name.color = Common.getTextColor(trump.rare);
		if (trump.skillType == Trump.SkillType.PASSIVE)
			trumpSkill.spriteName = "Passive";
		else
		{			
			if (trump.aoe == Trump.AOE.SELF_ALL)
				trumpSkill.spriteName = "SelfGroup";
	        if (trump.aoe == Trump.AOE.OPPONENT_SINGLE)
	        	trumpSkill.spriteName = "EnemySingle";
	        if (trump.aoe == Trump.AOE.OPPONENT_ALL)
	        	trumpSkill.spriteName = "EnemyGroup";
		}
		
		price.transform.parent.gameObject.SetActive(false);
		desc.text = trump.desc;
		desc_skill.text = trump.desc_skill;

		rareSprite.spriteName = "Icon_Rare_" + trump.rare.ToString();

		string str = "cards_trumps/t_" + trump.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;	
		
		lv.text = "1";
		
		if (trump.skill_add != null)
		{
			trumpPowerObj.SetActive(false);

			if (trump.skill_add.Count == 1)
			{
				skillAdd2.transform.parent.gameObject.SetActive(false);
				skillAdd.transform.parent.gameObject.SetActive(true);

				foreach (DictionaryEntry entry in trump.skill_add)
				{
					string key = entry.Key as string;
					// Here the percentage is the raw fraction times 100, so 0.5 shows +50%,
					// matching a level-1 trump.
					skillAdd.text = "+" + (System.Convert.ToSingle(entry.Value) * 100) + "%";
					switch(key)
					{
						case "hp":
							skillAdd_sprite.spriteName = "Icon_17";
							break;
						case "atk":
							skillAdd_sprite.spriteName = "Icon_16";
							break;
						case "def":
							skillAdd_sprite.spriteName = "Icon_18";
							break;
						case "sp":
							skillAdd_sprite.spriteName = "Icon_15";
							break;
					}
				}
			}
			else
			{
				skillAdd2.transform.parent.gameObject.SetActive(true);
				skillAdd.transform.parent.gameObject.SetActive(false);
				
				skillAdd1_sprite.spriteName = "Icon_16";
				skillAdd2_sprite.spriteName = "Icon_18";
				
				Hashtable table = trump.skill_add;
				
				skillAdd1.text = "+" + (System.Convert.ToSingle(table["atk"]) * 100) + "%";
				skillAdd2.text = "+" + (System.Convert.ToSingle(table["def"]) * 100) + "%";
			}
		}
		else
		{
			trumpPowerObj.SetActive(true);
			skillAdd2.transform.parent.gameObject.SetActive(false);
			skillAdd.transform.parent.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Shows an equipment clip as a coloured crystal sprite in place of the card image and
	/// attribute block.
	/// </summary>
	public void initEquipClipsData(EquipClips equipClips)
	{
		attributeObj.SetActive(false);
		cardTextureObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(true);
		
		// The checks run in order and each non-zero field overwrites the one before, so the last
		// non-zero field wins: e2 and e4 both set shows the purple crystal with e4_name, and all
		// zero leaves sprite and name unchanged.
		if(equipClips.e1 != 0)
		{
			equipClipsSprite.spriteName = "crystal_gray";
			name.text = EquipClips.e1_name;
		}
		if(equipClips.e2 != 0)
		{
			equipClipsSprite.spriteName = "crystal_green";
			name.text = EquipClips.e2_name;
		}
		if(equipClips.e3 != 0)
		{
			equipClipsSprite.spriteName = "crystal_blue";
			name.text = EquipClips.e3_name;
		}
		if(equipClips.e4 != 0)
		{
			equipClipsSprite.spriteName = "crystal_purple";
			name.text = EquipClips.e4_name;
		}
	}
	/// <summary>
	/// Shows an owned equipment: forge level, power with an icon chosen by its use, up to two skill
	/// lines and the card image.
	/// </summary>
	public void initEquipData(Equip c)
	{
		ET_AttributeObj.SetActive(true);
		charAttributeObj.SetActive(false);
		equipClipsSprite.gameObject.SetActive(false);
		charMindAddObj.SetActive(false);
		trump_AttributeObj.SetActive(false);
		equip_AttributeObj.SetActive(true);

		name.text = "" + c.name;
		name.color = Common.getTextColor(c.rare);
		name.effectStyle = UILabel.Effect.None;
		lv.text = "" + c.forgeLv;
		power.text = "+" + c.power;
		
		// powerLabel is hidden and powerSprite shown, so the power value is read against the use
		// icon.
		powerLabel.SetActive(false);
		powerSprite.gameObject.SetActive(true);
		skillEffect1.transform.parent.gameObject.SetActive(true);
		
		// A use other than weapon, armor or amulet keeps the previous icon.
		switch(c.use)
		{
			case Equip.Use.WEAPON:
				powerSprite.spriteName = "Icon_16";
				break;
			case Equip.Use.ARMOR:
				powerSprite.spriteName = "Icon_18";
				break;
			case Equip.Use.AMULET:
				powerSprite.spriteName = "Icon_17";
				break;
		}
				
		// The skill text is matched against localized stat words and every check runs, so a string
		// containing several words takes the icon of the last match; the shown text drops the
		// first two characters. If no word matches, the label keeps its previous text.
		if(c.skill1 != null)
		{						
			skillEffect1_sprite.gameObject.SetActive(true);
			
			if (c.skill1.Contains(Localization.Localize("Attack")))
			{
				skillEffect1_sprite.spriteName = "Icon_16";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Defense")))
			{
				skillEffect1_sprite.spriteName = "Icon_18";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Hp")))
			{
				skillEffect1_sprite.spriteName = "Icon_17";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Sprite")))
			{
				skillEffect1_sprite.spriteName = "Icon_15";	
				skillEffect1.text = c.skill1.Substring(2);
			}
		}
		else
		{
			skillEffect1_sprite.gameObject.SetActive(false);	
			skillEffect1.gameObject.SetActive(false);
		}

		if(c.skill2 != null)
		{						
			skillEffect2_sprite.gameObject.SetActive(true);

			if (c.skill2.Contains(Localization.Localize("Attack")))
			{
				skillEffect2_sprite.spriteName = "Icon_16";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Defense")))
			{
				skillEffect2_sprite.spriteName = "Icon_18";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Hp")))
			{
				skillEffect2_sprite.spriteName = "Icon_17";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Sprite")))
			{
				skillEffect2_sprite.spriteName = "Icon_15";	
				skillEffect2.text = c.skill2.Substring(2);
			}
		}
		else
		{
			skillEffect2_sprite.gameObject.SetActive(false);
			skillEffect2.gameObject.SetActive(false);
		}

		// The skill block is moved to one of three fixed heights depending on which skills exist;
		// with neither skill it keeps its last position.
		if(c.skill1 != null && c.skill2 != null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -182f, 0f);
		}
		if(c.skill1 == null && c.skill2 != null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -147.3f, 0f);
		}
		if(c.skill1 != null && c.skill2 == null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -208.8f, 0f);
		}
		desc.text = c.desc;
		price.text = "" + c.price;

		rareSprite.spriteName = "Icon_Rare_" + c.rare.ToString();

		string str = "cards_equips/e_" + c.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;
	}
	/// <summary>
	/// Same as initEquipData but for an equipment definition, with level 1, initial power and no
	/// price; the use is derived from the numeric typeid.
	/// </summary>
	public void initEquipDefData(EquipDef c)
	{
		ET_AttributeObj.SetActive(true);
		charAttributeObj.SetActive(false);	
		equipClipsSprite.gameObject.SetActive(false);
		charMindAddObj.SetActive(false);
		trump_AttributeObj.SetActive(false);
		equip_AttributeObj.SetActive(true);
		
		name.text = "" + c.name;
		name.color = Common.getTextColor(c.rare);
		name.effectStyle = UILabel.Effect.None;
		lv.text = "1";
		power.text = "+" + c.initialPower;
		
		powerLabel.SetActive(false);
		powerSprite.gameObject.SetActive(true);
		skillEffect1.transform.parent.gameObject.SetActive(true);
		
		Equip.Use use = Equip.Use.NONE;	
		// typeid must parse as an integer: up to 25 is a weapon, 26 to 1025 is armor and anything
		// higher is an amulet, so 500 gives armor. The NONE default is always overwritten.
		if(int.Parse(c.typeid) <= 25)
		{
			use = Equip.Use.WEAPON;	
		}
		else if(int.Parse(c.typeid) <= 1025)
		{
			use = Equip.Use.ARMOR;	
		}
		else
		{
			use = Equip.Use.AMULET;	
		}
		
		switch(use)
		{
			case Equip.Use.WEAPON:
				powerSprite.spriteName = "Icon_16";
				break;
			case Equip.Use.ARMOR:
				powerSprite.spriteName = "Icon_18";
				break;
			case Equip.Use.AMULET:
				powerSprite.spriteName = "Icon_17";
				break;
		}
				
		if(c.skill1 != null)
		{						
			skillEffect1_sprite.gameObject.SetActive(true);
			
			if (c.skill1.Contains(Localization.Localize("Attack")))
			{
				skillEffect1_sprite.spriteName = "Icon_16";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Defense")))
			{
				skillEffect1_sprite.spriteName = "Icon_18";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Hp")))
			{
				skillEffect1_sprite.spriteName = "Icon_17";	
				skillEffect1.text = c.skill1.Substring(2);
			}
			if (c.skill1.Contains(Localization.Localize("Sprite")))
			{
				skillEffect1_sprite.spriteName = "Icon_15";	
				skillEffect1.text = c.skill1.Substring(2);
			}
		}
		else
		{
			skillEffect1_sprite.gameObject.SetActive(false);	
			skillEffect1.gameObject.SetActive(false);
		}

		if(c.skill2 != null)
		{						
			skillEffect2_sprite.gameObject.SetActive(true);

			if (c.skill2.Contains(Localization.Localize("Attack")))
			{
				skillEffect2_sprite.spriteName = "Icon_16";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Defense")))
			{
				skillEffect2_sprite.spriteName = "Icon_18";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Hp")))
			{
				skillEffect2_sprite.spriteName = "Icon_17";	
				skillEffect2.text = c.skill2.Substring(2);
			}
			if (c.skill2.Contains(Localization.Localize("Sprite")))
			{
				skillEffect2_sprite.spriteName = "Icon_15";	
				skillEffect2.text = c.skill2.Substring(2);
			}
		}
		else
		{
			skillEffect2_sprite.gameObject.SetActive(false);
			skillEffect2.gameObject.SetActive(false);
		}

		if(c.skill1 != null && c.skill2 != null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -182f, 0f);
		}
		if(c.skill1 == null && c.skill2 != null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -147.3f, 0f);
		}
		if(c.skill1 != null && c.skill2 == null)
		{
			skillEffect1.transform.parent.localPosition = new Vector3(0f, -208.8f, 0f);
		}
		
		desc.text = c.desc;
		price.transform.parent.gameObject.SetActive(false);

		rareSprite.spriteName = "Icon_Rare_" + c.rare.ToString();

		string str = "cards_equips/e_" + c.typeid;

		Resources.UnloadAsset(cardTexture.mainTexture);
		Texture2D t = Resources.Load(str) as Texture2D;
		cardTexture.mainTexture = t;
	}
	
	/// <summary>
	/// Coroutine that yields once for the given number of seconds and does nothing after.
	/// </summary>
	IEnumerator waitForSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}

	/// <summary>
	/// Runs the base close handler before destroying the dialog object.
	/// </summary>
	public void OnBackClicked()
	{
		onClose();
		Destroy(gameObject);
	}
}
