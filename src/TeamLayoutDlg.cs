/*
 * Places a cell for each character into the slot objects in posList, lets a dropped cell swap
 * slots, and on OK sends the resulting order to the server. Swapping moves cells between slot
 * objects, so reading posList in order afterwards yields the new team order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamLayoutDlg : DlgBase {
	
	public List<GameObject> posList = new List<GameObject>();
	
	/// <summary>
	/// posList needs at least as many entries as list; slots at or past teamMax show the lock, so
	/// with teamMax 3 the indices 3 and 4 are locked.
	/// </summary>
	public void init(List<Character> list)
	{
		for(int i=0;i<list.Count;i++) {
			GameObject o = Resources.Load("pelroto/TeamLayoutCell") as GameObject;
			GameObject cell = Instantiate(o) as GameObject;
			cell.transform.parent = posList[i].transform;
			cell.transform.localScale = Vector3.one;
			cell.transform.localPosition = Vector3.zero;
			TeamLayoutCell teamItem = cell.GetComponent<TeamLayoutCell>();
			if(i > Singleton<GameData>.Instance.myLeague.teamMax-1) {
				teamItem.lockSprite.gameObject.SetActive(true);
			} else {
				teamItem.lockSprite.gameObject.SetActive(false);
			}
			teamItem.setData(list[i]);
		}
	}
	
	void Update()
	{
		
	}
	
	public void OnCellMouseReleased(Transform cellClickedTransform)
	{
		Transform tTemp = null;
		for(int i=0; i<cellClickedTransform.parent.parent.childCount; ++i) {
			TeamLayoutCell teamItemTemp = cellClickedTransform.parent.parent.GetChild(i).GetChild(0).GetComponent<TeamLayoutCell>();
			// Unlike the hover check in the cell, only cells that are both empty and locked are
			// skipped, so an empty unlocked slot can take a drop.
			if(teamItemTemp.emptyBg.gameObject.activeSelf && teamItemTemp.lockSprite.gameObject.activeSelf) {
				continue;
			}
			Transform t = cellClickedTransform.parent.parent.GetChild(i).GetChild(0);
			if(t.position == cellClickedTransform.position) {
				continue;
			}
			if(Mathf.Abs(t.parent.localPosition.x-(cellClickedTransform.localPosition.x+cellClickedTransform.parent.localPosition.x)) < 187f) {
				if(Mathf.Abs(t.parent.localPosition.y-(cellClickedTransform.localPosition.y+cellClickedTransform.parent.localPosition.y)) < 242f) {
					tTemp = t;
					break;
				}
			}
		}
		
		// With no slot in range the card slides back to its own slot centre over half a second.
		if(tTemp == null) {
			Hashtable ht = new Hashtable();
			ht["position"] = Vector3.zero;
			ht["time"] = 0.5f;
			ht["islocal"] = true;
			iTween.MoveTo(cellClickedTransform.gameObject,ht);
			return;
		}
		Transform p1 = cellClickedTransform.parent;
		Transform p2 = tTemp.transform.parent;
		// Each slot must hold only its cell, since DetachChildren removes every child before the
		// two cells are reparented crosswise and tweened to their new slot centres.
		cellClickedTransform.parent.DetachChildren();
		tTemp.parent.DetachChildren();
		cellClickedTransform.parent = p2;
		tTemp.parent = p1;
		
		Hashtable ht1 = new Hashtable();
		ht1["position"] = Vector3.zero;
		ht1["time"] = 0.5f;
		ht1["islocal"] = true;
		iTween.MoveTo(cellClickedTransform.gameObject,ht1);
		Hashtable ht2 = new Hashtable();
		ht2["position"] = Vector3.zero;
		ht2["time"] = 0.5f;
		ht2["islocal"] = true;
		iTween.MoveTo(tTemp.gameObject,ht2);
		tTemp.GetComponent<TeamLayoutCell>().bgLight.gameObject.SetActive(false);
		cellClickedTransform.GetComponent<TeamLayoutCell>().bgLight.gameObject.SetActive(false);
	}
	
	public void OnOkBtnClicked()
	{
		List<Character> teamList = new List<Character>();
		// A null slot yields a null team entry; the debug line writes an underscore for it and the
		// uid plus a comma otherwise.
		for(int i=0; i<posList.Count; ++i) {
			if(posList[i] != null) {
				TeamLayoutCell teamItemTemp = posList[i].transform.GetChild(0).GetComponent<TeamLayoutCell>();
				teamList.Add(teamItemTemp.character);
			} else {
				teamList.Add(null);
			}
		}
		
		string strTemp = string.Empty;
		foreach (var item in teamList) {
			strTemp += (item == null)? "_" : item.uid + ",";
		}
		Debug.Log("TEAM:" + strTemp);
		
		CommonMask.show();
		// The screen mask stays up until the command reports success, which also closes the
		// dialog, or failure; the dialog object is destroyed right after the command starts.
		Command c = new ConfteamCommand(Account.instance.uid, teamList, null,delegate(System.Collections.Hashtable t) {
			onClose();
			CommonMask.hide();
		},delegate(string err_code, string err_msg, System.Collections.Hashtable data) {
			CommonMask.hide();
		});
		c.excute();

		Destroy(gameObject);
	}
	
	public void OnCancelBtnClicked()
	{
		Destroy(gameObject);
	}
}
