/*
 * Shows one equipment card for forging and sends the forge request. init fills the card art, name,
 * rarity, power, forge level and up to two skill rows from an Equip, and keeps that Equip in
 * curEquip. refreshResources and checkEquipClips compare the clip and coin costs from StaticData
 * with the league stock in GameData; the first fills the cost labels and the second decides
 * whether the forge button is disabled. Choosing or clearing a potion flips usePotion, which picks
 * the mode that onForgeBtnClicked sends. On success the returned Equip goes back through init, and
 * oldEquip, copied just before the request, lets showResult show the level and power before and
 * after.
 */
using System;
using UnityEngine;

public class EquipForgeDlg : DlgBase
{
    public UILabel nameText;
    public UILabel rareText;
    public UISprite rareSp;
    public UILabel powerText;
    public UILabel forgeNeedCoinsText;
    public UILabel curCoin;
    public UILabel curCash;
    public UISprite avatarSp;
    public UISprite potionSp;
    public UILabel selectTitle;
    public UILabel clearTitle;
    public UILabel otherRequiresText;
    public UIButtonMessage toggleSelectBtn;
    public UIButtonMessage avatarBgBtn;
    public UILabel infoTitle;
    public UILabel resultTitle;
    public GameObject requiredItems;
    public GameObject effectPrefab;
    public Transform effectPositionMark;
    /// <summary>
    /// Set only by the potion callbacks. init reads it to pick the potion sprite, and
    /// onForgeBtnClicked sends "b" when it is true and "a" when it is false.
    /// </summary>
    private bool usePotion;
    public string equipSorce;
    public UILabel lvText;
    private Vector3[] posArr = new Vector3[4];
    /// <summary>
    /// The equip on show, replaced by each init call. refreshResources, checkEquipClips and the
    /// forge request all read it, so init must run before any of them.
    /// </summary>
    private Equip curEquip = null;
    public UILabel equipClip1;
    public UILabel equipClip2;
    public UILabel equipClip3;
    public UILabel equipClip4;
    public UITexture cardTexture;
    public UITexture cardBg;
    public UIImageButton forgeBtn;
    public UISprite powerSprite;

    public UILabel equipSkill1;

    public UISprite equipSkill1_sprite;

    public UILabel equipSkill2;

    public UISprite equipSkill2_sprite;

    /// <summary>
    /// Holds forgeLv and power from just before a forge request, so the result dialog can compare
    /// them with the new curEquip. Its other fields are never written here.
    /// </summary>
    private Equip oldEquip = new Equip();

    private void Start()
    {

    }

