/*
 * Grid cell that renders one game-bonus reward. OnIn casts its data to GameBonusItem and fills the
 * name, level and price, hiding a row whose value is -1. It then picks the atlas, sprite, rarity
 * background and border colour by bonus type. Character, Trump, Equip and TrumpClip read rarity
 * from their definition tables by typeid. EquipClips and Potion use fixed sprites, rarities and a
 * fixed scale.
 */
using UnityEngine;

public class GameBonusDetailCell : DetailCell
{
	
	public UISprite cardIcon;
	
	public UISprite cardIcon_bg;
	
	public UISprite cardIcon_border;
	
	public SysFontText nameText;
	
	public SysFontText lvText;
	
	public SysFontText priceText;
	
	public GameObject isMindObj;
	
	public GameBonusItem item;

	public UISprite charIcon;
	
	public UISprite etIcon;
	
	public UISprite commonIcon;
	
	
	
	public override void OnIn (object data)
	{
		item = (GameBonusItem)data;
		
		nameText.Text = item.name;
		
		// -1 means "no level": the whole parent row is hidden rather than showing a value.
		if(item.lv == -1)
		{
			lvText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			lvText.Text = ""+item.lv;
		}
		
		if(item.price == -1)
		{
			priceText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			priceText.Text = ""+item.price;
		}
		
		if(item.type == GameBonusItem.BonusType.Character)
		{
			
			// A character with isMind shows the marker and also hides the level row, even when a
			// level was set above.
			if(item.isMind)
			{
				isMindObj.SetActive(true);
				lvText.transform.parent.gameObject.SetActive(false);
				
			}
			
			// The shared cardIcon borrows its atlas from a reference sprite per category: charIcon
			// for characters, etIcon for trumps and equips, commonIcon for clips and potions.
			cardIcon.atlas = charIcon.atlas;
			cardIcon.spriteName = "c"+item.typeid;
			cardIcon.MakePixelPerfect();
			
			// Rarity comes from CharDef.all indexed by typeid, so the typeid must be present
			// there. For example, rarity A gives background "Rare_bg_A", the same naming the clip
			// branch writes out.
			cardIcon_bg.spriteName = "Rare_bg_"+((CharDef)CharDef.all[item.typeid]).rare;
			cardIcon_border.color = Common.getBorderColor(((CharDef)CharDef.all[item.typeid]).rare);
		}
		
		if(item.type == GameBonusItem.BonusType.Trump)
		{
			cardIcon.atlas = etIcon.atlas;
			cardIcon.spriteName = Trump.getIconName(item.typeid);
			cardIcon.MakePixelPerfect();
			
			cardIcon_bg.spriteName = "Rare_bg_"+((TrumpDef)TrumpDef.all[item.typeid]).rare;
			cardIcon_border.color = Common.getBorderColor(((TrumpDef)TrumpDef.all[item.typeid]).rare);
		}
		
		if(item.type == GameBonusItem.BonusType.Equip)
		{
			cardIcon.atlas = etIcon.atlas;
			cardIcon.spriteName = Equip.getIconName(item.typeid);
			cardIcon.MakePixelPerfect();
			
			cardIcon_bg.spriteName = "Rare_bg_"+((EquipDef)EquipDef.all[item.typeid]).rare;
			cardIcon_border.color = Common.getBorderColor(((EquipDef)EquipDef.all[item.typeid]).rare);
		}
		
		if(item.type == GameBonusItem.BonusType.EquipClips)
		{
			cardIcon.atlas = commonIcon.atlas;
			
			// Ids "1" to "4" map to gray, green, blue and purple crystals with rarity D, C, B and
			// A. Any other id gets only the atlas switch and the scale below.
			if(item.typeid == "1")
			{
				cardIcon.spriteName = "crystal_gray";
				cardIcon_bg.spriteName = "Rare_bg_D";
				cardIcon_border.color = Common.getBorderColor(Common.Rare.D);
			}
			
			if(item.typeid == "2")
			{
				cardIcon.spriteName = "crystal_green";
				cardIcon_bg.spriteName = "Rare_bg_C";
				cardIcon_border.color = Common.getBorderColor(Common.Rare.C);
			}
			
			if(item.typeid == "3")
			{
				cardIcon.spriteName = "crystal_blue";
				cardIcon_bg.spriteName = "Rare_bg_B";
				cardIcon_border.color = Common.getBorderColor(Common.Rare.B);
			}
			
			if(item.typeid == "4")
			{
				cardIcon.spriteName = "crystal_purple";
				cardIcon_bg.spriteName = "Rare_bg_A";
				cardIcon_border.color = Common.getBorderColor(Common.Rare.A);
			}
			// Clip icons get a fixed scale instead of MakePixelPerfect, so their size does not
			// depend on the sprite.
			cardIcon.transform.localScale = new Vector3(165, 165, 1);
		}

		if(item.type == GameBonusItem.BonusType.TrumpClip)
		{
			cardIcon.atlas = etIcon.atlas;
			cardIcon.spriteName = Trump.getIconName( item.typeid);
			cardIcon.MakePixelPerfect();
			
			cardIcon_bg.spriteName = "Rare_bg_"+((TrumpDef)TrumpDef.all[item.typeid]).rare;
			cardIcon_border.color = Common.getBorderColor(((TrumpDef)TrumpDef.all[item.typeid]).rare);
		}
		
		// The potion branch sets no background sprite, so cardIcon_bg keeps whatever it already
		// showed; the border is fixed at rarity B.
		if(item.type == GameBonusItem.BonusType.Potion)
		{
			cardIcon.atlas = commonIcon.atlas;
			cardIcon.spriteName = "potion_forge";
			cardIcon.transform.localScale = new Vector3(170, 170, 1);
			cardIcon_border.color = Common.getBorderColor(Common.Rare.B);
		}
		
		
	}
}
