/*
 * Runs the pass-on flow. init stores target characterA. onSelectCharacterClicked lets the user
 * pick source characterB, which fills the preview of the XP and mind characterA gains.
 * OnBtnPassonClicked sends PassonCommand. On success the OnPlayPassonEffect coroutine plays the
 * fade effects, then opens a result dialog, and closing that dialog calls OnFinished to reset the
 * screen. The useXpPotion flag is shared by all of these: it changes the pass-on rate in the
 * preview, the mode string sent to the server, and which handler the one toggle button calls.
 */
using UnityEngine;
using System.Collections;

public class CharacterPassonDlg : DlgBase {
	
	public Character characterA;
	public UILabel ANameText;
	public UILabel AXpLvText;
	public UISprite ARareText;
	public UILabel AMindXpText;
	public UILabel AMindXpLvText;

	public Character characterB;
	public GameObject resolutePreview;
	public GameObject selectCard;
	public GameObject beforeSelectCard;
	public GameObject passonAnimationBtn;
	public UILabel BNameText;
	public UILabel BXpLvText;
	public UISprite BRareText;
	public UILabel BMindXpText;
	public UILabel BMindXpLvText;

	public UILabel previewAExpName;
	public UILabel previewBExpName;
	public UILabel lv_form;
	public UILabel lv_to;
	public UILabel exp;
	public UILabel exp_add;
	public UISprite expSprite;
	public UISprite expAddSprite;
	public ProgressBar expBar;
	public ProgressBar expAddBar;
	public UILabel previewAMindName;
	public UILabel previewBMindName;
	public UILabel mindLv_form;
	public UILabel mindLv_to;
	public UILabel mindExp;
	public UILabel mindExp_add;
	public UISprite mindExpSprite;
	public UISprite mindExpAddSprite;
	public ProgressBar mindExpBar;
	public ProgressBar mindExpAddBar;
	
	public UISprite cardIcon;
	public UISprite cardIcon_border;
	public UIImageButton btnPasson;
	public UISprite potionIcon;

	/// <summary>
	/// The flag is never reset in init, so a potion choice carries over when the same instance is
	/// initialized again.
	/// </summary>
	private bool useXpPotion;
	public UIButtonMessage toggleSelectBtn;
	public UILabel selectLabel;
	public UILabel clearLabel;
	public UILabel passonSuccess;
	public UITexture passonLeft;
	public GameObject passonLeftObj;
	public UITexture passonRight;
	public UISprite passonRight_bg;
	public GameObject passonEffect1;
	public GameObject passonEffect2;
	public GameObject passonEffect3;
	public Transform passonTransMark;
	
	/// <summary>
	/// Hides the preview, the chosen-card panel and the animation button, and disables the pass-on
	/// button until a source is picked. The potion UI is then synced to the current useXpPotion.
	/// </summary>
	public void init(Character character){
		this.characterA=character;
		resolutePreview.SetActive(false);
		selectCard.SetActive(false);
		passonAnimationBtn.SetActive(false);
		if(characterA!=null){
			ANameText.text = characterA.name;
			ANameText.color = Common.getTextColor(characterA.rare);
			AXpLvText.text = ""+characterA.xpLv;
			ARareText.spriteName = "Icon_Rare_"+characterA.rare;
			AMindXpText.text = ""+characterA.mind;
			AMindXpLvText.text = ""+characterA.mindLv;
			cardIcon.spriteName = "c"+characterA.typeid;
			cardIcon_border.color = Common.getBorderColor(characterA.rare);
		}
		btnPasson.isEnabled = false;
		if(this.useXpPotion == true){
			potionIcon.spriteName = "potion_passon";
			onSelectPotionBtnToggle(false);
			// The same UIButtonMessage calls the function named here, so this one button switches
			// between select and clear.
			toggleSelectBtn.functionName = "onClearPotionBtnClicked";
		}else{
			potionIcon.spriteName = "potion_passon_gray";
			onSelectPotionBtnToggle(true);
			toggleSelectBtn.functionName = "onSelectPotionBtnClicked";
		}
	}

	public void OnBtnPassonClicked(){
		CommonMask.show();
		// The mode string is "b" when a potion is selected and "a" otherwise.
		new PassonCommand(Account.instance.uid, this.characterB,this.characterA,(this.useXpPotion == true ? "b" :"a"),delegate(System.Collections.Hashtable t) {
			// The button is disabled again so the same request cannot be sent twice while the
			// effect plays.
			btnPasson.isEnabled = false;
			passonAnimationBtn.SetActive(true);

			string cardURL = "C"+characterA.typeid;
			Resources.UnloadAsset(passonLeft.mainTexture);
			this.passonLeft.mainTexture = Resources.Load("cards_chars/"+cardURL)as Texture2D;
			// Both cards are scaled to a height of 610 with the aspect ratio kept. The right
			// card's alpha is reset to 1 because the effect fades it to 0.
			passonLeft.transform.localScale = new Vector3(passonLeft.mainTexture.width * 610 / passonLeft.mainTexture.height,610,1);

			cardURL = "C"+characterB.typeid;
			this.passonRight.mainTexture = Resources.Load("cards_chars/" + cardURL)as Texture2D;
			passonRight.transform.localScale = new Vector3(passonRight.mainTexture.width * 610 / passonRight.mainTexture.height,610,1);
			this.passonRight.color = new Color(1,1,1,1);
			passonRight_bg.color = new Color(1,1,1,1);

			// The updated character from the response key "character" is passed to the effect and
			// then to OnFinished to refresh the labels.
			Character targetChar=t["character"] as Character;
			Debug.Log("targetChar:"+targetChar);
			StartCoroutine(OnPlayPassonEffect(targetChar));

			CommonMask.hide();
		}, delegate(string err_code, string err_msg, System.Collections.Hashtable data) {
			Debug.LogError("loadLeagueError");
			CommonMask.hide();
		}).excute();
	}
	
