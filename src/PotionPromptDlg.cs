/*
 * Shows the potion name passed to init; OK calls onClose, then destroys the dialog.
 */
using UnityEngine;

public class PotionPromptDlg : DlgBase {

    public UILabel potionName;

    public void init(string name)
    {
        potionName.text = name;
    }

    public void onOkBtnClicked()
    {
        onClose();
        Destroy(this.gameObject);
    }
}
