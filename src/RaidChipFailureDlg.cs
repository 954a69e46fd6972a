/*
 * Keeps an enemy league so Continue can pass it to onContinueRaid before destroying the dialog; OK
 * closes through onClose.
 */
using UnityEngine;

public class RaidChipFailureDlg : DlgBase
{
	public ContinueRaidDelegate onContinueRaid;
	
	public delegate void ContinueRaidDelegate(EnemyLeague el);
	private EnemyLeague el;

	public void init(EnemyLeague el)
	{
		this.el = el;
	}

	public void OnBtnContinueRaidClicked()
	{
		onContinueRaid(el);
		Destroy(gameObject);
	}
	
	public void OnBtnOkClicked()
	{
		onClose();
		Destroy(gameObject);
	}
}