	public void onSelectCharacterClicked(){
		var forbidenCharacters = new System.Collections.Generic.List<Character>(Singleton<GameData>.Instance.myLeague.team);
		forbidenCharacters.Add (characterA);
		var dlg = DlgManager.instance.ShowCharacterSingleSelectDlg(forbidenCharacters);
		// The picked character, or null on cancel, arrives in onCharacterSingleSelectDlgClose.
		dlg.onCharacterSingleSelectDlgClose = this.onCharacterSingleSelectDlgClose;
		dlg.onClose = delegate()
		{
		};
	}

	public void onClearPotionBtnClicked(){
		potionIcon.spriteName = "potion_passon_gray";
		useXpPotion = false;
		onSelectPotionBtnToggle(true);
		toggleSelectBtn.functionName = "onSelectPotionBtnClicked";
		InitResolutePreviewDatas();
	}

	public void onSelectPotionBtnClicked(){
		PotionSelectDlg dlg = DlgManager.instance.ShowPotionSelectDlg(Singleton<GameData>.Instance.myLeague.xpPotion, Localization.Localize ("xpPotion"),Localization.Localize ("xpPotionDesc"),"potion_passon");
		dlg.onSelectPotion =  new PotionSelectDlg.OnSelectPotion(onSelectPotion);
		dlg.onClose = delegate() {
		};
	}

	public void onSelectPotion(){
		potionIcon.spriteName = "potion_passon";
		useXpPotion = true;
		onSelectPotionBtnToggle(false);
		toggleSelectBtn.functionName = "onClearPotionBtnClicked";
		InitResolutePreviewDatas();
	}

	/// <summary>
	/// Null (cancel) leaves the screen as it was. Otherwise B's labels and icon are filled, the
	/// preview is computed, and the pass-on button is wired and enabled.
	/// </summary>
	public void onCharacterSingleSelectDlgClose(Character selected){
		this.characterB = selected;
		if(characterB!=null){
			BNameText.text = characterB.name;
			BNameText.color = Common.getTextColor(characterB.rare);
			BXpLvText.text = ""+characterB.xpLv;
			BRareText.spriteName = "Icon_Rare_"+characterB.rare;
			BMindXpText.text = ""+characterB.mind;
			BMindXpLvText.text = ""+characterB.mindLv;
			// Reads the "icon" child's first and second children as the card sprite and its
			// border.
			UISprite selectCardIcon =selectCard.transform.FindChild("icon").GetChild(0).GetComponent<UISprite>();
			selectCardIcon.spriteName = "c"+characterB.typeid;
			UISprite selectCardIcon_border =selectCard.transform.FindChild("icon").GetChild(1).GetComponent<UISprite>();
			selectCardIcon_border.color = Common.getBorderColor(characterB.rare);
			resolutePreview.SetActive(true);
			InitResolutePreviewDatas();
			beforeSelectCard.SetActive(false);
			selectCard.SetActive(true);
			btnPasson.GetComponent<UIButtonMessage>().functionName = "OnBtnPassonClicked";
			btnPasson.isEnabled = true;
		}
	}

