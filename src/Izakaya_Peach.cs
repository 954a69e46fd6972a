/*
 * Shows a peach activity panel whose button and labels are refreshed every frame from the
 * PeachTimeWindow singleton, and sends a PeachCommand on click. A mask covers the screen while the
 * request runs. On success a confirm dialog opens, and only closing that dialog moves the
 * singleton on to its next time window.
 */
using UnityEngine;
using System.Collections;

public class Izakaya_Peach : MonoBehaviour
{
    public UIImageButton peachImgBtn;
    public UILabel peachRemaindLabel;
    public UILabel peachRemaindTime;

    void Start()
    {
    }

    public void Init()
    {
    }


    void Update()
    {
        // Runs first so that isAvailable and timeString describe this frame.
        Singleton<PeachTimeWindow>.Instance.updateByUI();            
        peachImgBtn.isEnabled = Singleton<PeachTimeWindow>.Instance.isAvailable;
        if (peachImgBtn.isEnabled)
        {// 桃子能用
            peachRemaindLabel.text = Localization.Localize("PeachTimeWindow_in");
            peachRemaindTime.text = Singleton<PeachTimeWindow>.Instance.timeString;
        }
        else
        {
            // 桃子不能用
            peachRemaindLabel.text = Localization.Localize("PeachTimeWindow_notin");
            peachRemaindTime.text = Singleton<PeachTimeWindow>.Instance.timeString;
        }
    }

    void OnPeachBtnClicked()
    {
        Debug.Log("OnPeachBtnClicked");
        CommonMask.show();
        
        new PeachCommand(Account.instance.uid,
           delegate(Hashtable t)
           {
               UM.instance.onEvent("CompleteActivity", "Peach");
               PeachConfirmDlg dlg = DlgManager.instance.showPeachConfirmDlg();
               // The window advances when the dialog closes, not when the request succeeds.
               dlg.onClose = delegate()
               {
                   Singleton<PeachTimeWindow>.Instance.nextTimeWindow();
               };
               CommonMask.hide();
           }, delegate(string err_code, string err_msg, Hashtable data)
           {
               Debug.LogError("show peach error here");
               // The mask is hidden on both the success and error paths.
               CommonMask.hide();
           }).excute();

    }

}
