using UnityEngine;

public class SettingData : Singleton<SettingData> {

    public bool isEffectMuted=false;
    public bool isMusicMuted=false;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
