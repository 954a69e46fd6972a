/*
 * Confirms the sale of a list of equipment, showing the coin and the four crystal amounts it
 * earns. init computes both from StaticData and hides each crystal row whose amount is zero,
 * moving the materials block to suit. OK sends the items' seq values to the server; on success the
 * returned crystals are added to the league and the sold items removed from its equipment table.
 * isDirty tells EquipSellDlg whether OK was pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipSellConfirmDlg : DlgBase 
{
	public UILabel coinText;
	public UILabel purpleCrystalText;
	public UILabel blueCrystalText;
	public UILabel greenCrystalText;
	public UILabel grayCrystalText;
	public List<Equip> equipsSell;
	public GameObject matsObj;

	private EquipClips ec;
	public bool isDirty = false;

	public void init(List<Equip> equipsSell)
	{
		this.equipsSell = equipsSell;
		ec = StaticData.getSellEarn(equipsSell);
		int coin = StaticData.getSellCoin(equipsSell);


		this.coinText.text = coin.ToString();
		this.grayCrystalText.text = ec.e1.ToString();
		this.greenCrystalText.text = ec.e2.ToString();
		this.blueCrystalText.text = ec.e3.ToString();
		this.purpleCrystalText.text = ec.e4.ToString();

		// The parent of each label is the whole crystal row, so a zero amount hides its icon as
		// well as its number.
		this.grayCrystalText.transform.parent.gameObject.SetActive(!(ec.e1 == 0));
		this.greenCrystalText.transform.parent.gameObject.SetActive(!(ec.e2 == 0));
		this.blueCrystalText.transform.parent.gameObject.SetActive(!(ec.e3 == 0));
		this.purpleCrystalText.transform.parent.gameObject.SetActive(!(ec.e4 == 0));

		// With gray empty and green present in one of the listed combinations, the block moves to
		// y 47.42; for example e1 0, e2 5, e3 2, e4 0 matches the second line. Combinations not
		// listed in any of the three tests keep the current position.
		if (ec.e1 == 0 && ec.e2 != 0 && ec.e3 == 0 && ec.e4 == 0
		    || ec.e1 == 0 && ec.e2 != 0 && ec.e3 != 0 && ec.e4 == 0
		    || ec.e1 == 0 && ec.e2 != 0 && ec.e3 != 0 && ec.e4 != 0)
		{
			this.matsObj.transform.localPosition = new Vector3(0f, 47.42f, 0f);
		}
		if (ec.e1 == 0 && ec.e2 == 0 && ec.e3 != 0 && ec.e4 == 0
		    || ec.e1 == 0 && ec.e2 == 0 && ec.e3 != 0 && ec.e4 != 0)
		{
			this.matsObj.transform.localPosition = new Vector3(0f, 107.44f, 0f);
		}
		if (ec.e1 == 0 && ec.e2 == 0 && ec.e3 == 0 && ec.e4 != 0)
		{
			this.matsObj.transform.localPosition = new Vector3(0f, 167f, 0f);
		}
	}

	void Update()
	{

	}

	public void OnBtnOkClicked()
	{
		CommonMask.show();
		// Builds a bracketed comma list of seq values; for seqs 12 and 15 it goes "[", "[12",
		// "[12,", "[12,15", then "[12,15]".
		string uids = string.Empty;
		foreach (Equip equip in this.equipsSell)
		{
			if (uids != string.Empty)
			{
				uids += ",";
			}
			else
			{
				uids += "[";
			}
			uids += equip.seq;
		}
		uids += "]";
		new EquipSellCommand(Account.instance.uid, uids, delegate(Hashtable t) {
			if (t["earn"] != null)
			{
				// The amounts credited come from the server response, not the estimate shown by
				// init, and an event is sent for each crystal type that changed.
				EquipClips ec = t["earn"] as EquipClips;
				if (ec.e1 != 0)
				{
					Singleton<GameData>.Instance.myLeague.equipClips.e1 += ec.e1;
					UM.instance.onEvent( "GotConsumeProp", EquipClips.getNameByType( "1" ));
				}
				if (ec.e2 != 0)
				{
					Singleton<GameData>.Instance.myLeague.equipClips.e2 += ec.e2;
					UM.instance.onEvent( "GotConsumeProp", EquipClips.getNameByType( "2" ));
				}
				if (ec.e3 != 0)
				{
					Singleton<GameData>.Instance.myLeague.equipClips.e3 += ec.e3;
					UM.instance.onEvent( "GotConsumeProp", EquipClips.getNameByType( "3" ));
				}
				if (ec.e4 != 0)
				{
					Singleton<GameData>.Instance.myLeague.equipClips.e4 += ec.e4;
					UM.instance.onEvent( "GotConsumeProp", EquipClips.getNameByType( "4" ));
				}
			}
			foreach (Equip equip in this.equipsSell)
			{
				// Sold items are removed from the league's equipment table by uid, so lists
				// rebuilt from it afterwards no longer show them.
				Singleton<GameData>.Instance.myLeague.equipHashtable.Remove(equip.uid);	
			}
			this.onClose();
			CommonMask.hide();
		}, delegate(string err_code, string err_msg, Hashtable data)
		{
			// On failure the dialog still closes and the mask is hidden, leaving league data
			// unchanged.
			this.onClose();
			CommonMask.hide();
		}).excute();
		// Set once OK is pressed; cancel leaves it false, which EquipSellDlg's onClose handler
		// reads to decide whether to report a sale.
		isDirty = true;

		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void OnBtnCancleClicked()
	{
		this.onClose();
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
