/*
 * Fills or clears one item cell: showInfo sets the icon, the optional label, a rarity-coloured
 * border and a rarity background, while hideInfo restores the empty look with a white alternate
 * border and shows the optional title instead.
 */
using UnityEngine;

public class Thumbnail : MonoBehaviour {
    public UIImageButton button;
    public UISprite cellBg_Border;
    public UISprite sprite;
    public UILabel label;

    public UILabel titleLabel;

    public UISprite cellBg_center;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The border colour comes from Common.getBorderColor(rare), and the background sprite is
    /// "Rare_bg_" plus the rarity's enum name; label and cellBg_center may be unassigned.
    /// </summary>
    public void showInfo(string spName, string lab, Common.Rare rare) {
        if (titleLabel)
            titleLabel.active = false;
        sprite.spriteName = spName;
        sprite.MakePixelPerfect();
		if (label != null) {
			label.text = lab;
		}
        cellBg_Border.spriteName = "dlg_2_66";
        cellBg_Border.color = Common.getBorderColor(rare);

        sprite.active = true;
		if(label!=null)
        label.active = true;
        if (cellBg_center != null) {
            cellBg_center.active = true;
            cellBg_center.spriteName = "Rare_bg_"+rare.ToString();
        }
    }

    /// <summary>
    /// Undoes showInfo, and is the only place titleLabel is shown.
    /// </summary>
    public void hideInfo() {
        if (titleLabel)
            titleLabel.active = true;
        sprite.active = false;
		if(label!=null)
        label.active = false;
        cellBg_Border.color = new Color(1, 1, 1);
        cellBg_Border.spriteName = "dlg_2_66_1";
        if (cellBg_center != null) {
            cellBg_center.active = false;
        }
    }
}
