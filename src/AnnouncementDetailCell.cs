/*
 * Fills an announcement cell from a GameMessage: its title and description texts, which action
 * buttons are visible, and which reward icon is shown. The buttons are chosen by the message's use
 * and the icon by its typeid, in two separate passes.
 */
using UnityEngine;

public class AnnouncementDetailCell : DetailCell
{
	public SysFontText msgTitle;
	public SysFontText desc;
	public UISprite energySprite;
	public GameObject goBtn;
	public GameObject purchaseBtn;

	public GameObject item1;
	public GameObject item4;
	public GameObject item5;

	private GameMessage message;

	public override void OnIn(object data){
		// The cast throws InvalidCastException if the cell is given anything other than a
		// GameMessage.
		message = (GameMessage)data;
		msgTitle.Text = message.title;
		desc.Text = message.desc;

		// The purchase button is hidden in every case below, and the go button shows only for
		// Battle and Reward. A use outside these five cases leaves both buttons as they were.
		if(message.use == GameMessage.Use.Notice)
		{
			purchaseBtn.SetActive(false);
			goBtn.SetActive(false);
		}
		if(message.use == GameMessage.Use.Battle)
		{
			purchaseBtn.SetActive(false);
			goBtn.SetActive(true);
		}
		if(message.use == GameMessage.Use.Reward)
		{
			purchaseBtn.SetActive(false);
			goBtn.SetActive(true);
		}
		if(message.use == GameMessage.Use.Festival)
		{
			purchaseBtn.SetActive(false);
			goBtn.SetActive(false);
		}
		if(message.use == GameMessage.Use.Purchase)
		{
			purchaseBtn.SetActive(false);
			goBtn.SetActive(false);
		}

		// Each typeid from "1" to "6" shows at most one of energySprite, item1, item4 and item5
		// and hides the rest. Any other typeid leaves all four untouched.
		if(message.typeid == "1")
		{
			energySprite.gameObject.SetActive(false);
			item1.SetActive(true);
			item4.SetActive(false);
			item5.SetActive(false);
		}

		if(message.typeid == "2")
		{
			// Types "2" and "3" both show energySprite but place it at different local positions.
			energySprite.gameObject.SetActive(true);
			item1.SetActive(false);
			item4.SetActive(false);
			item5.SetActive(false);
			energySprite.transform.localPosition = new Vector3(258.7f,159.7f,0f);
		}

		if(message.typeid == "3")
		{
			energySprite.gameObject.SetActive(true);
			item1.SetActive(false);
			item4.SetActive(false);
			item5.SetActive(false);
			energySprite.transform.localPosition = new Vector3(-199.55f,136.15f,0f);
		}

		if(message.typeid == "4")
		{
			energySprite.gameObject.SetActive(false);
			item1.SetActive(false);
			item4.SetActive(true);
			item5.SetActive(false);
		}

		if(message.typeid == "5")
		{
			energySprite.gameObject.SetActive(false);
			item1.SetActive(false);
			item4.SetActive(false);
			item5.SetActive(true);
		}

		if(message.typeid == "6")
		{
			energySprite.gameObject.SetActive(false);
			item1.SetActive(false);
			item4.SetActive(false);
			item5.SetActive(false);
		}
	}

	public override void OnOut(){
	}
}
