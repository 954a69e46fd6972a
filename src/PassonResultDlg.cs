/*
 * Shows a result summary: init picks the localized potion line from usePotion and displays the xp
 * and mind xp strings as given. OK calls onClose, then destroys the dialog.
 */
using UnityEngine;

public class PassonResultDlg : DlgBase {

    public UILabel potionText;
    public UILabel xpText;
    public UILabel mindXpText;

    public void init(bool usePotion, string xp_add, string mindXp_add)
    {
        if (usePotion)
        {
            potionText.text = Localization.Localize("UsePotion");
        }
        else
        {
            potionText.text = Localization.Localize("UnUsePotion");
        }

        xpText.text = xp_add;
        mindXpText.text = mindXp_add;
    }

    public void onOkBtnClicked()
    {
        onClose();
        Destroy(this.gameObject);
    }
}
