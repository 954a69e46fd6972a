/*
 * Shows one slot of the team bar in one of three states, chosen from the parent DynamicCell's
 * index against the league's teamMax and from whether a Character was passed in. OnIn stores the
 * data and hands off to onCellLocked, onCellNoCharacter or onCellHasCharacter. Each of these sets
 * every widget's visibility itself, so a reused cell keeps no leftover look. Clicks follow the
 * same state: an empty slot opens the single-select dialog, whose close callback fills the slot
 * and sends a ConfteamCommand, while a filled slot notifies the TeamBar and toggles selection.
 * Tutorial step 13 disables the enclosing draggable panel and blocks filled-slot clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamBarCell2 : DetailCell
{
    public enum CellState
    {
        locked = 0,
        hasChar = 1,
        noChar = 2
    }

    public UIButtonMessage bgBtn;

    public UILabel lvText;

    public UILabel nameText;

    public UISprite cellBg;

    public UISprite cellLock;

    public UITexture avaterTexture;

    public UISprite addChar;

    public UILabel unlock_lv;

    private Character character = null;

    /// <summary>
    /// Recomputed on every read, not cached. The index test comes first, so with teamMax 3 the cell
    /// at index 3 reads locked even if a character was passed in. Below teamMax, a null character
    /// means noChar and anything else means hasChar.
    /// </summary>
    public CellState cellState
    {
        get
        {
            CellState state = CellState.locked;
            var dynamicCell = base.gameObject.transform.parent.GetComponent<DynamicCell>();
            if (dynamicCell.index >= Singleton<GameData>.Instance.myLeague.teamMax)
            {
                state = CellState.locked;
            }
            else if (this.character == null)
            {
                state = CellState.noChar;
            }
            else
            {
                state = CellState.hasChar;
            }
            return state;
        }
    }

    public override void OnIn(object data)
    {
        // The cast accepts null, which is how an empty slot arrives here; the stored value then
        // decides the state read just below.
        character = (Character)data;
        switch (cellState)
        {
            case CellState.locked:
                onCellLocked();
                break;
            case CellState.noChar:
                onCellNoCharacter();
                break;
            case CellState.hasChar:
                onCellHasCharacter(character);
                break;
        }
    }

    public override void OnOut()
    {
    }

    /// <summary>
    /// Polled every frame: during tutorial step 13 the UIDraggablePanel three parents up is
    /// disabled so the bar cannot be scrolled. Nothing in this class enables it again.
    /// </summary>
    private void Update()
    {
        if (TutorialCenter.getInstance().tutorialStep == 13)
        {
			base.transform.parent.parent.parent.GetComponent<UIDraggablePanel>().enabled = false;
        }
    }

    public void OnClicked()
    {
        switch (cellState)
        {
            case CellState.locked:
                break;
            case CellState.noChar:
                // The picker gets the current team list. Its selection callback is this cell's
                // onCharacterSingleSelectDlgClose, and closing it during tutorial step 13 moves
                // the tutorial on through GoToStep13.
                CharacterSingleSelectDlg characterSingleSelectDlg = DlgManager.instance.ShowCharacterSingleSelectDlg(Singleton<GameData>.Instance.myLeague.team);
                characterSingleSelectDlg.onCharacterSingleSelectDlgClose = onCharacterSingleSelectDlgClose;
                characterSingleSelectDlg.onClose = delegate
                {
                    if (TutorialCenter.getInstance().tutorialStep == 13)
                    {
                        TutorialCenter.getInstance().GoToStep13();
                    }
                };
                break;
            case CellState.hasChar:
                onCellHasCharClicked();
                break;
        }
    }

    public void onCellHasCharClicked()
    {
        // During tutorial step 13, a filled cell neither notifies TeamBar nor changes selection.
        if (TutorialCenter.getInstance().tutorialStep == 13)
        {
            return;
        }
        // Logs an error if the count of TeamBar objects is not exactly one, but carries on.
        // FindObjectOfType then returns one of them, and a null result just skips the notify.
        if (UnityEngine.Object.FindObjectsOfType(typeof(TeamBar)).Length != 1)
        {
            Debug.LogError("only one TeamBar should exist");
        }
        TeamBar teamBar = UnityEngine.Object.FindObjectOfType(typeof(TeamBar)) as TeamBar;
        if (teamBar != null)
        {
            teamBar.__OnTeamBarCellClicked(this.character);
        }
        if (isSelected)
        {
            tryToUnselect();
        }
        else
        {
            tryToSelect();
        }
    }

    public override void OnSelected()
    {
    }

    public override void OnUnselected()
    {
    }

    public override void OnKicked()
    {
    }

    private void OnDestroy()
    {
        
    }

    public void onCellLocked()
    {
        // bgBtn stays enabled so the locked cell still receives clicks, which OnClicked ignores in
        // the locked state.
        bgBtn.enabled = true;
        character = null;
        lvText.text = "LOCK";
        nameText.text = string.Empty;
        cellLock.enabled = true;
        avaterTexture.enabled = false;
        addChar.gameObject.SetActive(false);
        cellBg.gameObject.SetActive(true);
        
        // Shows the unlock label's parent. Only indices 2 to 7 get a number (3, 5, 10, 15, 20,
        // 30); any other locked index keeps whatever text unlock_lv already held.
        unlock_lv.transform.parent.gameObject.SetActive(true);

        int index = base.transform.parent.GetComponent<DynamicCell>().index;
        if (index == 2)
        {
            unlock_lv.text = string.Empty + 3;
        }

        if (index == 3)
        {
            unlock_lv.text = "" + 5;
        }

        if (index == 4)
        {
            unlock_lv.text = "" + 10;
        }

        if (index == 5)
        {
            unlock_lv.text = string.Empty + 15;
        }

        if (index == 6)
        {
            unlock_lv.text = "" + 20;
        }

         if (index == 7)
         {
             unlock_lv.text = string.Empty + 30;
         }
    }

    public void onCellHasCharacter(Character character)
    {
        // Storing the character here means a later cellState read returns hasChar, as long as the
        // index is below teamMax.
        this.character = character;
        bgBtn.enabled = true;
        cellBg.gameObject.SetActive(false);
        unlock_lv.transform.parent.gameObject.SetActive(false);
        lvText.text = "LV." + character.xpLv;
        nameText.text = character.name;
        nameText.color = Common.getTextColor(character.rare);
        cellLock.enabled = false;
        avaterTexture.enabled = true;
        addChar.gameObject.SetActive(false);
        // Loads the avatar from Resources by typeid, so typeid 12 gives cards_chars/C12. Only the
        // uvRect's x is replaced with uv_x; its y, width and height stay as they were.
        string path = "cards_chars/C" + character.typeid;
        Texture texture = Resources.Load(path) as Texture;
        avaterTexture.mainTexture = texture;
        Rect uvRect = avaterTexture.uvRect;
        uvRect.x = character.uv_x;
        avaterTexture.uvRect = uvRect;
    }

    public void onCellNoCharacter()
    {
        // Unlike onCellLocked, this leaves the stored character unchanged.
        bgBtn.enabled = true;
        lvText.text = string.Empty;
        nameText.text = string.Empty;
        cellLock.enabled = false;
        avaterTexture.enabled = false;
        addChar.gameObject.SetActive(true);
        cellBg.gameObject.SetActive(false);
        unlock_lv.transform.parent.gameObject.SetActive(false);
    }

    public void onCharacterSingleSelectDlgClose(Character selected)
    {
        // A null selection does nothing. Otherwise the cell is redrawn with the character at once,
        // before the server replies.
        if (selected != null)
        {
            onCellHasCharacter(selected);
            Debug.Log("add a character.....");
            // Replaces the slot at this cell's index in a copy of the team, so GameData's own list
            // is not changed here. The copy is what ConfteamCommand sends.
            List<Character> list = new List<Character>(Singleton<GameData>.Instance.myLeague.team);
            list[getDynamicCell().index] = selected;
            CommonMask.show();
            // Both the success and error callbacks rebuild the parent DynamicGrid from GameData's
            // team and hide the mask shown just above.
            new ConfteamCommand(Account.instance.uid, list, selected, delegate(Hashtable t)
            {
                DynamicGrid grid = NGUITools.FindInParents<DynamicGrid>(gameObject);
                grid.setData(Singleton<GameData>.Instance.myLeague.team);
                CommonMask.hide();
            }, delegate(string err_code, string err_msg, Hashtable data)
            {
                NGUITools.FindInParents<DynamicGrid>(gameObject).setData(Singleton<GameData>.Instance.myLeague.team);
                CommonMask.hide();
            }).excute();
        }
    }
}
