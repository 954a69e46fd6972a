/*
 * Shows one team slot's character and lets the player drag it onto another slot. setData either
 * fills the card or turns it into an empty placeholder. OnMousePress and OnMouseRelease set two
 * flags, and Update reads them each frame to highlight the slot under the dragged card and to
 * raise or lower its layers. On release the cell hands its transform to the open TeamLayoutDlg,
 * which decides where it lands. Each cell must be the first child of a slot object whose siblings
 * hold the other cells.
 */
using UnityEngine;

public class TeamLayoutCell : DetailCell
{
	public UILabel nameText;
	public UILabel lvText;
	public UISprite bgLight;
	public UISprite background;
	public UITexture avatarTexture;
	public UISprite rareSp;
	public UISprite rareSp_bg;
	public UISprite lvBg;
	public UISprite emptyBg;
	public UISprite emptyBg_border;
	public UIButton btnPressed;
	public UISprite lockSprite;
	/// <summary>
	/// Last character passed to setData; the null path leaves it unchanged.
	/// </summary>
	public Character character;
	
	private bool isMousePressed = false;
	private bool isMouseReleased = false;
	
	/// <summary>
	/// Cell highlighted during the current drag, kept so its highlight can be turned off when a
	/// different cell is hovered.
	/// </summary>
	private Transform lastCell = null;
	
	public void setData(Character data)
	{
		// An empty slot hides the card parts, shows the placeholder and clears the button message,
		// drag target and scale target, so the slot cannot be pressed or dragged.
		if (data == null) {
			nameText.text = string.Empty;
			lvText.text = string.Empty;
			rareSp.transform.parent.gameObject.SetActive(false);
			lvText.transform.parent.gameObject.SetActive(false);
			avatarTexture.gameObject.SetActive(false);
			background.gameObject.SetActive(false);
			emptyBg.gameObject.SetActive(true);
			emptyBg_border.gameObject.SetActive(true);
			btnPressed.GetComponent<UIButtonMessage>().functionName = string.Empty;
			btnPressed.GetComponent<UIDragObject>().target = null;
			btnPressed.GetComponent<UIButtonScale>().tweenTarget = null;
			return;
		}
		character = data;
		rareSp.transform.parent.gameObject.SetActive(true);
		lvText.transform.parent.gameObject.SetActive(true);
		avatarTexture.gameObject.SetActive(true);
		background.gameObject.SetActive(true);
		btnPressed.GetComponent<UIButtonMessage>().functionName = "OnMousePress";
		btnPressed.GetComponent<UIDragObject>().target = transform;
		btnPressed.GetComponent<UIButtonScale>().tweenTarget = btnPressed.transform;
		nameText.text = character.name;
		nameText.color = Common.getTextColor(character.rare);
		lvText.text = string.Empty + character.xpLv;
		rareSp.spriteName = "Icon_Rare_" + character.rare;
		string path = "cards_chars/C" + character.typeid;
		// The previous avatar is unloaded before the new one is loaded from Resources by the
		// character's typeid.
		Resources.UnloadAsset(avatarTexture.mainTexture);
		Texture2D texture = Resources.Load(path) as Texture2D;
		avatarTexture.mainTexture = texture;
		emptyBg.gameObject.SetActive(false);
		emptyBg_border.gameObject.SetActive(false);
		bgLight.color = Common.getBorderColor(character.rare);
		background.color = Common.getBorderColor(character.rare);
		transform.GetComponent<UIButton>().hover = background.color;
		transform.GetComponent<UIButton>().pressed = background.color;
	}
	
