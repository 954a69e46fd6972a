/*
 * Signs into the game and checks its views, driving it through GameRun's console and reflection.
 * The first test calls each DlgManager method that returns a DlgBase. It fills each parameter from
 * the player's data and records exceptions, selected logged errors, unset serialized references
 * and main screens without label text. The second test loads every .view resource and checks that
 * each button object outside noClick has a click handler. Each test collects its faults into a
 * list and asserts once, so one run reports every failing dialog or button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ViewTests
{
	// Every dialog DlgManager shows, opened through its show method with the signed-in player's own data: the view
	// loads, each serialized reference of the game's components in it is set, nothing throws; the main screens show text.
	[Fact]
	public void EveryDialogOpensFromThePlayersDataWithItsFieldsSet ()
	{
		GameRun.SignIn ();
		// Before any dialog is opened, each tree dump must contain at least one label attribute
		// with non-empty text.
		Assert.Matches ("label=\"[^\"]+\"", GameRun.Console ("tree /UIRoot/Panel/LeagueInfo"));
		Assert.Matches ("label=\"[^\"]+\"", GameRun.Console ("tree HomePageDlgPrefab(Clone)"));

		League league = Singleton<GameData>.Instance.myLeague;
		Mission mission = MissionManager.instance.getMission (1, 1);
		Hashtable battle = null, ranks = null;
		// Both commands deliver their results through callbacks, and the wait below gives them
		// time to answer. If one has not called back, battle or ranks is still null and the
		// indexing below throws.
		new MissionCommand (Account.instance.uid, mission.se, mission.ep, false, t => battle = t, (c, m, t) => { }).excute ();
		new ListRankCommand (Account.instance.uid, t => ranks = t, (c, m, t) => { }).excute ();
		GameRun.Console ("wait 2");
		// This is the first non-null team slot. First throws InvalidOperationException if every
		// slot is null.
		Character character = league.team.First (c => c != null);
		Equip equip = league.equipHashtable.Values.Cast<Equip> ().First ();
		Trump trump = league.trumpHashtable.Values.Cast<Trump> ().First ();
		List<EnemyLeague> enemies = (List<EnemyLeague>)ranks ["enemyLeagues"];
		battle ["character"] = character;	// SummonSuccessDlg reads a summoned character from its table
		battle ["isSp"] = false;
		// Lookup is by exact parameter type, so a parameter declared as a base class or interface
		// finds no entry here.
		Dictionary<Type, object> data = new Dictionary<Type, object> {
			{ typeof (Character), character }, { typeof (List<Character>), league.team }, { typeof (CharDef), CharDef.all [character.typeid] },
			{ typeof (Equip), equip }, { typeof (Equip.Use), equip.use }, { typeof (List<Equip>), new List<Equip> { equip } }, { typeof (EquipDef), equip.def },
			{ typeof (Trump), trump }, { typeof (TrumpDef), trump.def }, { typeof (Mission), mission }, { typeof (Hashtable), battle },
			{ typeof (TrumpClip), new TrumpClip { typeid = trump.typeid, name = trump.name, clips = 1 } },
			{ typeof (EnemyLeague), enemies [0] }, { typeof (List<EnemyLeague>), enemies },
			{ typeof (BattleBonus), battle ["bonus"] }, { typeof (List<BattleRecord>), battle ["records"] },
			{ typeof (PvpBonus), Singleton<GameData>.Instance.staticPvpBonusList [0] },
			{ typeof (List<PvpBonus>), Singleton<GameData>.Instance.staticPvpBonusList },
			{ typeof (StoreGoods), Singleton<GameData>.Instance.storeGoodsList [0] },
			{ typeof (List<BpackItem>), Singleton<FakeData>.Instance.bpackItems },
			{ typeof (List<GameBonusItem>), new List<GameBonusItem> { new GameBonusItem { typeid = character.typeid, name = character.name, type = GameBonusItem.BonusType.Character } } },
			{ typeof (List<string>), character.trumpsUidList }, { typeof (bool), true },
		};
		// Names are tried before types, so a parameter named se gets mission.se whatever its type.
		// forbidenEquipsID is a present key holding null, so it gets null rather than a typed
		// value.
		Dictionary<string, object> byName = new Dictionary<string, object> {
			{ "pw", Account.instance.pw }, { "appid", "1001" }, { "id", Account.instance.uid }, { "skillType", "atk" },
			{ "spId", "potion_forge" }, { "forbidenEquipsID", null }, { "filterEquipTypeId", equip.typeid }, { "se", mission.se },
			{ "lastStars", 3 }, { "indexUnequiped", 0 },
		};

		string[] mainScreens = { "showHomePageDlg", "showTeamInfoDlg", "showMissionDlg", "showIzakayaDlg", "ShowSummonDlg", "ShowGameStoreDlg" };
		List<string> faults = new List<string> ();
		string shown = null;
		// Only exceptions, and errors that mention Resources or start with "Failed to call", count
		// as faults. Each is tagged with the dialog being shown when it was logged.
		Debug.logged = (kind, text) => {
			if (kind == "Exception" || (kind == "Error" && (text.Contains ("Resources") || text.StartsWith ("Failed to call"))))
				faults.Add (shown + ": " + text);
		};
		try {
			// Overloads are tested separately, and shown carries their parameter type names to
			// tell them apart.
			foreach (MethodInfo m in typeof (DlgManager).GetMethods ().Where (m => typeof (DlgBase).IsAssignableFrom (m.ReturnType))) {
				shown = m.Name + "(" + string.Join (",", m.GetParameters ().Select (p => p.ParameterType.Name)) + ")";
				// The order is byName, then data, then "Text of" plus the name for strings, 5 for
				// ints, and the first declared value for enums. Anything else gets null.
				object[] args = m.GetParameters ().Select (p => byName.ContainsKey (p.Name) ? byName [p.Name]
					: data.ContainsKey (p.ParameterType) ? data [p.ParameterType]
					: p.ParameterType == typeof (string) ? "Text of " + p.Name
					: p.ParameterType == typeof (int) ? 5
					: p.ParameterType.IsEnum ? Enum.GetValues (p.ParameterType).GetValue (0) : null).ToArray ();
				DlgBase dlg;
				try {
					dlg = (DlgBase)m.Invoke (DlgManager.instance, args);
				} catch (TargetInvocationException e) {
					// Invoke wraps the dialog's own exception, so the inner one is recorded.
					faults.Add (shown + ": " + e.InnerException);
					continue;
				}
				if (dlg is TeamLayoutDlg) ((TeamLayoutDlg)dlg).init (league.team);	// as its caller, TeamInfoDlg, does
				GameRun.Console ("wait 1");
				// The wait of one second lets the dialog finish showing before it is inspected.
				if (dlg == null || !dlg.gameObject.activeInHierarchy) {
					faults.Add (shown + ": no dialog shown");
					continue;
				}
				// Inactive children are included. Only components from DlgBase's assembly are
				// checked, so library components are skipped.
				foreach (MonoBehaviour c in dlg.GetComponentsInChildren<MonoBehaviour> (true).Where (c => c.GetType ().Assembly == typeof (DlgBase).Assembly))
					foreach (string f in UnsetReferences (c))
						faults.Add (shown + ": " + c.name + "." + c.GetType ().Name + "." + f + " is null");
				if (mainScreens.Contains (m.Name) && !Regex.IsMatch (GameRun.Console ("tree " + dlg.name), "label=\"[^\"]+\""))
					faults.Add (shown + ": no label shows text");
				// The dialog is hidden before the next one opens so that dialogs do not pile up.
				dlg.hideByMoveTo (true, DlgBase.Direction.LEFT);
				GameRun.Console ("wait 0.1");
			}
		} finally {
			// The hook is cleared even on failure, so it does not outlive this test.
			Debug.logged = null;
		}
		Assert.True (faults.Count == 0, string.Join ("\n", faults));
	}

	// Every button object of every view answers a click as a prefab's wiring does: a UIButtonMessage on it names a method
	// of its target (or a component of the game's on it has OnClick). These take no click of their own, for the reason given:
	static readonly Dictionary<string, string> noClick = new Dictionary<string, string> {
		{ "Cyrono/PurchasePropDlg/btn(Add|Subtract)", "count while held down: Update reads isPressed" },
		{ "Prisavel/CharacterPassonDlgPrefab/btnPasson", "the code sets its functionName once the second character is picked" },
		{ "pelroto/TeamLayoutCell", "the cell itself: its touch is btnPressed's press and release" },
		{ "cells/(LeaderBoardCell|RaidChipDetaiCell)/nailList\\d/button", "an enemy's character thumbnail: the cell's code gives it no handler" },
	};

	[Fact]
	public void EveryButtonOfEveryViewAnswersAClick ()
	{
		GameRun.SignIn ();
		List<string> faults = new List<string> ();
		string folder = Path.Combine (AppContext.BaseDirectory, "Resources");
		foreach (string file in Directory.GetFiles (folder, "*.view", SearchOption.AllDirectories)) {
			// Example: Cyrono/PurchasePropDlg.view becomes Cyrono/PurchasePropDlg, the name
			// Resources.Load takes.
			string view = Path.ChangeExtension (Path.GetRelativePath (folder, file), null).Replace ('\\', '/');
			GameObject root = (GameObject)Resources.Load (view, typeof (GameObject));
			foreach (Transform t in root.GetComponentsInChildren<Transform> (true)) {
				Component[] on = On (t.gameObject);
				string path = view;
				// Each ancestor name is inserted right after the view prefix while walking up, so
				// names end up in root-to-leaf order. For root, Panel, btnAdd: "view/btnAdd", then
				// "view/Panel/btnAdd". The root itself adds nothing.
				for (Transform p = t; p != root.transform; p = p.parent) path = path.Insert (view.Length, "/" + p.name);
				// Each key is anchored and grouped, so alternations such as (Add|Subtract) must
				// match the whole path.
				if (!on.Any (c => c is UIButton || c is UIImageButton) || noClick.Keys.Any (k => Regex.IsMatch (path, "^(" + k + ")$"))) continue;
				// A button passes if a game component on it declares OnClick. It also passes if a
				// UIButtonMessage on it names a method found on its target's components, or on its
				// own object's when target is null.
				if (!on.Any (c => c.GetType ().Assembly == typeof (DlgBase).Assembly && Has (c, "OnClick"))
					&& !on.OfType<UIButtonMessage> ().Any (m => !string.IsNullOrEmpty (m.functionName) && On (m.target ?? m.gameObject).Any (c => Has (c, m.functionName))))
					faults.Add (path);
			}
		}
		Assert.True (faults.Count == 0, "no handler for: " + string.Join (", ", faults));
	}

	/// <summary>
	/// Keeps only the components attached to g itself, dropping those of its children.
	/// </summary>
	static Component[] On (GameObject g) { return g.GetComponentsInChildren<Component> (true).Where (c => c.gameObject == g).ToArray (); }

	static bool Has (Component c, string method)
	{
		// DeclaredOnly on each base type finds private methods that base classes declare, which
		// GetMethods on the derived type would miss. Only the name is matched, whatever the
		// signature.
		for (Type t = c.GetType (); t != null; t = t.BaseType)
			if (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any (m => m.Name == method)) return true;
		return false;
	}

	// The serialized (public or [SerializeField]) references to components and objects, and list entries, that are unset.
	static IEnumerable<string> UnsetReferences (MonoBehaviour c)
	{
		// The walk stops at MonoBehaviour, so only fields of the game's own classes are checked.
		for (Type t = c.GetType (); t != typeof (MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && !f.IsDefined (typeof (SerializeField))) continue;
				// For arrays and List<T> the element type decides whether the field is a reference
				// to check.
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof (List<>) ? f.FieldType.GetGenericArguments () [0] : f.FieldType;
				if (!typeof (Component).IsAssignableFrom (e) && e != typeof (GameObject)) continue;
				object v = f.GetValue (c);
				// A single value is wrapped in a one-element array. A null list is wrapped too, so
				// it is reported by its name without an index.
				IList list = v as IList ?? new object[] { v };
				for (int i = 0; i < list.Count; i++)
					if (list [i] as UnityEngine.Object == null) yield return f.Name + (v is IList ? "[" + i + "]" : "");
			}
	}
}
