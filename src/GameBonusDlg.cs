/*
 * Shows a list of bonus items in a grid under a title picked from four kinds of result, then
 * closes and destroys itself on OK.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBonusDlg : DlgBase 
{
	public DynamicGrid grid;
	public UILabel titleText;

	public enum TitleType
	{
		MissionBonus,
		SummonSuccess,
		PraySuccess,
		CarpenterSuccess
	}
	
	public void init(List<GameBonusItem> items, TitleType type)
	{
		this.grid.setData(items);
		// The checks are independent, so exactly one matches for a defined type; any other value
		// leaves the title text unchanged.
		if (type == TitleType.MissionBonus)
		{
			this.titleText.text = Localization.Localize("MissionBonus");
		}
		if (type == TitleType.SummonSuccess)
		{
			this.titleText.text = Localization.Localize("SummonSuccess");
		}
		if (type == TitleType.PraySuccess)
		{
			this.titleText.text = Localization.Localize("PraySuccess");
		}
		if (type == TitleType.CarpenterSuccess)
		{
			this.titleText.text = Localization.Localize("CarpenterSuccess");
		}
	}

	private void OnOkBtnClicked()
	{
		this.onClose();
		UnityEngine.Object.Destroy(gameObject);
	}
}
