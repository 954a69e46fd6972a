/*
 * Shows the reward dialog for a league skill level, using the public fields set before run, and
 * adds the bonus cash and coins to the league only when the dialog closes, then signals
 * completion.
 */
using UnityEngine;

public class LeagueSkillUpEventHandler : Task {

	public int lv;
	public int bonus_coins;
	public int bonus_cash;

	public LeagueSkillUpEventHandler ()
	{

	}

	public override void run ()
	{
		LeagueSkillupRewardDlg dlg = DlgManager.instance.showLeagueSkillupRewardDlg(lv,bonus_cash,bonus_coins);
		dlg.onClose = delegate() {
			Singleton<GameData>.Instance.myLeague.cash += bonus_cash;
			Singleton<GameData>.Instance.myLeague.coins+= bonus_coins;
			complete();
		};
	}
}
