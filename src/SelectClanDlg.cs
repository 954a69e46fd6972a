/*
 * Lets a new account choose between the two clans before character selection. Each checkbox
 * handler records its clan and shows its checkbox at full opacity, or dims it when unchecked. OK
 * slides the dialog out and passes the clan and the id and password given to init on to the first
 * character selection dialog.
 */
using UnityEngine;

public class SelectClanDlg : DlgBase 
{
	public UICheckbox godCheckBox;
	public UICheckbox devilsCheckBox;
	
	Common.Clan clan;
	
	string uid;
	string loginPw;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void init(string id, string pw)
	{
		uid = id;
		loginPw = pw;
	}
	
	public void onGodClanSelected(bool isChecked)
	{
		if (isChecked)
		{
			clan = Common.Clan.GODS;
			onSelect(godCheckBox.gameObject);
		}
		else
		{
			unSelect(godCheckBox.gameObject);
		}
	}
	
	public void onDevilsClanSelected(bool isChecked)
	{
		if (isChecked)
		{
			clan = Common.Clan.DEVILS;
			onSelect(devilsCheckBox.gameObject);
		}
		else
		{
			unSelect(devilsCheckBox.gameObject);
		}
	}
	
	void unSelect(GameObject go)
	{
		// Unselected choices are dimmed to 0.6 alpha.
		setGoAlpha(go, 0.6f, false);
	}

	void onSelect(GameObject go)
	{
		setGoAlpha(go, 1.0f, true);
	}
	
	void setGoAlpha(GameObject go, float a, bool isActive)
	{
		// Children whose name contains "Sp" need a UISprite, and all other children need a
		// UILabel.
		for (int i = 0; i < go.transform.childCount; ++i)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.name.Contains("Sp"))
			{
				// set sprite alpha
				UISprite sp = child.GetComponent<UISprite>();
				sp.alpha = a;
			}
			else
			{
				// set label alpha
				UILabel l = child.GetComponent<UILabel>();
				l.alpha = a;
			}
		}
	}
	
	/// <summary>
	/// The dialog slides back in from the left when the character selection dialog closes.
	/// </summary>
	public void onOkBtnClicked()
	{
		CommonMask.show();
		
		// 选择完职业
		// 进下个选人界面
		hideByMoveTo(false, Direction.LEFT);
		FirstCharacterSelectedDlg dlg = DlgManager.instance.showFirstCharacterSelectedDlg(clan, uid, loginPw);
		dlg.onClose = delegate()
		{
			showByMoveFrom(Direction.LEFT);
		};
	}
}
