using UnityEngine;

public class Global : Singleton<Global>
{
	public FilterSetting filterSetting = new FilterSetting();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
