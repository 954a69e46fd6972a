/*
 * Collects account and password fields. Confirming logs, slides the dialog out to the right with
 * its hide flag set, and calls onClose; isDirty makes repeat clicks do nothing.
 */
using UnityEngine;

public class ChangePasswordDlg : DlgBase 
{
	public UIInput accountInput;
	
	public UIInput oldPwInput;

	public UIInput newPwInput;
	
	public UIInput confirmPwInput;
	
	private bool isDirty = false;
		
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void onReturnBtnClicked()
	{	
		OnBtnBackClicked();	
	}

	public void onConfirmBtnClicked()
	{
		Debug.Log("change password ....");
		if(isDirty)
			return;
		isDirty = true;
		hideByMoveTo(true,Direction.RIGHT);	
		onClose();
	}
}
