/*
 * Settings dialog whose music and sound buttons mirror and change SoundManager's mute state, with
 * entries for quitting, messages and an Android-side action.
 */
using UnityEngine;

public class SetDlg : DlgBase
{
    public UIButton musicOnBtn;
    public UIButton musicOffBtn;
    public UIButton soundOnBtn;
    public UIButton soundOffBtn;

    void Start()
    {
        // Start reuses the click handlers, so both the buttons and SoundManager match the saved
        // mute flags when the dialog opens.
        if (LocalData.Instance.isMusicMuted == true)
        {
            onMusicOffBtnClicked();
        }
        else
        {
            onMusicOnBtnClicked();
        }

        if (LocalData.Instance.isEffectMuted == true)
        {
            onSoundOffBtnClicked();
        }
        else
        {
            onSoundOnBtnClicked();
        }
    }

    void Update()
    { 
    }

    public void onMusicOnBtnClicked()
    {
        // Each pair shows only the button for the opposite action: with music on, only the off
        // button is visible.
        musicOffBtn.gameObject.SetActive(true);
        musicOnBtn.gameObject.SetActive(false);
        SoundManager.getInstance().muteMusic(false);
    }

    public void onMusicOffBtnClicked()
    {
        musicOffBtn.gameObject.SetActive(false);
        musicOnBtn.gameObject.SetActive(true);
        SoundManager.getInstance().muteMusic(true);
    }

    public void onSoundOnBtnClicked()
    {
        soundOffBtn.gameObject.SetActive(true);
        soundOnBtn.gameObject.SetActive(false);
        SoundManager.getInstance().muteEffect(false);
    }

    public void onSoundOffBtnClicked()
    {
        soundOffBtn.gameObject.SetActive(false);
        soundOnBtn.gameObject.SetActive(true);
        SoundManager.getInstance().muteEffect(true);
    }

    public void OnBtnQuitClicked()
    {
        PromptEvent2Dlg dlg = DlgManager.instance.showPromptEvent2Dlg(Localization.Localize("Quit"),false);
        dlg.onClose = (() => {});
    }

    public void OnBtnMessageClicked()
    {
        hideByActive();
        MessageSystemDlg dlg = DlgManager.instance.ShowMessageDlg();
        // Closing the message dialog clears the dialog stack and opens a fresh settings dialog
        // instead of unhiding this one.
        dlg.onClose = ()=> {
            DlgManager.instance.clearStack();
            DlgManager.instance.ShowSetDlg();
        };
    }

    public void OnBtnEditPwdClicked()
    {
        // Works only on Android, where it calls a method named Open on the current Unity player
        // activity through JNI.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
        jo.Call("Open");
    }

}
