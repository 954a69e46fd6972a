/*
 * A generic title-and-text prompt. The OK button runs the optional okDelegate, then onClose, then
 * destroys the dialog, so callers set onClose after showing it.
 */
using UnityEngine;

public class CommonDlg : DlgBase
{
	public  delegate void OkDelegate();

	public OkDelegate okDelegate;

	public UILabel titleLab;
	public UILabel descLab;
	
	public CommonDlg ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}

	public void init(string title, string desc, OkDelegate onOkBtnClicked)
	{
		okDelegate = onOkBtnClicked;
		titleLab.text = title;
		descLab.text = desc;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void onOkBtnClicked()
	{
		if(okDelegate != null)
		{
			okDelegate();
		}
		onClose();
		Destroy(this.gameObject);
	}
	
}
