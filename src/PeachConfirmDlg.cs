/*
 * Confirmation dialog whose only button calls onClose, then destroys the dialog.
 */
using UnityEngine;

public class PeachConfirmDlg : DlgBase {

    public void onOkBtnClicked()
    {
        onClose();
        Destroy(this.gameObject);
    }
}
