/*
 * Shows a titled random event with two buttons: Go invokes onGO and leaves the dialog open, while
 * OK calls onClose and destroys it.
 */
using UnityEngine;


public class MissionRandomEventDlg : DlgBase
{

    public UILabel title;
    public UILabel desc;

    public DlgBase.VoidDelegate onGO;

    public void init(string title, string desc)
    {
        this.title.text = title;
        this.desc.text = desc;
    }

    void Update()
    {

    }

    public void OnBtnGoClicked()
    {
        onGO();
    }

    public void OnBtnOkClicked()
    {
        onClose();
        Destroy(this.gameObject);
    }
}
