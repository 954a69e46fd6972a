/*
 * Cell for one trump in a list that supports selection. OnIn fills the name, level, rarity, price
 * and icon, and copies the typeid into itemID. The optional fields are null-checked, so a prefab
 * may omit them. cellClicked toggles selection through the base tryToSelect/tryToUnselect. The
 * selection overrides then show or hide checkSprite. Fuse forwards the trump to the enclosing
 * TrumpListDlg, and the icon opens a preview.
 */
using UnityEngine;

public class TrumpDetailCell : DetailCell {
	
	public SysFontText name;
	
	public SysFontText level;
	
	public UISprite rareSp;
	
	public SysFontText skillPower;
	
	public SysFontText skillType;
	
	public SysFontText aoe;
	
	public UISprite checkSprite;
	
	public UISprite trumpIcon;

	public UISprite trumpBg;

	public UISprite trumpIcon_border;
	
	public GameObject equipState;
	
	public SysFontText price;
	
	public UIButton fuseButton;
	
	public string itemID;
	
	public Trump trump;
	
	void Start () {
		
	}
	
	
	void Update () {
	
	}
	
	public override void OnIn (object data)
	{	
		trump = (Trump)data;
		
		name.Text = trump.name;
		name.FontColor = Common.getTextColor(trump.rare);
		level.Text =  ""+trump.xplevel;
		rareSp.spriteName = "Icon_Rare_"+trump.rare;
		if(equipState != null)
		{
			if(trump.isEquiped)
			{
				equipState.SetActive(true);
			}
			else
			{
				equipState.SetActive(false);
			}
		}
		
		if(skillPower != null)
		{
			skillPower.Text = ""+trump.skillPower;
		}
		
		if(skillType != null)
		{
			// A passive skill shows its localized type plus the extra description in brackets. If
			// that description is null, the label keeps its previous text.
			if(trump.skillType == Trump.SkillType.PASSIVE)
			{
				if(trump.skillAddDesc != null)
				skillType.Text = Localization.Localize(""+trump.skillType) +"("+trump.skillAddDesc+")";
			}else{
			skillType.Text = Localization.Localize(""+trump.skillType);
			}
			
		}

		if(aoe != null)
		{
			aoe.Text = Localization.Localize(""+trump.aoe);
		}
		
		price.Text = ""+trump.price;
		
		if(checkSprite != null)
		{
			// The check mark reflects the current selection state each time the cell is filled.
			checkSprite.enabled = isSelected;
		}
		
		
		
		string iconName = trump.getIconName();
		
		
		trumpIcon.spriteName = iconName; 
		trumpIcon.MakePixelPerfect();
		
		itemID = trump.typeid;

		trumpBg.spriteName = "Rare_bg_" + trump.rare;
		trumpIcon_border.color = Common.getBorderColor(trump.rare);
	}

	public override void OnOut()
	{
		
	}
	
	public void OnBtnFuseClicked(){
		Debug.Log("clicked on :"+trump.name);
		TrumpListDlg mainDlg = NGUITools.FindInParents<TrumpListDlg>(gameObject);
		mainDlg.OnFuseButtonClicked(trump);
	}
	
	public void OnTrumpIconClicked(){
		PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(trump);
		dlg.onClose = delegate(){
		
		};
	}
	
	public void cellClicked()
	{
		Debug.Log(name.Text+" cellClicked");
		// isSelected comes from DetailCell; the base class decides whether the request succeeds,
		// then calls one of the overrides below.
		if(isSelected)
		{
			tryToUnselect(); 
		}
		else
		{
		  	tryToSelect();
		}
	}
	
	public override void OnSelected ()
	{
		Debug.Log(name.Text+" OnSelected");
		// Unlike OnIn, the selection overrides use checkSprite without a null check, so selectable
		// prefabs must assign it.
		checkSprite.enabled = true;
	}	

	public override void OnUnselected ()
	{
		Debug.Log(name.Text+" OnSelected");
		checkSprite.enabled = false;
	}
	
	public override void OnSelectForbided ()
	{
		Debug.Log(name.Text+" OnSelectForbided");
	}
	
	/// <summary>
	/// A kicked cell loses its check mark exactly as an unselected one does.
	/// </summary>
	public override void OnKicked ()
	{
		Debug.Log(name.Text+" OnKicked");
		
		checkSprite.enabled = false;
	}
}
