/*
 * Runs LoadLeagueEquipsCommand for the account's uid and completes on success.
 */
using System.Collections;
using UnityEngine;

public class StartUpLoadEquips : Task
{
	public StartUpLoadEquips ()
	{
	}

	public override void run(){


		new LoadLeagueEquipsCommand (Account.instance.uid,
		                             delegate(Hashtable t) {
			
			complete();
		},
		                             delegate(string err_code,string err_msg,Hashtable data){


			Debug.LogError("LoadLeagueEquipsCommand error "  );
			
			CommonMask.hide();
			
			// Error code "134" is not passed to error: the opening battle animation plays, and
			// closing it opens the game introduction dialog. This branch calls neither complete
			// nor error.
			if(err_code == "134"){


				OpenBattleAnimDlg story = DlgManager.instance.showOpenBattleAnimDlg();
				story.onClose = delegate() {

				    GameIntroductionDlg introduction = DlgManager.instance.ShowGameIntroductionDlg(Account.instance.pw);

					introduction.onClose = delegate() {
					};
				};
			
			}else{
				error();
			}


		}).excute ();
	}

}
