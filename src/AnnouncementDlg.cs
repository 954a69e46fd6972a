using UnityEngine;

public class AnnouncementDlg : DlgBase {
	
	public DynamicGrid grid;
	// Use this for initialization
	void Start () {
		grid.setData(Singleton<GameData>.Instance.gameMsgList);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void onCloseClicked(){
		this.onClose();
		Destroy(gameObject);
		Singleton<GameData>.Instance.isEnterGame = true;
	}
}