    /// <summary>
    /// Fills the whole dialog from equip. It also runs again with the server's result after each
    /// forge, so every field it sets must be safe to set twice.
    /// </summary>
    public void init(Equip equip)
    {
        posArr[0] = new Vector3(100f, 35f, -1f);
        posArr[1] = new Vector3(89f, 35f, -1f);
        posArr[2] = new Vector3(100f, 10f, -1f);
        posArr[3] = new Vector3(89f, 10f, -1f);

        curEquip = equip;
        nameText.text = equip.name;
        nameText.color = Common.getTextColor(equip.rare);
        lvText.text = curEquip.forgeLv.ToString();
        // Forging stops once the level reaches the limit from StaticData. With a limit of 10, a
        // forgeLv of 10 disables the button, while 9 leaves it as it is.
        if (curEquip.forgeLv >= StaticData.getEquipForgeLvLimit())
        {
            Debug.LogError("forge limited by league level. No more forege untile league level up.");
            forgeBtn.isEnabled = false;
        }
        rareSp.spriteName = "Icon_Rare_" + equip.rare.ToString();
        string cardPath = "cards_equips/e_" + equip.typeid;
        Resources.UnloadAsset(cardTexture.mainTexture); //释放cache
        cardTexture.mainTexture = Resources.Load(cardPath) as Texture2D;
        string bgPath = "cards_equips/";
        // The use picks both the power icon and the card background. For a use outside these three
        // cases, bgPath stays the bare folder and the power icon keeps its previous sprite.
        switch (equip.use)
        {
            case Equip.Use.WEAPON:
                powerSprite.spriteName = "Icon_16";
                bgPath += "e_w_bg";
                break;
            case Equip.Use.ARMOR:
                powerSprite.spriteName = "Icon_18";
                bgPath += "e_ar_bg";
                break;
            case Equip.Use.AMULET:
                powerSprite.spriteName = "Icon_17";
                bgPath += "e_am_bg";
                break;
        }
        Resources.UnloadAsset(cardBg.mainTexture); //释放cache
        cardBg.mainTexture = Resources.Load(bgPath) as Texture2D;
        powerText.text = "+" + equip.power.ToString();
        // usePotion is not reset by init, so after a forge the potion sprite still matches the
        // last selection.
        if (usePotion)
        {
            potionSp.spriteName = "potion_forge";
            onSelectBtnToggle(true);
        }
        else
        {
            potionSp.spriteName = "potion_forge_gray";
            onSelectBtnToggle(false);
        }
        refreshResources();
		// checkEquipClips returns true when any cost is not covered, so true here disables
		// forging.
		if (checkEquipClips ())
		{
			forgeBtn.isEnabled = false;
		}
        Debug.Log("EquipClips current:" + Singleton<GameData>.Instance.myLeague.equipClips);
        Debug.Log("EquipClips forge cost equips:" + StaticData.getForgeCostEquipClips(equip.rare));
        Debug.Log("EquipClips forge cost coins:" + StaticData.getForgeCostCoins(equip.rare,equip.forgeLv));
        
        Debug.Log(equip.typeid + " , "+ equip.rare+ "," + equip.forgeLv);
        
        // The skill string is matched against localized stat words, and if it holds more than one,
        // the last match sets the icon. The label shows the string without its first two
        // characters, so a six-character skill string shows its last four. A string that matches
        // none of the words leaves the label text as it was.
        if(equip.skill1 != null){
            
            equipSkill1_sprite.gameObject.SetActive(true);
            
            if (equip.skill1.Contains(Localization.Localize("Attack"))){
                equipSkill1_sprite.spriteName = "Icon_16";
                equipSkill1.text = equip.skill1.Substring(2);
            }
            
            if (equip.skill1.Contains(Localization.Localize("Defense"))){
                equipSkill1_sprite.spriteName = "Icon_18";
                equipSkill1.text = equip.skill1.Substring(2);
            }
            
            if (equip.skill1.Contains(Localization.Localize("Hp"))){
                equipSkill1_sprite.spriteName = "Icon_17";
                equipSkill1.text = equip.skill1.Substring(2);
            }
            
            if (equip.skill1.Contains(Localization.Localize("Sprite"))){
                equipSkill1_sprite.spriteName = "Icon_15";
                equipSkill1.text = equip.skill1.Substring(2);
            } 
        
        }else{
            
            // With no skill, both the icon and its label are hidden.
            equipSkill1_sprite.gameObject.SetActive(false);
            equipSkill1.gameObject.SetActive(false);
            
        }
        
        if(equip.skill2 != null){
            
            equipSkill2_sprite.gameObject.SetActive(true);
            
            if (equip.skill2.Contains(Localization.Localize("Attack"))){
                equipSkill2_sprite.spriteName = "Icon_16";
                equipSkill2.text = equip.skill2.Substring(2);
            }
            
            if (equip.skill2.Contains(Localization.Localize("Defense"))){
                equipSkill2_sprite.spriteName = "Icon_18";
                equipSkill2.text = equip.skill2.Substring(2);
            }
            
            if (equip.skill2.Contains(Localization.Localize("Hp"))){
                equipSkill2_sprite.spriteName = "Icon_17";
                equipSkill2.text = equip.skill2.Substring(2);
            }
            
            if (equip.skill2.Contains(Localization.Localize("Sprite"))){
                equipSkill2_sprite.spriteName = "Icon_15";
                equipSkill2.text = equip.skill2.Substring(2);
            }
        
         }else{
            
            equipSkill2_sprite.gameObject.SetActive(false);
            equipSkill2.gameObject.SetActive(false);
            
        }
        
        // The skill block's parent moves to a fixed height for each mix of present skills. With
        // neither skill it keeps its current position.
        if(equip.skill1 != null && equip.skill2 != null){
            equipSkill1.transform.parent.localPosition = new Vector3(0.0f, -161.22f, 0.0f);
        }
        
        if(equip.skill1 == null && equip.skill2 != null){
            equipSkill1.transform.parent.localPosition = new Vector3(0.0f, -129.5f, 0.0f);
        }
        
        if(equip.skill1 != null && equip.skill2 == null){
            equipSkill1.transform.parent.localPosition = new Vector3(0.0f, -182.9f, 0.0f);
        }
    }
    
    
    private void Update()
    {
        
    }

