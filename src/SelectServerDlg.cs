using UnityEngine;

public class SelectServerDlg : DlgBase 
{
	// show the last login server
	public ServerCell curServer;
	
	public DynamicGrid grid;
	
	// Use this for initialization
	void Start () 
	{
		init();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void init()
	{
		if (LocalData.Instance.lastServer == string.Empty)
		{
			curServer.gameObject.SetActive(false);
		}
		else
		{
			curServer.serverName.text = LocalData.Instance.lastServer;
			curServer.sName = LocalData.Instance.lastServer;
		}
		
		grid.setData(Singleton<FakeData>.Instance.servers);
	}
	
	public void onSelectServer()
	{
		Destroy(gameObject);
		onClose();
	}
}
