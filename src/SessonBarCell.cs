/*
 * Shows one season in a selectable list: OnIn draws its name, highlight and open or closed look
 * from the Sesson data. Clicks on an unselected cell call tryToSelect. The selection overrides
 * toggle the highlight sprite, and OnSelected also hands the season to the scene's SessonBar.
 */
using UnityEngine;

public class SessonBarCell : DetailCell 
{
	public SysFontText sessonName;
	public UISprite ButtonFrame;
	public UISprite ButtonLight;
	public GameObject sessonBg_start;
	public GameObject sessonBg_unstart;

	public UIButtonMessage sessonCellMsg;

	private Sesson sesson;

	public override void OnIn(object data)
	{
		sesson = (Sesson)data;

		sessonName.Text = sesson.def.name;

		if (isSelected) 
		{
			ButtonLight.gameObject.SetActive(true);
		} 
		else 
		{
			ButtonLight.gameObject.SetActive(false);
		}

		// A closed season disables its UIButtonMessage, so cellClicked is not reached for it and
		// it cannot be picked.
		if (sesson.isOpen) {
			sessonCellMsg.enabled = true;
			sessonBg_start.SetActive(true);
			sessonBg_unstart.SetActive(false);
			ButtonFrame.spriteName = "Button_flower";
		} else {
			sessonCellMsg.enabled = false;
			sessonBg_start.SetActive(false);
			sessonBg_unstart.SetActive(true);
			ButtonFrame.spriteName = "Button_flower_gray";
		}
	}

	public override void OnOut()
	{
		
	}

	public void cellClicked()
	{
		Debug.Log ("cellClicked : " + transform.parent.name);
		if (isSelected) 
		{
			return;
		}

		tryToSelect ();
	}

	public override void OnSelected()
	{
		// A count other than one is only logged; the season is still sent to whichever SessonBar
		// FindObjectOfType returns.
		if (FindObjectsOfType (typeof(SessonBar)).Length != 1) 
		{
			Debug.LogError ("only one SessonBar should exist");
		}

		SessonBar sb = FindObjectOfType (typeof(SessonBar)) as SessonBar;
		if (sb != null) 
		{
			sb.__OnSessonBarCellClicked (sesson);
		}

		ButtonLight.gameObject.SetActive(true);
	}

	public override void OnUnselected()
	{
		ButtonLight.gameObject.SetActive(false);
	}

	public override void OnKicked()
	{
		ButtonLight.gameObject.SetActive(false);
	}

}
