/*
 * Shows what a reward gave the player: one init fills the dialog for a trump clip, the other for a
 * whole trump, and OK closes it.
 */
using UnityEngine;

public class RaidChipSuccessDlg : DlgBase
{
    public UILabel titleName;
    public UILabel desc;
    public UILabel trumpClipName;
    public GameObject countObj;
    public UISprite trumpSprite;
    public UISprite trumpSprite_bg;
    public UISprite trumpSprite_border;

    public void init(TrumpClip trumpClip)
    {
        titleName.text = Localization.Localize("GetTrumpChip");
        desc.text = Localization.Localize("GetTrumpChipDesc");
        // Name and rarity come from the TrumpDef registered under the clip's typeid; the label
        // gets the localized Clip suffix.
        trumpClipName.text = (TrumpDef.all[trumpClip.typeid] as TrumpDef).name + Localization.Localize("Clip");
        Common.Rare rare = (TrumpDef.all[trumpClip.typeid] as TrumpDef).rare;
        trumpClipName.color = Common.getTextColor(rare);
        trumpClipName.effectStyle = UILabel.Effect.None;

        trumpSprite.spriteName = Trump.getIconName(trumpClip.typeid);
        trumpSprite.MakePixelPerfect();
        // The background sprite name uses the rarity enum's name, so Rare.A gives Rare_bg_A.
        trumpSprite_bg.spriteName = "Rare_bg_" + rare;
        trumpSprite_border.color = Common.getBorderColor((TrumpDef.all[trumpClip.typeid] as TrumpDef).rare);
        // The count object is shown only for clips; the whole-trump overload hides it.
        countObj.SetActive(true);
    }

    public void init(Trump trump)
    {
        titleName.text = Localization.Localize("GetTrump");
        desc.text = Localization.Localize("GetTrumpDesc");
        trumpClipName.text = trump.name;
        trumpClipName.color = Common.getTextColor(trump.rare);
        trumpClipName.effectStyle = UILabel.Effect.None;

        trumpSprite.spriteName = Trump.getIconName(trump.typeid);
        trumpSprite.MakePixelPerfect();
        trumpSprite_bg.spriteName = "Rare_bg_" + trump.rare;
        trumpSprite_border.color = Common.getBorderColor(trump.rare);
        countObj.SetActive(false);
    }

    public void OnBtnOkClicked()
    {
        DlgManager.instance.ToggleMainMenuAndServerMsgObj(true);
        // onClose runs before the object is destroyed and must have been assigned by the caller,
        // as RaidChipListDlg does.
        onClose();
        Destroy(gameObject);
    }
}
