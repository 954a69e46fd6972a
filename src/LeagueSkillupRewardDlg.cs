/*
 * Shows the level, cash and coin numbers passed to init; OK calls the owner's onClose, then
 * destroys the dialog.
 */
using UnityEngine;

public class LeagueSkillupRewardDlg : DlgBase {
    public UILabel lv;
    public UILabel coin;
    public UILabel cash;

    public void init(int lv, int cash, int coin)
    {
        this.lv.text = "" + lv;
        this.cash.text = "" + cash;
        this.coin.text = "" + coin;
    }

    public void onOkBtnClicked()
	  {
        onClose();
        Destroy(this.gameObject);
    }
}
