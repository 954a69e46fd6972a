/*
 * Scrolls an introduction text upward each frame and, at the end or on skip, opens clan selection
 * with the login password kept by init.
 */
using UnityEngine;

public class GameIntroductionDlg : DlgBase 
{
	public UILabel introduceText;

	private string loginPw;

	public void init(string loginPw)
	{
		this.loginPw = loginPw;
	}

	void Update()
	{
		float positionY = introduceText.transform.localPosition.y;
		// The text moves up 3 units per frame, so the scroll speed depends on the frame rate.
		introduceText.transform.localPosition = new Vector3(0f, positionY + 3f, -3.21f);
		// The y tested is the one read before this frame's move.
		if (positionY >= 5625.74f)
		{
			onBtnSkipClicked();
		}
	}

	public void onBtnSkipClicked()
	{
		DlgManager.instance.showSelectClanDlg(Account.instance.uid, loginPw);
		
		Destroy(gameObject);
	}
}
