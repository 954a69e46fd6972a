/*
 * Base of every dialog. DlgManager instantiates a dialog's prefab under itself and pushes it on
 * dlgStack; the dialog closes through OnBtnBackClicked (also sent as OnAndroidHome by
 * DlgManager.Update on the back or home key), which takes it off the stack, runs onClose and
 * destroys it; in the game, the last dialog closed with no onClose leaves the home page. hideByMoveTo/showByMoveFrom move a dialog out of sight and back while another one
 * is on top (it stays active, so GameObject.Find still finds it); hideByActive/showByActive
 * switch it off and on instead.
 */
using UnityEngine;

public class DlgBase : MonoBehaviour 
{
	public delegate void VoidDelegate();

	public VoidDelegate onClose;

	public enum Direction
	{
		DEFUALT,
		LEFT,
		RIGHT,
	}

	// how far to the side a moved-out dialog waits; the move is a plain jump to the end position
	const float MOVE_DISTANCE = 2000f;

	Vector3 shownPosition;
	bool isMovedOut;

	// isClosing: the dialog leaves for good (taken off the stack and destroyed, onClose is left
	// to the caller); otherwise it waits beside the screen until showByMoveFrom brings it back.
	public void hideByMoveTo(bool isClosing, Direction direction)
	{
		if (!isMovedOut)
		{
			shownPosition = transform.localPosition;
			isMovedOut = true;
		}
		float x = direction == Direction.RIGHT ? MOVE_DISTANCE : -MOVE_DISTANCE;
		transform.localPosition = shownPosition + new Vector3(x, 0, 0);

		if (isClosing)
		{
			DlgManager.instance.dlgStack.Remove(gameObject);
			Destroy(gameObject);
		}
	}

	// The dialog comes back to where it was shown; a dialog that was never moved out stays put.
	public void showByMoveFrom(Direction direction)
	{
		if (isMovedOut)
		{
			transform.localPosition = shownPosition;
			isMovedOut = false;
		}
	}

	public void hideByActive()
	{
		gameObject.SetActive(false);
	}

	public void showByActive()
	{
		gameObject.SetActive(true);
	}

	public virtual void OnBtnBackClicked()
	{
		DlgManager.instance.dlgStack.Remove(gameObject);
		if (onClose != null)
		{
			onClose();
		}
		else if (GameData.Instance.isEnterGame && DlgManager.instance.dlgStack.Count == 0)
		{
			// In the game the last dialog closed with nothing to go back to: the home page shows,
			// through the main menu's home tab where that tab is not checked yet.
			UICheckbox homeTab = MainMenu.getInstanceIfExist().list[(int)MainMenu.Page.HomePage];
			if (homeTab.isChecked) DlgManager.instance.showHomePageDlg();
			else MainMenu.setActivePage(MainMenu.Page.HomePage);
		}
		Destroy(gameObject);
	}

	// The back key; on the home page there is nothing above it to close, so the page stays.
	public void OnAndroidHome()
	{
		if (this is HomePageDlg) return;
		OnBtnBackClicked();
	}
}
