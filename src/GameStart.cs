/*
 * The start of the program. The game's scene is not in the repository, so this builds what it held:
 * "UIRoot" with the "2D Camera", the panel that DlgManager shows once the player is loaded (the main
 * menu with its six named tabs, the resource bar and the news strip), the object that receives the
 * download service's messages, and the "DlgManager" object, whose Awake starts the static chain.
 * Then the engine's loop runs the console on standard input until the game quits.
 */
using UnityEngine;

public class GameStart
{
	static readonly string[] tabHandlers = { "onMenuHomepageClicked", "onMenuMissionClicked", "onMenuTeamClicked",
		"onMenuSummonClicked", "onMenuIzakayaClicked", "onMenuStoreClicked" };
	static readonly string[] tabNames = { "Home", "Missions", "Team", "Summon", "Tavern", "Store" };

	public static void Main (string[] args)
	{
		createScene ();
		Host.Run (System.Console.In, System.Console.Out);
	}

	public static void createScene ()
	{
		GameObject root = new GameObject ("UIRoot");
		GameObject camera = addChild (root, "2D Camera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<UICamera> ();

		GameObject panel = addChild (root, "Panel");
		panel.SetActive (false);
		MainMenu menu = addChild (panel, "MainMenu").AddComponent<MainMenu> ();
		GameObject grid = addChild (menu.gameObject, "Grid");
		for (int i = 0; i < tabHandlers.Length; i++) {
			GameObject tab = addChild (grid, "Tab" + i);
			UICheckbox checkbox = tab.AddComponent<UICheckbox> ();
			checkbox.eventReceiver = menu.gameObject;
			checkbox.functionName = tabHandlers [i];
			checkbox.radioButtonRoot = grid.transform;
			tab.AddComponent<BoxCollider> ();
			tab.AddComponent<UIButtonPlayAnimation> ();
			GameObject animation = addChild (tab, "Animation");
			addChild (animation, "Label").AddComponent<UILabel> ().text = tabNames [i];
			addChild (animation, "avatar").AddComponent<UISprite> ();
			menu.list.Add (checkbox);
		}
		LeagueInfo leagueInfo = addChild (panel, "LeagueInfo").AddComponent<LeagueInfo> ();
		Host.Fill (leagueInfo);
		addChild (leagueInfo.energyAddBtn.gameObject, "Background").AddComponent<UISprite> ();
		addChild (leagueInfo.rageAddBtn.gameObject, "Background").AddComponent<UISprite> ();
		foreach (UIButton add in new[] { leagueInfo.energyAddBtn, leagueInfo.rageAddBtn }) {
			UIButtonMessage message = add.gameObject.AddComponent<UIButtonMessage> ();
			message.target = leagueInfo.gameObject;
			message.functionName = add == leagueInfo.energyAddBtn ? "OnBtnSupplyEnergyClicked" : "OnBtnSupplyRageClicked";
		}
		Host.Fill (addChild (panel, "ServerMessage").AddComponent<ServerMessage> ());

		new GameObject ("AndroidMessageReciver").AddComponent<AndroidMessageReciver> ();

		GameObject manager = addChild (root, "DlgManager");
		manager.SetActive (false);
		manager.AddComponent<DlgManager> ().panelObj = panel;
		manager.SetActive (true);
	}

	static GameObject addChild (GameObject parent, string name)
	{
		GameObject obj = new GameObject (name);
		obj.transform.parent = parent.transform;
		return obj;
	}
}
