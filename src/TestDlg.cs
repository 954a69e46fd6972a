/*
 * Feeds sample characters and equips from GameData into whichever dialogs are assigned, and also
 * holds two small list-filter checks and an on-screen label showing the last user name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestDlg : MonoBehaviour 
{
	public EquipForgeDlg equipForgeDlg;
	public CharacterPracticeDlg characterPracticeDlg;
	public FilterSettingDlg filterSettingDlg;
	public TeamInfoDlg teamInfoDlg;
	public TeamLayoutDlg teamLayOutDlg;
	public LeaderBoardDlg leaderBoardDlg;
		
	private List<Character> list = new List<Character>();
	
	/// <summary>
	/// Takes the first five characters of the league, so that list must hold at least five; each
	/// dialog is initialised only if it is assigned.
	/// </summary>
	void Start () 
	{
		for(int i=0; i<5; ++i) {
			Character c = Singleton<GameData>.Instance.myLeague.readonlyCharacterList[i];
			list.Add(c);
		}
		
		if(equipForgeDlg != null) {
			equipForgeDlg.init(Singleton<GameData>.Instance.myLeague.readonlyEquipList[0]);
		}
		if(characterPracticeDlg != null) {
			characterPracticeDlg.init(Singleton<GameData>.Instance.myLeague.readonlyCharacterList[0]);
		}
		if(filterSettingDlg != null) {
			filterSettingDlg.init(FilterSettingDlg.CardType.CHARACTER);
		}
		if(teamLayOutDlg != null) {
			teamLayOutDlg.init(list);
		}
		if(leaderBoardDlg != null) {
			leaderBoardDlg.init(null,Singleton<FakeData>.Instance.pvpBonus);
		}
	}
	
	void Update () 
	{
		
	}
	
	private void f()
	{
		List<string> xx = new List<string>();
		xx.Add("hello");
		xx.Add("world!");
		xx.Add("one");
		xx.Add("large!!");
		
		// Keeps strings longer than five characters: hello has exactly five and one has three, so
		// only world! and large!! remain and the count is 2.
		List<string> b = xx.FindAll(delegate(string s) {
			return s.Length > 5;
		});
		Debug.LogError("count "+b.Count);
	}
	
	private void ff()
	{
		List<Character> b = Singleton<GameData>.Instance.myLeague.readonlyCharacterList.FindAll(isRareAOrB);
		foreach (var item in b) {
			Debug.LogError("c= "+item.name);
		}
	}
	
	public bool isRareAOrB(Character c)
	{
		// Compares the string form of rare against A or B.
		return c.rare.ToString() == "A" || c.rare.ToString() == "B";
	}
	
	void OnGUI()
	{
		GUILayout.BeginHorizontal();
		
		string lastUserName = LocalData.Instance.lastUserName;
		GUILayout.Label("servers:"+lastUserName,GUILayout.Width(900));
		if(GUILayout.Button("localData")) {
			lastUserName = LocalData.Instance.lastUserName;
		}
		
		GUILayout.EndHorizontal();
	}
}
