using UnityEngine;

public class ServerCell : DetailCell 
{
	public UIButton btn;
	
	public UILabel serverName;
	
	public string sName;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void onClickBtn()
	{
		LocalData.Instance.lastServer = sName;
		LocalData.Instance.save();
		
		NGUITools.FindInParents<SelectServerDlg>(gameObject).onSelectServer();
	}
	
	public override void OnIn (object data)
	{
		sName = (string)data;
		serverName.text = sName;
	}
}
