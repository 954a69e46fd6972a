/*
 * Shows the outcome of a forge by comparing an equip's forge level before and after. The level
 * change picks a failure label or one of two success labels, and the old and new levels and powers
 * are written to their labels.
 */
using UnityEngine;

public class ForgeResultDlg : DlgBase {
		public string equipSorce;
		public UILabel requiredCoins;
		public UILabel degree1Lab;
		public UILabel degree2Lab;
		public UILabel defeatLab;
		public UILabel lastLv;
		public UILabel curLv;
		public UILabel lastPower;
		public UILabel curPower;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public void init(Equip oldEquip,Equip newEquip){
				int dLv =  newEquip.forgeLv - oldEquip.forgeLv;
				// A dLv below 1 counts as failure and hides the new level and power rows. Exactly
				// 1 shows degree1Lab, and 2 or more, e.g. 4 to 6, shows degree2Lab.
				if (dLv < 1) {
						degree2Lab.active = false;
						degree1Lab.active = false;
						defeatLab.active = true;
						curLv.transform.parent.gameObject.SetActive(false);
						curPower.transform.parent.gameObject.SetActive(false);
				}else if(dLv == 1){
						defeatLab.active = false;
						degree1Lab.active = true;
						degree2Lab.active = false;
				}else{
						defeatLab.active = false;
						degree2Lab.active = true;
						degree1Lab.active = false;
				}

		lastLv.text = oldEquip.forgeLv.ToString();
		curLv.text = newEquip.forgeLv.ToString();
		lastPower.text = oldEquip.power.ToString();
		curPower.text = newEquip.power.ToString();
		}

		public void hide(){
				Destroy(gameObject);
		}
}