    public void onSelectBtnClicked()
    {
        // Opens the potion picker with the league's forge potion count. Picking a potion calls
        // onPotionSelectedCallBack, and closing the picker does nothing here.
        PotionSelectDlg dlg = DlgManager.instance.ShowPotionSelectDlg(Singleton<GameData>.Instance.myLeague.forgePotion, Localization.Localize("forgePotion"), Localization.Localize("forgePotionDesc"), "potion_forge");
        dlg.onSelectPotion = new PotionSelectDlg.OnSelectPotion(onPotionSelectedCallBack);
        dlg.onClose = () =>
        {

        };
    }
    /// <summary>
    /// Undoes a potion choice, so the next forge is sent in "a" mode.
    /// </summary>
    public void onClearBtnClicked()
    {
        potionSp.spriteName = "potion_forge_gray";
        usePotion = false;
        onSelectBtnToggle(false);
    }
    /// <summary>
    /// Copies the pre-forge level and power, covers the screen with CommonMask and sends the forge
    /// request. On success, the result dictionary holds the new Equip under "equip" and may hold a
    /// Character under "char". On error only the log and the mask change, so the dialog keeps the
    /// old equip.
    /// </summary>
    public void onForgeBtnClicked()
    {
        oldEquip.forgeLv = curEquip.forgeLv;
        oldEquip.power = curEquip.power;
        CommonMask.show();
        new ForgeCommand(Account.instance.uid, curEquip, usePotion ? "b" : "a", t =>
        {
            Equip resultEq = t["equip"] as Equip;
            Debug.Log("resultEq.forgeLv=" + resultEq.forgeLv);
            // init must run before showResult, because showResult reads the new curEquip set here.
            init(resultEq);
            showResult();
            refreshResources();
            CommonMask.hide();
            Character character = t["char"] as Character;
            if (character != null)
            {
                // Unity names spawned copies with a "(Clone)" suffix, so this finds an open team
                // info dialog and tells it to redraw the changed character. If none is open,
                // nothing is sent.
                GameObject teamInfoObj = GameObject.Find("TeamInfoDlg(Clone)");
                if (teamInfoObj != null)
                {
                    TeamInfoDlg teamInfoDlg = teamInfoObj.GetComponent<TeamInfoDlg>();
                    teamInfoDlg.SendMessage("updateView", character);
                }
            }
        }, (err_code, err_msg, data) =>
        {
            Debug.LogError("Forge Error");
            CommonMask.hide();
        }).excute();
    }
    public void onPotionSelectedCallBack()
    {
        potionSp.spriteName = "potion_forge";
        onSelectBtnToggle(true);
        usePotion = true;
    }
    public void onSelectBtnToggle(bool isActive)
    {

    }
    public void hide()
    {
        // Destroys the dialog object rather than only hiding it.
        Destroy(gameObject);
    }
    public void showResult()
    {
        // Passes the pre-forge snapshot and the current equip to the result dialog; its close
        // handler does nothing.
        ForgeResultDlg dlg = DlgManager.instance.showForgeResultDlg(oldEquip,curEquip);
        dlg.onClose = () => {
            return;
        };
    }
    public void refreshResources()
    {
        // Fills the coin and cash labels, the coin cost for the current rarity and forge level,
        // and one row for each clip type. A row whose cost is zero is hidden. If the stock covers
        // the cost, the row shows stock/cost with the stock capped at "99+"; otherwise it shows
        // the exact stock in red. For example, a cost of 5 with 120 owned shows (99+/5), and a
        // cost of 5 with 3 owned shows (3/5) in red.
        curCoin.text = Singleton<GameData>.Instance.myLeague.coins.ToString();
        curCash.text = Singleton<GameData>.Instance.myLeague.cash.ToString();
        forgeNeedCoinsText.text = StaticData.getForgeCostCoins(curEquip.rare,curEquip.forgeLv).ToString();
        Debug.Log("curEquip:" + curEquip.forgeLv);
        EquipClips clip = StaticData.getForgeCostEquipClips(curEquip.rare);
        if (clip.e1 == 0)
        {
            equipClip1.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (clip.e1 <= Singleton<GameData>.Instance.myLeague.equipClips.e1)
            {
                equipClip1.text = "(" + (Singleton<GameData>.Instance.myLeague.equipClips.e1 > 99 ? "99+" : Singleton<GameData>.Instance.myLeague.equipClips.e1.ToString()) + "/" + clip.e1.ToString() + ")";
            }
            else
            {
                equipClip1.text = "(" + Singleton<GameData>.Instance.myLeague.equipClips.e1.ToString() + "/" + clip.e1.ToString() + ")";
                equipClip1.color = Color.red;
            }
        }
        if (clip.e2 == 0)
        {
            equipClip2.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (clip.e2 <= Singleton<GameData>.Instance.myLeague.equipClips.e2)
            {
                equipClip2.text = "(" + (Singleton<GameData>.Instance.myLeague.equipClips.e2 > 99 ? "99+" : Singleton<GameData>.Instance.myLeague.equipClips.e2.ToString()) + "/" + clip.e2.ToString() + ")";
            }
            else
            {
                equipClip2.text = "(" + Singleton<GameData>.Instance.myLeague.equipClips.e2.ToString() + "/" + clip.e2.ToString() + ")";
                equipClip2.color = Color.red;
            }
        }
        if (clip.e3 == 0)
        {
            equipClip3.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (clip.e3 <= Singleton<GameData>.Instance.myLeague.equipClips.e3)
            {
                equipClip3.text = "(" + (Singleton<GameData>.Instance.myLeague.equipClips.e3 > 99 ? "99+" : Singleton<GameData>.Instance.myLeague.equipClips.e3.ToString()) + "/" + clip.e3.ToString() + ")";
            }
            else
            {
                equipClip3.text = "(" + Singleton<GameData>.Instance.myLeague.equipClips.e3.ToString() + "/" + clip.e3.ToString() + ")";
                equipClip3.color = Color.red;
            }
        }
        if (clip.e4 == 0)
        {
            equipClip4.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (clip.e4 <= Singleton<GameData>.Instance.myLeague.equipClips.e4)
            {
                equipClip4.text = "(" + (Singleton<GameData>.Instance.myLeague.equipClips.e4 > 99 ? "99+" : Singleton<GameData>.Instance.myLeague.equipClips.e4.ToString()) + "/" + clip.e4.ToString() + ")";
            }
            else
            {
                equipClip4.text = "(" + Singleton<GameData>.Instance.myLeague.equipClips.e4.ToString() + "/" + clip.e4.ToString() + ")";
                equipClip4.color = Color.red;
            }

        }
    }
    public bool checkEquipClips()
    {
        // Returns true when the league lacks enough of any of the four clip types, or lacks the
        // coins for the current rarity and forge level; clips are checked first. False means
        // everything needed is in stock.
        EquipClips clip = StaticData.getForgeCostEquipClips(curEquip.rare);
        EquipClips cur = Singleton<GameData>.Instance.myLeague.equipClips;
        if (clip.e1 > cur.e1)
        {
            return true;
        }
        if (clip.e2 > cur.e2)
        {
            return true;
        }
        if (clip.e3 > cur.e3)
        {
            return true;
        }
        if (clip.e4 > cur.e4)
        {
            return true;
        }
        if (StaticData.getForgeCostCoins(curEquip.rare, curEquip.forgeLv) > Singleton<GameData>.Instance.myLeague.coins)
        {
            return true;
        }
        return false;
    }
    public void OnBtnCancleClicked()
    {
        // Closes through the onClose method inherited from DlgBase.
        onClose();
    }


}
