/*
 * Fills GameData.gameMsgList from the "GameMsgData" text, taken from the encrypted local copy, the
 * bundled staticData asset or a download, as VersionManager.needUpdate decides. Local and bundled
 * text must hash to the MD5 stored under "GameMsgDataMd5". Otherwise, or on any exception in those
 * paths, the server copy is fetched. A downloaded text is written to Path() before it is parsed,
 * and the local version is recorded afterwards before complete runs; a download failure calls
 * error.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;


public class LoadStaicGameMsg : Task
{

	private string key = "GameMsgData";

	public LoadStaicGameMsg ()
	{
	}

	public override void run(){

		VersionManager.LoadFrom from = Singleton<VersionManager>.Instance.needUpdate (key);
		switch (from) {
		case VersionManager.LoadFrom.SERVER:

			loadFromServer();
			break;

		case VersionManager.LoadFrom.LOCAL:
				
			loadFromLocal();
			break;

		case VersionManager.LoadFrom.PACKAGE:

			loadFromPackage();
			break;
		}

	}
	private string Path() {
		return SaveManager.basePath + "/"+key+".txt";
	}
	private void loadFromLocal(){
		try {
			string text = SaveManager.DecryptAndRead(Path());
			string md5 = SaveManager.md5(text);

				// A mismatch means the saved copy is not the expected one, so it is replaced by a
				// fresh download rather than parsed.
				if (Singleton<VersionManager>.Instance.getMd5(key+"Md5") == md5) {

					initGameMsg( text);

					UnityEngine.Debug.LogError("====GameMsgData readFromLocal");

					complete();
				}else{


					loadFromServer ();

				}
		} catch {
			loadFromServer();
		}


	}
	
	private void loadFromServer(){
		
		string fileUrl = SaveManager.baseUrl + key + "_" + Singleton<VersionManager>.Instance.AppVersion+".txt";

		LoadFileCommand cmd = new LoadFileCommand (fileUrl,
		    delegate(string text) {
			SaveManager.EncryptAndSave(Path(), text);
					initGameMsg( text);

					UnityEngine.Debug.LogError("====GameMsgData readFromServer");
					Singleton<VersionManager>.Instance.saveLocalVersion(key);
					
					complete();
			},
		    delegate(string err_code,string err_msg,Hashtable datas){
			error ();
		});
		
		cmd.excute ();
	}
	
	private void loadFromPackage(){
		
		try {


			TextAsset text = Resources.Load ("staticData/"+key, typeof(TextAsset)) as TextAsset;

			string md5 = SaveManager.md5 (text.text);

			if (md5 == Singleton<VersionManager>.Instance.getMd5(key+"Md5")){

				SaveManager.EncryptAndSave (Path (), text.text);


				initGameMsg(text.text);


				Singleton<VersionManager>.Instance.saveLocalVersion(key);

				UnityEngine.Debug.LogError("====GameMsgData readFromPackage");

				complete ();
			}else{
				loadFromServer();
			}




		} catch{
			
			loadFromServer();
		}
		
	}

	private void initGameMsg(string text){
		// The text must be a JSON array of objects, because each element is cast to Hashtable in
		// the foreach. typeid, title and desc are read with as string, so a missing or non-string
		// value becomes null.
		ArrayList array = MiniJsonExtensions.arrayListFromJson(text);
		

		// Clearing first makes a reload replace the list instead of appending a second set of
		// messages.
		Singleton<GameData>.Instance.gameMsgList.Clear();
		
		foreach( Hashtable item in array ){
			
			GameMessage msg = new GameMessage();
			
			msg.typeid = item ["typeid"] as string;
			msg.title = item ["title"] as string;
			msg.desc = item ["desc"] as string;
			
			string string_use = item ["use"] as string;
			
			// A use value outside these five names, or a null one, leaves msg.use at its default.
			switch(string_use){
				
			case "Notice":{
				msg.use = GameMessage.Use.Notice;
				break;}
				
			case "Battle":{
				msg.use = GameMessage.Use.Battle;
				break;}
				
			case "Reward":{
				msg.use = GameMessage.Use.Reward;
				break;}
			
			case "Purchase":{
				msg.use = GameMessage.Use.Purchase;
				break;}
			case "Festival":{
				msg.use = GameMessage.Use.Festival;
				break;}
				
			}
			
			Singleton<GameData>.Instance.gameMsgList.Add(msg);
			
		}


	}
}
