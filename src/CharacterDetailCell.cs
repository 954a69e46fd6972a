/*
 * Fills one list cell from a Character passed to OnIn: name, level, price, mind level, equipped
 * mark and card icon, with rarity choosing the name colour, rarity sprite, icon background and
 * border colour. Taps on the skill or training button are forwarded, with the shown character, to
 * the nearest CharacterListDlg above the cell. A tap on the icon opens a preview dialog. A tap on
 * the cell toggles selection through the base DetailCell, and the selection overrides show or hide
 * the check sprite.
 */
using UnityEngine;

public class CharacterDetailCell : DetailCell
{
    // Character infos
    public UISprite cardIcon;
    public UISprite cardIcon_bg;
    public UISprite cardIcon_border;
    public SysFontText nameText;
    public SysFontText lvText;
    public UISprite rareSp;
    public SysFontText priceText;
    public SysFontText mindText;
    public GameObject equipState;
    public UISprite checkSprite;

    //Pop dialog infos
    public SysFontText activeOrPassive;
    public SysFontText singleOrGroup;

    //Clickable bubble
    public UIButton btnPasson; //技能按钮
    public UIButton btnPractice; //训练按钮

    public Character charactor;

	/// <summary>
	/// Shared empty close callback, given to every preview dialog opened by OnCharacterIconClicked.
	/// </summary>
	private static DlgBase.VoidDelegate vd = delegate() {			
		return;
	};
  public CharacterDetailCell():base(){}
    public override void OnIn(object data)
    {        
        charactor = (Character)data;
        nameText.Text = charactor.name;
        nameText.FontColor = Common.getTextColor(charactor.rare);
        lvText.Text = "" + charactor.xpLv;
        rareSp.spriteName = "Icon_Rare_" + charactor.rare;
        priceText.Text = "" + charactor.price;
        mindText.Text = "" + charactor.mindLv;

        // The null checks let a cell whose equipState or checkSprite is not assigned still be
        // filled.
        if (equipState != null)
        {
            if (charactor.isEquiped)
            {
                equipState.SetActive(true);
            }
            else
                equipState.SetActive(false);
        }

        if (checkSprite != null)
        {
            // Syncs the check mark with the current selection flag each time data is loaded, not
            // only when selection changes.
            checkSprite.enabled = this.isSelected;
        }

        // The card art sprite is c plus the type id, e.g. typeid 12 gives c12.
        cardIcon.spriteName ="c" + charactor.typeid;
        cardIcon_bg.spriteName = "Rare_bg_" + charactor.rare;
        cardIcon_border.color = Common.getBorderColor(charactor.rare);
    }

    public override void OnOut()
    {
    }

    public void OnBtnPassonClicked()
    {
        Debug.Log("Clicked on....." + nameText.Text);
        NGUITools.FindInParents<CharacterListDlg>(gameObject).OnBtnPassonClicked(charactor);
    }

    public void OnBtnPracticeClicked()
    {
        Debug.Log("Clicked on...." + nameText.Text);
        NGUITools.FindInParents<CharacterListDlg>(gameObject).OnBtnPracticeClicked(charactor);
    }

    public void OnCharacterIconClicked()
    {
		PreviewInfoDlg dlg = DlgManager.instance.showPreviewInfoDlg(charactor);
		dlg.onClose = vd;
	}

    public void cellClicked()
    {
        Debug.Log(nameText.Text + " cellClicked");

        // Toggles selection by asking the base class to unselect a selected cell or select an
        // unselected one.
        if (this.isSelected)
        {
            tryToUnselect();
        }
        else
            tryToSelect();
    }

    public override void OnSelected()
    {
        Debug.Log(nameText.Text + " OnSelected");
        checkSprite.enabled = true;
    }

    public override void OnUnselected()
    {
        Debug.Log(nameText.Text + " OnUnselected");
        checkSprite.enabled = false;
    }

    public override void OnSelectForbided()
    {
        Debug.Log(nameText.Text + " OnSelectForbided");
    }

    public override void OnKicked()
    {
        Debug.Log(nameText.Text + " OnKicked");
        checkSprite.enabled = false;
    }

    public virtual void OnSelectionFull(bool isFull)
    {
    }
}
