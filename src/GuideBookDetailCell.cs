/*
 * Collection-book cell for one character, trump or equip definition. OnIn shows the name in its
 * rarity colour for owned definitions, and a yellow "?" otherwise, switching between ownedObj and
 * emptyObj. The icon, rarity background and border are set in both cases. OnIconClicked opens a
 * preview only for owned entries.
 */
using UnityEngine;

public class GuideBookDetailCell : DetailCell {
	
	public UISprite icon;
	
	public UISprite icon_bg;
	
	public UISprite icon_border;
	
	public UILabel name;
	
	/// <summary>
	/// Stored by OnIn and read by OnIconClicked, so a click relies on OnIn having run first.
	/// </summary>
	private GuideBookItem item;
	
	public UISprite etIcon;

	public UISprite charIcon;
	
	public GameObject ownedObj;
	public GameObject emptyObj;

	public override void OnIn(object data)
	{
		item = (GuideBookItem)data;
		
		if(item.type == GuideBookItem.Type.Char)
		{
			if(item.charDef.isOwned){
				emptyObj.SetActive(false);
				ownedObj.SetActive(true);
				name.text = item.charDef.name;
				name.color = Common.getTextColor(item.charDef.rare);
			}else{
				emptyObj.SetActive(true);
				ownedObj.SetActive(false);
				name.text = "?";
				name.color = Color.yellow;
			}
			// The icon and rarity frame are filled even for unowned entries; only the name and the
			// owned/empty objects differ.
			icon.atlas = charIcon.atlas;
			icon.spriteName = "c"+item.charDef.typeid;
			icon_bg.spriteName = "Rare_bg_"+item.charDef.rare;
			icon_border.color = Common.getBorderColor(item.charDef.rare);
		}
		
		if(item.type == GuideBookItem.Type.Trump)
		{
			if(item.trumpDef.isOwned){
				emptyObj.SetActive(false);
				ownedObj.SetActive(true);
				name.text = item.trumpDef.name;
				name.color = Common.getTextColor(item.trumpDef.rare);
			}else{
				emptyObj.SetActive(true);
				ownedObj.SetActive(false);
				name.text = "?";
				name.color = Color.yellow;
			}
			icon.atlas = etIcon.atlas;
			icon.spriteName = Trump.getIconName(item.trumpDef.typeid);
			icon_bg.spriteName = "Rare_bg_"+item.trumpDef.rare;
			icon_border.color = Common.getBorderColor(item.trumpDef.rare);
		}
		
		if(item.type == GuideBookItem.Type.Equip)
		{
			if(item.equipDef.isOwned){
				emptyObj.SetActive(false);
				ownedObj.SetActive(true);
				name.text = item.equipDef.name;
				name.color = Common.getTextColor(item.equipDef.rare);
			}else{
				emptyObj.SetActive(true);
				ownedObj.SetActive(false);
				name.text = "?";
				name.color = Color.yellow;
			}
			icon.atlas = etIcon.atlas;
			icon.spriteName = Equip.getIconName(item.equipDef.typeid);
			icon_bg.spriteName = "Rare_bg_"+item.equipDef.rare;
			icon_border.color = Common.getBorderColor(item.equipDef.rare);
		}
	}
	
	/// <summary>
	/// The cell holds nothing that needs releasing when it leaves view.
	/// </summary>
	public override void OnOut(){
		
	}
	
	public void OnIconClicked()
	{
		if(item.type == GuideBookItem.Type.Char)
		{
			// Clicking an unowned entry does nothing.
			if(item.charDef.isOwned){
			PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(item.charDef);
			dlg.onClose = delegate(){
				
			};
				
			}
		}
		
		if(item.type == GuideBookItem.Type.Trump)
		{
			if(item.trumpDef.isOwned){
			PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(item.trumpDef);
			dlg.onClose = delegate(){
				
			};
			}
		}
		
		if(item.type == GuideBookItem.Type.Equip)
		{
			if(item.equipDef.isOwned){
			PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(item.equipDef);
			dlg.onClose = delegate(){
				
			};
			}
		}
	
		
		
	}
	
}
