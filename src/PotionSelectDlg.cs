/*
 * Offers a potion. init fills in its count, name, description and sprite, then shows a select
 * button when any are held or a purchase button at zero. Use invokes onSelectPotion and destroys
 * the dialog; Buy clears the dialog stack and opens the game store.
 */
using UnityEngine;

public class PotionSelectDlg : DlgBase {

    public UILabel potionCount;
    public UILabel potionPrice;
    public UIButton purchaseBtn;
    public UIButton selectBtn;

    public UILabel maintitle;
    public UILabel potionName;
    public UILabel potionDesc;
    public UISprite potionSp;

    public delegate void OnSelectPotion();

    public OnSelectPotion onSelectPotion;

	// Use this for initialization
	void Start () {

	}

    public void init(int count, string name, string desc, string spId)
    {
        this.potionCount.text = "" + count.ToString();

        // Appends the name to the label's existing title text instead of replacing it.
        this.maintitle.text = maintitle.text + name;
        this.potionName.text = name;
        this.potionDesc.text = desc;
        

        this.potionSp.spriteName = spId;
        
        // Only one of the two buttons stays active: a count of zero shows purchase, and any other
        // count shows select.
        if (count == 0)
        {
            this.purchaseBtn.gameObject.SetActive(true);
            this.selectBtn.gameObject.SetActive(false);
        }
        else
        {
            this.selectBtn.gameObject.SetActive(true);
            this.purchaseBtn.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {

	}

    public void OnBtnUseClicked()
    {
        onSelectPotion();
        Destroy(this.gameObject);
    }

    public void OnBtnBuyClicked()
    {
        DlgManager.instance.clearStack();
        DlgManager.instance.ShowGameStoreDlg();
        Debug.Log("potion count is not enough ,go to shopping............");
    }
}
