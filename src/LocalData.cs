/*
 * Keeps the last-used login values and the sound mute flags, saved as XML attributes in
 * localData.xml under SaveManager.basePath. Instance calls load on first access, which reads the
 * file or falls back to defaults; save writes the calling object back over that same file.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class LocalData {
	/// <summary>
	/// The XmlAttribute names, not the field names, are the keys in the saved file.
	/// </summary>
	[XmlAttribute("lastServer")]
	public string lastServer = string.Empty;
	[XmlAttribute("lastUserName")]
	public string lastUserName = string.Empty;
	[XmlAttribute("lastPw")]
	public string lastPw = string.Empty;
	[XmlAttribute("ME")]
	public bool isEffectMuted = false;
	[XmlAttribute("MS")]
	public bool isMusicMuted = false;

	private static LocalData _instance;
	private static string Path(){
		string path = SaveManager.basePath +  "/localData.xml";
		Debug.Log ("LocalData path :" + path);
		return path;
	}

	public static LocalData Instance{
		get {
			if(_instance == null){
				load ();
			}
			return _instance;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Replaces _instance on every call, so a missing file or any read or parse error leaves a
	/// fresh default object.
	/// </summary>
	public static void load(){
		if(System.IO.File.Exists(Path())){
			try{
				System.IO.StreamReader _file = new System.IO.StreamReader(Path());
				XmlSerializer _deserializer = new XmlSerializer(typeof(LocalData));
				_instance = (LocalData)_deserializer.Deserialize(_file);
				_file.Close();
			}
			catch (Exception e){
				Debug.LogError ("localData try exception :" + e);
				_instance = new LocalData();
			}
		}
		else{
			//first time use local data ~~init!
			_instance = new LocalData();
		}
	}

	public void save(){
		StreamWriter _file = new StreamWriter(Path());
		XmlSerializer _serializer = new XmlSerializer(typeof(LocalData));
		_serializer.Serialize(_file,this);
		_file.Close();
	}
}
