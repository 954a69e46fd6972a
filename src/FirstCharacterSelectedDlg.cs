/*
 * Lets a new player pick a first character from their clan's cells and then asks the server to
 * create a league with it. init stores the account id and clan, shows only that clan's cell group
 * and checks its first cell. The cell callbacks record the checked index. The OK button sends the
 * uid, the clan number and that index, then logs in again on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirstCharacterSelectedDlg : DlgBase {
		public List<FirstCharCell>  godChars;
		public List<FirstCharCell>  devilsChars;
		/// <summary>
		/// Index of the chosen cell as a string; starts at "0" to match the first cell that init
		/// checks.
		/// </summary>
		private string createLeagueCid = "0";
		public GameObject godGo;
		public GameObject devilsGo;
		private Common.Clan clanType;
		private string uid;
		private string loginPw;

		void Start () {
				//以防全黑背景
				CommonMask.hide();
		}
	
		// Update is called once per frame
		void Update () {
	
		}
		
		public void onBackBtnClicked(){
				OnBtnBackClicked();
		}

		public  void init(Common.Clan clan,string id ,string pw){
				uid = id;
				clanType = clan;
				loginPw = pw;
				// Switches on the enum name; a clan that is neither GODS nor DEVILS leaves both
				// groups as they were.
				switch (clan.ToString()) {
						case "GODS":
								devilsGo.SetActive(false);
								godGo.SetActive(true);
								godChars[0].GetComponent<UICheckbox>().isChecked = true;
						break;
						case "DEVILS":
								godGo.SetActive(false);
								devilsGo.SetActive(true);
								devilsChars[0].GetComponent<UICheckbox>().isChecked = true;
							break;
				}
		}


		public void onCell0Clicked(bool isChecked){
				onClickCell(0,isChecked);
		}
		
		public void onCell1Clicked(bool isChecked){
				onClickCell(1,isChecked);
		}

	public void onCell2Clicked(bool isChecked){
		onClickCell(2,isChecked);
	}

		public void onClickCell(int index,bool isChecked){
				FirstCharCell sc;
				// Any clan other than GODS reads from devilsChars.
				if (clanType  == Common.Clan.GODS) {
						sc = godChars[index].gameObject.GetComponent<FirstCharCell>();
				}else{
						sc = devilsChars[index].gameObject.GetComponent<FirstCharCell>();
				}
				if (isChecked) {
						createLeagueCid = index.ToString();
						sc.onSelect();	
				}else{
						sc.unSelect();
				}
		}

		public void onOkBtnClicked(){
				CommonMask.show();
				createLeague(uid,((int)clanType).ToString(),createLeagueCid);
		}

		private void createLeague(string uid,string clan,string charId){
				Debug.LogError("createLeagueCid:"+createLeagueCid);
		new  CreateLeagueCommand(uid,clan,charId,delegate(System.Collections.Hashtable d) {						
								//创建团队完成之后，重新登陆进入mainScene
				Debug.Log("League:"+Utils.dumpObject(Singleton<GameData>.Instance.myLeague, 0, 4));
				// Success path: logs in again with the stored account name.
				Singleton<StartUpManager>.Instance.login(Account.instance.name, null, false);
				},delegate(string err_code, string err_msg ,System.Collections.Hashtable data) {
						// Failure path: hides the mask shown by onOkBtnClicked.
						Debug.LogError("createLeagueError");
						CommonMask.hide();
		}).excute();	
		
		
		}


}
