/*
 * OK closes the dialog when delete is set, otherwise it calls UM.instance onPause and flush and
 * then quits the app; Cancel only destroys it.
 */
using UnityEngine;

public class PromptEvent2Dlg : DlgBase
{
	public UILabel desc;
	public VoidDelegate onOK;
	
	private bool delete;

	public void init(string desc, bool delete)
	{
		this.desc.text = desc;
		this.delete = delete;
	}
	
	public void OnBtnCancleClicked()
	{
		Destroy(gameObject);
	}
	
	public void OnBtnOkClicked()
	{
		if(delete)
		{
			onClose();
			Destroy(gameObject);	
		}
		else
		{
			UM.instance.onPause();
			UM.instance.flush();
			Application.Quit();
		}
	}
}
