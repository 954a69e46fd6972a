/*
 * Keeps the player status bar in step with the league data in GameData by re-reading it every
 * frame: coins, cash, level and XP progress, energy and rage. The add buttons are shown only while
 * their value is below its maximum, and they open the potion supply dialog for energy or rage.
 */
using UnityEngine;

public class LeagueInfo : MonoBehaviour {
    public UILabel NameText;
    public UILabel lvText;
    public UILabel coinsText;
    public UILabel cashText;
    
    public ProgressBar xpBar;

    public UILabel energyText;
    public UILabel rageText;
    public UIButton energyAddBtn;
    public UIButton rageAddBtn;
    public UILabel enegyCDText;
    public UILabel rageCDText;

    LevelData ld;

	// Use this for initialization
	void Start () {
        
        // Start fixes the positions of the coin label and the energy button, and gives both add
        // buttons a mid-grey hover colour (128/255 per channel) and the Button_Add sprite.
        coinsText.transform.localPosition = new Vector3(110f, 670f, -5f);
        energyAddBtn.transform.localPosition = new Vector3(231.59f, 600.8145f, 0f);
        energyAddBtn.hover = new Color(128f / 255f, 128f / 255f, 128f / 255f, 255f / 255f);
        rageAddBtn.hover = new Color(128f / 255f, 128f / 255f, 128f / 255f, 255f / 255f);
        NameText.text = Account.instance.name;
        energyAddBtn.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Button_Add";
        rageAddBtn.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Button_Add";
    }
	
	// Update is called once per frame
	void Update () {
        coinsText.text = "" + Singleton<GameData>.Instance.myLeague.coins;
        cashText.text = "" + Singleton<GameData>.Instance.myLeague.cash;
        //我的等级变了或者超过本等级最高级别的XP
        if (ld == null || Singleton<GameData>.Instance.myLeague.leagueXp >= ld.thisLvMax)
        {
            // Level data is looked up only when none is cached or XP has reached this level's
            // maximum, so the table is not searched every frame.
            ld = StaticData.getLeagueXpLvData(Singleton<GameData>.Instance.myLeague.leagueXp);
            lvText.text = "" + ld.currentLv;
        }
        // The bar shows XP within the current level: with thisLvMin 100, thisLvMax 250 and XP 160
        // it is filled to 60 of 150 and the text reads 60/150.
        xpBar.updateBar(Singleton<GameData>.Instance.myLeague.leagueXp - ld.thisLvMin, 0, ld.thisLvMax - ld.thisLvMin, (Singleton<GameData>.Instance.myLeague.leagueXp - ld.thisLvMin) + "/" + (ld.thisLvMax - ld.thisLvMin));
        energyText.text = "" + Singleton<GameData>.Instance.myLeague.energy + "/" + "" + Singleton<GameData>.Instance.myLeague.maxEnergy;
        rageText.text = "" + Singleton<GameData>.Instance.myLeague.rage + "/" + "" + Singleton<GameData>.Instance.myLeague.maxRage;
        //add button
        energyAddBtn.gameObject.SetActive(Singleton<GameData>.Instance.myLeague.energy < Singleton<GameData>.Instance.myLeague.maxEnergy);
        rageAddBtn.gameObject.SetActive(Singleton<GameData>.Instance.myLeague.rage < Singleton<GameData>.Instance.myLeague.maxRage);
	}

    public void OnBtnSupplyEnergyClicked()
    {
        //正处於tutorialforce的action dragon excute中，这个窗口暂时不能弹出来
        if (TutorialCenter.getInstance().tutorialStep == 13)
        {
            return;
        }
        PotionSupplyDlg energySupplyPlg = DlgManager.instance.showPotionSupplyDlg(FakeData.PotionType.ENERGY);
        energySupplyPlg.onClose = () => { return; };
    }

    public void OnBtnSupplyRageClicked()
    {
        // The rage button has no tutorial-step check, unlike the energy one.
        PotionSupplyDlg rageSupplyDlg = DlgManager.instance.showPotionSupplyDlg(FakeData.PotionType.RAGE);
        rageSupplyDlg.onClose = () => { return; };
    }
}
