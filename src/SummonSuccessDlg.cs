/*
 * Fills a detail card for a newly summoned character from a result table holding character and
 * isSp entries, including level and mind progress bars and the card art, and closes on OK.
 */
using UnityEngine;
using System.Collections;

public class SummonSuccessDlg : DlgBase
{
    public UILabel nameText;
    public UILabel xpLvText;
    public UILabel hpText;
    public UILabel atkText;
    public UILabel defText;
    public UILabel spText;
    public UILabel priceText;
    public UILabel descText;
    public UISprite rareSprite;
    public UITexture cardTexture;
    public ProgressBar charLvBar;
    public ProgressBar mindLvBar;
    public UILabel mindText;
    public GameObject sp;

    public void init(Hashtable t)
    {
        Character newCharacter = t["character"] as Character;
        Debug.Log("newCharacter.uid=" + newCharacter.uid+"   newCharacter.typeid="+newCharacter.typeid);
        nameText.text = newCharacter.name;
        nameText.color = Common.getTextColor(newCharacter.rare);
        xpLvText.text = string.Empty+newCharacter.xpLv;
        hpText.text = string.Empty+newCharacter.currentHp;
        atkText.text = string.Empty+newCharacter.currentAtk;
        defText.text = string.Empty + newCharacter.currentDef;
		spText.text = string.Empty+newCharacter.currentSp;
        priceText.text = string.Empty+newCharacter.price;
        descText.text = newCharacter.name+"\n"+newCharacter.desc;
        mindText.text = newCharacter.mindLv.ToString();

        // Each bar shows progress inside the current level: the value minus the level's minimum
        // over the level's span, so xp 150 in a 100 to 300 level gives 50 of 200, labelled 50/200.
        LevelData charPcdData = StaticData.getCharXpLvData(newCharacter.xp);
        charLvBar.updateBar(Mathf.FloorToInt(newCharacter.xp - charPcdData.thisLvMin), 0, charPcdData.thisLvMax - charPcdData.thisLvMin, Mathf.FloorToInt(newCharacter.xp - charPcdData.thisLvMin) + "/" + (charPcdData.thisLvMax - charPcdData.thisLvMin));

        LevelData mindPcdData = StaticData.getCharMindLvData(newCharacter.mind);
        mindLvBar.updateBar(Mathf.FloorToInt(newCharacter.mind - mindPcdData.thisLvMin), 0, mindPcdData.thisLvMax - mindPcdData.thisLvMin, Mathf.FloorToInt(newCharacter.mind - mindPcdData.thisLvMin) + "/" + (mindPcdData.thisLvMax - mindPcdData.thisLvMin));

        // The table must hold a bool under isSp, which toggles the sp marker.
        bool isSp = (bool)t["isSp"];
        if (isSp)
        {
            sp.SetActive(true);
        }
        else
        {
            sp.SetActive(false);
        }

        rareSprite.spriteName = "Icon_Rare_" + newCharacter.rare.ToString();
        string cardPath = "cards_chars/C" + newCharacter.typeid;
        // The previous texture is unloaded before C plus the typeid is loaded from cards_chars in
        // Resources.
        Resources.UnloadAsset(cardTexture.mainTexture);
        Texture2D tex = Resources.Load(cardPath) as Texture2D;
        cardTexture.mainTexture = tex;
        // Height is fixed at 620 and width keeps the aspect ratio with integer division: a 512 by
        // 1024 texture gets width 310.
        cardTexture.transform.localScale = new Vector3(tex.width * 620 / tex.height, 620, 1);
    }


	void Update()
	{	}

    public void OnBtnOKClicked()
    {
		// onClose must have been set by the caller; it runs before the dialog is destroyed.
		onClose();
        GameObject.Destroy(gameObject);
    }

}
