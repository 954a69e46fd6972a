/*
 * Displays one owned equipment item in a list: its name, level, price, rarity icon, equipped
 * marker and icon, plus check marks that follow the inherited isSelected state. Clicking the cell
 * toggles selection through tryToSelect or tryToUnselect, and the selection overrides switch the
 * check sprites. The forge and icon buttons pass the item to the enclosing EquipListDlg or to a
 * preview dialog.
 */
using UnityEngine;

public class EquipDetailCell : DetailCell {

	public SysFontText name;
	public SysFontText lv;
	public SysFontText price;
	public UISprite rareSp;
	public GameObject equipedState;
	public UISprite equipIcon;
	public UISprite equipIcon_bg;
	public UISprite equipIcon_border;

	public UISprite selectCheckSprite;
	public UISprite sellCheckSprite;
	
	public Equip equip;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public override void OnIn(object data){
		equip = (Equip)data;
		name.Text = equip.name;
		name.FontColor = Common.getTextColor(equip.rare);
		lv.Text = string.Empty + equip.forgeLv;
		price.Text = string.Empty+ equip.price;
		rareSp.spriteName = "Icon_Rare_" + equip.rare.ToString();
		// The equipped marker and both check sprites are optional and null-checked, so the cell
		// works on layouts that lack them.
		if(equipedState != null)
		{
			if(equip.isEquiped == true)
				equipedState.SetActive(true);
			else
				equipedState.SetActive(false);
		}
		
		// Both check marks are reset from isSelected here, so they match the item's selection
		// whenever the cell is filled.
		if(selectCheckSprite != null)
			selectCheckSprite.enabled = isSelected;
		
		if(sellCheckSprite != null)
			sellCheckSprite.enabled = isSelected;
		
		equipIcon.spriteName = equip.getIconName();
		equipIcon.MakePixelPerfect();
		equipIcon_bg.spriteName = "Rare_bg_" + equip.rare;
		equipIcon_border.color = Common.getBorderColor(equip.rare);
	}
	
	public override void OnOut(){
	}
	
	public void OnBtnForgeClicked()
	{
		Debug.Log("Clicked On...." + name.Text);
		
		EquipListDlg dlg = NGUITools.FindInParents<EquipListDlg>(gameObject);
		dlg.OnBtnForgeClicked(equip);
	}

	public void OnEquipIconClicked()
	{
		PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(equip);
		dlg.onClose = delegate() {
		};
	}
	
	public void cellClicked()
	{
		Debug.Log(name.Text	+ " cellClicked");
		
		if(isSelected == true)
		{
			tryToUnselect();
		}
		else
		{
			tryToSelect();
		}
	}
	
	//cell common status
	public override void OnSelected()
	{
		Debug.Log(name.Text	+ " OnSelected");
		
		if(selectCheckSprite != null)
			selectCheckSprite.enabled = true;
		
		if(sellCheckSprite != null)
			sellCheckSprite.enabled = true;
	}
	
	public override void OnUnselected()
	{
		Debug.Log(name.Text	+ " OnUnselected");
		
		if(selectCheckSprite != null)
			selectCheckSprite.enabled = false;
		
		if(sellCheckSprite != null)
			sellCheckSprite.enabled = false;
	}
	
	/// <summary>
	/// A refusal only logs and leaves the check marks as they were.
	/// </summary>
	public override void OnSelectForbided()
	{
		Debug.Log(name.Text	+ " OnSelectForbided");
	}
	
	/// <summary>
	/// Being kicked clears both check marks, as OnUnselected does.
	/// </summary>
	public override void OnKicked()
	{
		Debug.Log(name.Text	+ " OnKicked");
		
		if(selectCheckSprite != null)
			selectCheckSprite.enabled = false;
		
		if(sellCheckSprite != null)
			sellCheckSprite.enabled = false;
	}
}
