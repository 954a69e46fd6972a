/*
 * Shows a confirmation of a practice result for one character. Init writes the name, avatar and
 * practice potion count, then the old and new base values, the practice limits, and coloured
 * differences. Accept shows CommonMask, runs onAccept and destroys the dialog; cancel runs onClose
 * and destroys it.
 */
using UnityEngine;

public class PracticeConfirmDlg : DlgBase 
{
	public PrimaryAttributesModel oldAttributes;
	public PrimaryAttributesModel newAttributes;
	
	public UILabel practicePotionCount;
	public UILabel nameText;
	public UISprite avatarSp; 
	public UISprite avatarBgBorderSp; 
	
	public VoidDelegate onAccept;
	
	// add +-
	public UILabel addHp;
	public UILabel addSp;
	public UILabel addAtk;
	public UILabel addDef;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void init(Character newchar, Character oldchar)
	{
		nameText.text = oldchar.name;
		nameText.color = Common.getTextColor(oldchar.rare);
		
		practicePotionCount.text = Singleton<GameData>.Instance.myLeague.practicePotion.ToString();
		
		avatarSp.spriteName = "c" + oldchar.typeid;
		avatarBgBorderSp.color = Common.getBorderColor(oldchar.rare);
		
		// Each stat's difference is written with NGUI colour markup: new 120 and old 100 gives
		// "[3366CC]+20[-]", 90 against 100 gives "[CC3300]-10[-]", and an equal value leaves the
		// label empty. The minus sign comes from the number itself.
		int add = newchar.baseHp - oldchar.baseHp;
		if (add > 0)
		{
			addHp.text = "[3366CC]+" + add + "[-]";
		}
		else if (add < 0)
		{
			addHp.text = "[CC3300]" + add + "[-]";
		}
		else
		{
			addHp.text = string.Empty;
		}
		
		add = newchar.baseAtk - oldchar.baseAtk;
		if (add > 0)
		{
			addAtk.text = "[3366CC]+" + add + "[-]";
		}
		else if (add < 0)
		{
			addAtk.text = "[CC3300]" + add + "[-]";
		}
		else
		{
			addAtk.text = string.Empty;
		}
		
		add = newchar.baseDef - oldchar.baseDef;
		if (add > 0)
		{
			addDef.text = "[3366CC]+" + add + "[-]";
		}
		else if (add < 0)
		{
			addDef.text = "[CC3300]" + add + "[-]";
		}
		else
		{
			addDef.text = string.Empty;
		}
		
		add = newchar.baseSp - oldchar.baseSp;
		if (add > 0)
		{
			addSp.text = "[3366CC]+" + add + "[-]";
		}
		else if (add < 0)
		{
			addSp.text = "[CC3300]" + add + "[-]";
		}
		else
		{
			addSp.text = string.Empty;
		}
		
		oldAttributes.setAttributesData(oldchar.baseHp.ToString(), oldchar.baseSp.ToString(), oldchar.baseAtk.ToString(), oldchar.baseDef.ToString());
		newAttributes.setAttributesData(newchar.baseHp.ToString(), newchar.baseSp.ToString(), newchar.baseAtk.ToString(), newchar.baseDef.ToString());
		
		// The curPra values go into the limit labels of each column.
		oldAttributes.setLimitAttributes(oldchar.curPraHp, oldchar.curPraSp, oldchar.curPraAtk, oldchar.curPraDef);
		newAttributes.setLimitAttributes(newchar.curPraHp, newchar.curPraSp, newchar.curPraAtk, newchar.curPraDef);
		
	}
	
	public void onCancelBtnClicked()
	{
		onClose();
		hide();
	}
	
	/// <summary>
	/// CommonMask is shown here but is not hidden by this dialog.
	/// </summary>
	public void onAcceptBtnClicked()
	{
		CommonMask.show();
		onAccept();
		hide();
	}
	
	public void hide()
	{
		Destroy(gameObject);	
	}
	
	/// <summary>
	/// Left empty, so the back button does nothing here.
	/// </summary>
	public override void OnBtnBackClicked ()
	{
	}
}