	/// <summary>
	/// Without a source there is nothing to preview. This method is also run after every potion
	/// change, so the numbers follow the current rate.
	/// </summary>
	private void InitResolutePreviewDatas(){
		if(characterB == null) return;
		previewAExpName.text = characterA.name;
		previewAExpName.color = Common.getTextColor(characterA.rare);
		previewBExpName.text = characterB.name;
		previewBExpName.color = Common.getTextColor(characterB.rare);

		previewAMindName.text = characterA.name;
		previewAMindName.color = Common.getTextColor(characterA.rare);
		previewBMindName.text = characterB.name;
		previewBMindName.color = Common.getTextColor(characterB.rare);

		float passonRate = StaticData.getPassonRate(characterA.rare,characterB.rare,useXpPotion);
		// For example, a rate of 0.5 and B.xp of 1234 gives floor(617.0) = 617.
		int xpAdd = Mathf.FloorToInt(passonRate * characterB.xp);
		// A source with zero mind still gives rate × 100; for example, 0.5 gives 50.
		float mindAdd = (characterB.mind == 0 ? passonRate * 100 :(passonRate * characterB.mind));
		Debug.Log("expadd="+xpAdd);
		Debug.Log("mindadd="+mindAdd);
		exp.text = ""+characterA.xp;
		exp_add.text = xpAdd+"";
		LevelData xpLvData = StaticData.getCharXpLvData(characterA.xp);
		expBar.updateBar(characterA.xp, xpLvData.thisLvMin, xpLvData.thisLvMax, "");
		// Both bars use characterA's current level range, so the added value can run past the
		// bar's max when A levels up.
		expAddBar.updateBar(characterA.xp + xpAdd, xpLvData.thisLvMin, xpLvData.thisLvMax, "+"+xpAdd);
		lv_form.text = ""+characterA.xpLv;
		lv_to.text = ""+StaticData.getCharXpLvData(characterA.xp + xpAdd).currentLv;

		mindExp.text = ""+characterA.mind;
		mindExp_add.text = mindAdd+"";
		LevelData mindLvData = StaticData.getCharMindLvData(characterA.mind);
		// Mind is scaled by 100 and floored to fit the integer bar; for example, 3.456 becomes
		// 345.
		mindExpBar.updateBar(Mathf.FloorToInt(characterA.mind*100), mindLvData.thisLvMin * 100, mindLvData.thisLvMax * 100, "");
		mindExpAddBar.updateBar(Mathf.FloorToInt((characterA.mind + mindAdd)*100), mindLvData.thisLvMin * 100, mindLvData.thisLvMax * 100, "+"+mindAdd);
		mindLv_form.text = ""+characterA.mindLv;
		// The target level is looked up from the summed value, not from the current level.
		mindLv_to.text = ""+StaticData.getCharMindLvData(characterA.mind + mindAdd).currentLv;
	}

	/// <summary>
	/// Moves the left card back from x = 289, where the effect left it, and returns to the
	/// pre-selection layout. It clears the potion through the same handler the button uses.
	/// characterB stays assigned.
	/// </summary>
	public void OnFinished(Character targetChar){
		AMindXpText.text = ""+targetChar.mind;
		AMindXpLvText.text = ""+targetChar.mindLv;
		AXpLvText.text = ""+targetChar.xpLv;
		passonLeftObj.transform.localPosition = Vector3.zero;
		passonAnimationBtn.SetActive(false);
		btnPasson.isEnabled = false;
		resolutePreview.SetActive(false);
		beforeSelectCard.SetActive(true);
		selectCard.SetActive(false);
		onClearPotionBtnClicked();
	}

	/// <summary>
	/// true shows the "select" label and hides the "clear" label; false does the reverse.
	/// </summary>
	public void onSelectPotionBtnToggle(bool isActive){
		this.clearLabel.active = !isActive;
		this.selectLabel.active = isActive;
	}

	/// <summary>
	/// Three rounds of effects fade the right card's alpha from 1 to 0.6, 0.3 and 0, with 0.7 s
	/// between effects. The left card then slides to x = 289, the success label shows for 0.7 s,
	/// and the result dialog opens about 6.4 s after the start.
	/// </summary>
	IEnumerator OnPlayPassonEffect(Character targetChar){
		OnCreatePassonEffect(passonEffect1);
		yield return new WaitForSeconds(0.7f);
		OnCreatePassonEffect(passonEffect3);
		yield return new WaitForSeconds(0.7f);

		passonRight.color = new Color(1,1,1,0.6f);
		passonRight_bg.color = new Color(1,1,1,0.6f);
		OnCreatePassonEffect(passonEffect2);
		yield return new WaitForSeconds(0.7f);
		OnCreatePassonEffect(passonEffect3);
		yield return new WaitForSeconds(0.7f);

		passonRight.color = new Color(1,1,1,0.3f);
		passonRight_bg.color = new Color(1,1,1,0.3f);
		OnCreatePassonEffect(passonEffect2);
		yield return new WaitForSeconds(0.7f);
		OnCreatePassonEffect(passonEffect3);
		yield return new WaitForSeconds(0.7f);

		passonRight.color = new Color(1,1,1,0);
		passonRight_bg.color = new Color(1,1,1,0);
		OnCreatePassonEffect(passonEffect2);
		yield return new WaitForSeconds(1.2f);
		passonLeftObj.transform.localPosition = new Vector3(289,0,0);
		yield return new WaitForSeconds(0.3f);
		this.passonSuccess.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		this.passonSuccess.gameObject.SetActive(false);

		// The result dialog gets the preview's added-XP and added-mind strings, not values from
		// the server reply.
		PassonResultDlg dlg = DlgManager.instance.showPassonResultDlg(useXpPotion,exp_add.text,mindExp_add.text);
		dlg.onClose = delegate() {
			OnFinished(targetChar);
		};
	}

	private void OnCreatePassonEffect(GameObject passonEffect){
		GameObject effect = Instantiate(passonEffect) as GameObject;
		// The tween's start and end are both passonTransMark, so the copy is held at that mark's
		// transform.
		TweenTransform tweenTransform = effect.AddComponent<TweenTransform>();
		tweenTransform.from = passonTransMark;
		tweenTransform.to = passonTransMark;
	}
}
