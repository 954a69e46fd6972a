/*
 * Fills GameData.purchaseItems from the "PurchaseItemsData" text, taken from the encrypted local
 * copy, the bundled staticData asset or a download, as VersionManager.needUpdate chooses. Local
 * and bundled text must hash to the MD5 stored under "PurchaseItemsDataMd5", or the download is
 * used instead; an exception in those paths also falls back to it. Successful paths call complete,
 * and a failed download calls error.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;


public class LoadStaicPurchaseItems : Task
{

	private string key = "PurchaseItemsData";

	public LoadStaicPurchaseItems ()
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
			
			if (Singleton<VersionManager>.Instance.getMd5(key+"Md5") == md5) {
				
				initGameMsg( text);
				
				UnityEngine.Debug.LogError("====PurchaseItemsData readFromLocal");
				
				complete();
			}else{
				
				
				loadFromServer ();
				
			}
		} catch {
			

			loadFromServer();
		}
		
		
	}
	
	private void loadFromServer(){
		
		// With AppVersion v the URL is baseUrl + "PurchaseItemsData_" + v + ".txt".
		string fileUrl = SaveManager.baseUrl + key + "_" + Singleton<VersionManager>.Instance.AppVersion+".txt";
		
		LoadFileCommand cmd = new LoadFileCommand (fileUrl,
		                                           delegate(string text) {
			
			SaveManager.EncryptAndSave(Path(), text);
			
			initGameMsg( text);

					UnityEngine.Debug.LogError("====PurchaseItemsData readFromServer");
					Singleton<VersionManager>.Instance.saveLocalVersion(key);
					
					complete();
			},
		    delegate(string err_code,string err_msg, Hashtable datas){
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

				UnityEngine.Debug.LogError("====PurchaseItemsData readFromPackage");

				complete ();
			}else{
				loadFromServer();
			}
			
		} catch{
			
			loadFromServer();
		}
		
	}
	
	/// <summary>
	/// Despite its name, this parses purchase items. The text must be a JSON array of objects, and
	/// the list is cleared first so that a reload replaces it.
	/// </summary>
	private void initGameMsg(string text){

		ArrayList array = MiniJsonExtensions.arrayListFromJson(text);

		
		Singleton<GameData>.Instance.purchaseItems.Clear();
		
		foreach( Hashtable item in array ){
			
			PurchaseItem i = new PurchaseItem();
			
			i.typeid = item ["typeid"] as string;
			i.name = item ["n"] as string;
			// The price must arrive as a boxed double, and the int cast truncates toward zero, so
			// 9.99 becomes 9. The name is read from the key "n".
			i.price = (int)((double) item ["price"]);
			
			Singleton<GameData>.Instance.purchaseItems.Add(i);
		}
		
		
	}
}
