/*
 * Quantity picker for buying a store item. Holding add or subtract changes the count at an
 * accelerating rate, while the price label and OK button show the total cost against the player's
 * coins or cash. OK passes the count to onPurchase and destroys the dialog. Init must run before
 * the first Update, because Update reads storegoods. Items with an id below 11 are capped at
 * storegoods.count and all others at COUNT_MAX, with a minimum of 1.
 */
using UnityEngine;

public class PurchasePropDlg : DlgBase
{
    const int COUNT_MAX = 999;
    const int COUNT_MIN = 1;

    public UILabel name;
    public UILabel price;
    public UILabel countTxt;
    public UIImageButton btnAdd;
    public UIImageButton btnSubtract;
    public UIImageButton okBtn;
    public UISprite priceSp;

    public delegate void IntDelegate(int count);
    public IntDelegate onPurchase;

    float time;
    int count = 1;
    /// <summary>
    /// curCount is the count when the current press began; each held frame rebuilds count from it
    /// and not from the previous frame.
    /// </summary>
    int curCount = 1;
    float acceleration = 5f;
    float velocity = 5f;
    StoreGoods storegoods;

    void Update()
    {
        setCount();
        if (storegoods.id < 11)
        {
            if (count >= storegoods.count)
            {
                btnAdd.isEnabled = false;
            }
            else
            {
                btnAdd.isEnabled = true;
            }
        }
        // Subtract is disabled at a count of 1.
        if (count < 2)
        {
            btnSubtract.isEnabled = false;
        }
        else
        {
            btnSubtract.isEnabled = true;
        }
    }

    public void Init(StoreGoods storegoods)
    {
        this.storegoods = storegoods;
        name.text = this.storegoods.name;
        setPrice();
    }

    void setCount()
    {
        if (btnAdd.isPressed && !btnSubtract.isPressed)
        {
            time += Time.deltaTime;
            // The offset is ceil(v*t + a*t*t/2). With v = a = 5, after one second that is
            // ceil(7.5) = 8, so a count that started at 1 becomes 9.
            count = curCount + Mathf.CeilToInt(velocity * time + acceleration * time * time / 2);
            if (storegoods.id < 11)
            {
                if (count > storegoods.count)
                {
                    count = storegoods.count;
                }
            }
            else if (count > COUNT_MAX)
            {
                count = COUNT_MAX;
            }
            countTxt.text = string.Empty + count;
            setPrice();
        }
        else if (btnSubtract.isPressed && !btnAdd.isPressed)
        {
            time += Time.deltaTime;
            count = curCount - Mathf.CeilToInt(velocity * time + acceleration * time * time / 2);
            if (count < 1)
            {
                count = 1;
            }
            countTxt.text = string.Empty + count;
            setPrice();
        }
        else if (!btnAdd.isPressed && !btnSubtract.isPressed)
        {
            curCount = count;
            time = 0f;
        }
            
    }

    void setPrice()
    {
        price.text = string.Empty + storegoods.price * count;
        if (storegoods.useCash == false)
        {
            priceSp.spriteName = "Icon_Attribute_Coin";
            // OK is disabled whenever the total is more than the player's coins, or cash in the
            // branch below.
            if (storegoods.price * count > Singleton<GameData>.Instance.myLeague.coins)
            {
                okBtn.isEnabled = false;
            }
            else
            {
                okBtn.isEnabled = true;
            }
        }
        else
        {
            priceSp.spriteName = "Icon_Attribute_Cash";
            if (storegoods.price * count > Singleton<GameData>.Instance.myLeague.cash)
            {
                okBtn.isEnabled = false;
            }
            else
            {
                okBtn.isEnabled = true;
            }
        }

    }

    public void OnOkBtnClicked()
    {
        Debug.Log("buy count: " + count);
        // onPurchase must be assigned before OK is pressed; the dialog is destroyed right after
        // the call.
        onPurchase(count);
        Destroy(gameObject);
    }

    public void OnCancelBtnClicked()
    {
        onClose();
        Destroy(gameObject);
    }
}
