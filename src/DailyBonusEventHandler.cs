using System;
using UnityEngine;

/// <summary>
/// A queued task that shows the consecutive-login reward dialog on a cleared dialog stack with the
/// main menu hidden. Closing the dialog marks the task complete, destroys its host GameObject, and
/// restores the home page and menu.
/// </summary>
public class DailyBonusEventHandler : Task
{
		public DailyBonusEventHandler ()
		{
		}

		public override void run ()
		{
				DlgManager.instance.clearStack ();
				DlgManager.instance.ToggleMainMenuAndServerMsgObj (false);
				ContinueLoginRewardDlg dlg = DlgManager.instance.ShowContinueLoginRewardDlg ();
				dlg.onClose = delegate() {
						complete ();
						UnityEngine.Object.Destroy (this.gameObject);
						DlgManager.instance.showHomePageDlg ();
						DlgManager.instance.ToggleMainMenuAndServerMsgObj (true);
				};
		}
}