	void Update ()
	{
		// Idle unless a drag is in progress or a release is still waiting to be handled.
		if(!isMousePressed && !isMouseReleased) return;
		for(int i=0; i<transform.parent.parent.childCount; ++i) {
			// Siblings are reached through the slot's parent; empty cells are never highlighted,
			// and a cell at the same world position is this one.
			if(transform.parent.parent.GetChild(i).GetChild(0).GetComponent<TeamLayoutCell>().emptyBg.gameObject.activeSelf) {
				continue;
			}
			Transform t = transform.parent.parent.GetChild(i).GetChild(0);
			
			if(t.position == this.transform.position) {
				continue;
			}
			
			if(isMousePressed && !isMouseReleased) {
				// The dragged card's place in slot space is its own local offset plus its slot's
				// position. A card in the slot at x 0 dragged 150 right is 50 from the slot at x
				// 200, under 187, so if y is also within 242 that slot is highlighted and the
				// search stops.
				if(Mathf.Abs(t.parent.localPosition.x-(this.transform.localPosition.x+this.transform.parent.localPosition.x)) < 187f) {
					if(Mathf.Abs(t.parent.localPosition.y-(this.transform.localPosition.y+this.transform.parent.localPosition.y)) < 242f) {
						if(lastCell != null && t.position != lastCell.position) {
							lastCell.GetComponent<TeamLayoutCell>().bgLight.gameObject.SetActive(false);
						}
						t.GetComponent<TeamLayoutCell>().bgLight.gameObject.SetActive(true);
						lastCell = t;
						break;
					}
				}
			}
			
			// On release every other non-empty cell loses its highlight.
			if(isMouseReleased && t.GetComponent<TeamLayoutCell>().bgLight.gameObject.activeSelf) {
				t.GetComponent<TeamLayoutCell>().bgLight.gameObject.SetActive(false);
			}
			
		}
		
		if(isMousePressed) {
			bgLight.gameObject.SetActive(true);
		}
		
		if(isMouseReleased) {
			bgLight.gameObject.SetActive(false);
		}
		
		// Moving the layers to more negative z while dragging draws this card in front of the
		// others; the release branch restores the resting depths.
		if(isMousePressed && !isMouseReleased) {
			background.transform.localPosition = new Vector3(background.transform.localPosition.x,background.transform.localPosition.y,-10f);
			bgLight.transform.localPosition = new Vector3(bgLight.transform.localPosition.x,bgLight.transform.localPosition.y,-10f);
			rareSp.transform.localPosition = new Vector3(rareSp.transform.localPosition.x,rareSp.transform.localPosition.y,-21f);
			rareSp_bg.transform.localPosition = new Vector3(rareSp_bg.transform.localPosition.x,rareSp_bg.transform.localPosition.y,-20f);
			lvText.transform.localPosition = new Vector3(lvText.transform.localPosition.x,lvText.transform.localPosition.y,-30f);
			lvBg.transform.localPosition = new Vector3(lvBg.transform.localPosition.x,lvBg.transform.localPosition.y,-13f);
			avatarTexture.transform.localPosition = new Vector3(avatarTexture.transform.localPosition.x,avatarTexture.transform.localPosition.y,-10f);
		}
		if(isMouseReleased) {
			// Clearing the flag here makes the next frame return early.
			isMouseReleased = false;
			background.transform.localPosition = new Vector3(background.transform.localPosition.x,background.transform.localPosition.y,0f);
			bgLight.transform.localPosition = new Vector3(bgLight.transform.localPosition.x,bgLight.transform.localPosition.y,0f);
			rareSp.transform.localPosition = new Vector3(rareSp.transform.localPosition.x,rareSp.transform.localPosition.y,-6f);
			rareSp_bg.transform.localPosition = new Vector3(rareSp_bg.transform.localPosition.x,rareSp_bg.transform.localPosition.y,-9f);
			lvText.transform.localPosition = new Vector3(lvText.transform.localPosition.x,lvText.transform.localPosition.y,-10f);
			lvBg.transform.localPosition = new Vector3(lvBg.transform.localPosition.x,lvBg.transform.localPosition.y,-9f);
			avatarTexture.transform.localPosition = new Vector3(avatarTexture.transform.localPosition.x,avatarTexture.transform.localPosition.y,-2.45f);
		}
	}
	
	public void OnMousePress()
	{
		isMousePressed = true;
		isMouseReleased = false;
	}
	
	public void OnMouseRelease()
	{
		isMousePressed = false;
		isMouseReleased = true;
		GameObject dlg = GameObject.Find("TeamLayoutDlg(Clone)");
		if(dlg != null) {
			TeamLayoutDlg teamLayoutDlg = dlg.GetComponent<TeamLayoutDlg>();
			teamLayoutDlg.OnCellMouseReleased(transform);
		}
	}
	
}
