/*
 * Asks the player to spend cash: init shows the amount and disables OK when it is more than the
 * league's cash. OK runs okDelegate and No runs onClose, and both destroy the dialog.
 */
using UnityEngine;

public class MissionCostCashPromptDlg : DlgBase
{

    public delegate void OkDelegate();

    public UILabel cashValue;

    public OkDelegate okDelegate;

    public UIImageButton okBtn;

    public void init(int cashValue)
    {
        this.cashValue.text = "" + cashValue;

        if(cashValue > Singleton<GameData>.Instance.myLeague.cash)
        {
            okBtn.isEnabled = false;
        }
    }

    void Update()
    {

    }

    public void OnBtnOkClicked()
    {
        okDelegate();
        Destroy(this.gameObject);
    }

    public void OnBtnNoClicked()
    {
        onClose();
        Destroy(this.gameObject);
    }
}
