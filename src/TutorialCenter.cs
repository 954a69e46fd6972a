/*
 * Drives a fourteen-step tutorial from one object that persists across scenes. Each GoToStepN acts
 * only when tutorialStep equals N. It then advances the counter, swaps the previous step's clone
 * under DlgManager for the new prefab, places that clone's Block mask on its Arrow in screen space
 * and saves the step as the SeenTutorial achievement. A one-second coroutine then lets Update
 * advance steps one to five on a tap. Step fourteen also follows a tap, while the other steps wait
 * for outside calls. The methods share tutorialStep, five wait flags and objects found by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialCenter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever Tutorial copy woke last; getInstance creates a new
    /// copy only while this is null.
    /// </summary>
    private static TutorialCenter instance;
    /// <summary>
    /// Holds the next step to run, not the one on screen: GoToStepN runs only while this equals N
    /// and raises it to N+1, so after step 14 it is 15. It is public and serialized, so the prefab
    /// can supply a different start value, which Start compares with finalStep.
    /// </summary>
    public int tutorialStep = 1;
	/// <summary>
	/// Start destroys the object at once when tutorialStep has already reached this value.
	/// </summary>
	private int finalStep = 14;
	
    /// <summary>
    /// Every prefab except objStep13 needs children named Arrow and Block, and Block must carry a
    /// MaskScreen, because the step methods look them up by those names.
    /// </summary>
    public GameObject objStep1;
	public GameObject objStep2;
	public GameObject objStep3;
	public GameObject objStep4;
	public GameObject objStep5;
	public GameObject objStep6;
	public GameObject objStep7;
	public GameObject objStep8;
	public GameObject objStep9;
	public GameObject objStep10;
	public GameObject objStep11;
	public GameObject objStep12;
	public GameObject objStep13;
	public GameObject objStep14;
	
	/// <summary>
	/// waitForSeconds sets these one second after steps 1 to 5 appear. While a flag is true, Update
	/// sends any held or new press to the next GoToStep. Nothing clears them, so later calls reach
	/// that GoToStep and stop at its tutorialStep guard.
	/// </summary>
	private bool step1Wait;
	private bool step2Wait;
	private bool step3Wait;
	private bool step4Wait;
	private bool step5Wait;
	
    /// <summary>
    /// Lazily creates the Tutorial prefab from Resources. Instantiate runs Awake at once, which
    /// assigns instance, and GetComponent then assigns the same component again.
    /// </summary>
    public static TutorialCenter getInstance()
    {
        if (instance == null)
        {
            GameObject tutorial = (GameObject)GameObject.Instantiate(Resources.Load("Tutorial"));
            instance = tutorial.GetComponent<TutorialCenter>();
        }

        return instance;
    }
    /// <summary>
    /// Runs after Awake and before the first Update. DontDestroyOnLoad keeps the tutorial and its
    /// counter across scene loads. If the counter already stands at finalStep or beyond, the object
    /// is destroyed at the end of this frame instead.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (tutorialStep >= finalStep)
        {
            Destroy(gameObject);
        }
    }

    void Awake()
    {
        // Claims the singleton slot before Start or any GoToStep call can use it. The loop below
        // then hides every child, so no part of the prefab shows until a step spawns its own
        // clone.
        instance = this;
        //释放引导
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// GetMouseButton is true on every frame the button is held, not only on the press. Once a flag
    /// is set, a long press can therefore pass through several steps, one per second as each
    /// coroutine arms the next flag.
    /// </summary>
    void Update()
    {
		if(step1Wait && Input.GetMouseButton(0)){
			GoToStep2();
		}
		if(step2Wait && Input.GetMouseButton(0)){
			GoToStep3();
		}
		if(step3Wait && Input.GetMouseButton(0)){
			GoToStep4();
		}
		if(step4Wait && Input.GetMouseButton(0)){
			GoToStep5();
		}
		if(step5Wait && Input.GetMouseButton(0)){
			GoToStep6();
		}
		
		// After GoToStep13 the counter is 14, so the first frame with the button held shows step
		// 14 and raises the counter to 15, which ends this branch. This branch has no wait flag,
		// so a press still held when GoToStep13 runs advances at once.
		if(tutorialStep==14 && Input.GetMouseButton(0)){
			GoToStep14();
		}
    }

    /// <summary>
    /// Nothing in this class calls this method. It does nothing unless the counter is still 1, so
    /// repeated calls are ignored.
    /// </summary>
    public void GoToStep1()
    {
        if (tutorialStep == 1)
        {
                // Incremented first, so waitForSeconds, started at the end, reads 2 and arms
                // step1Wait.
                tutorialStep++;
				UM.instance.onEvent("Tutorial","1");
				
				// Unity names the clone after the prefab with a "(Clone)" suffix. The lookups
				// below search for Step1(Clone), so the prefab must be named Step1.
				GameObject step1 = (GameObject)Instantiate(objStep1);
				// Parenting under DlgManager and resetting local position and scale place the
				// overlay in the dialog layer, wherever the prefab was authored.
				step1.transform.parent = GameObject.Find("DlgManager").transform;
				step1.transform.localPosition = Vector3.zero;
				step1.transform.localScale = Vector3.one;
				// The clone must be active before the next line, because GameObject.Find only
				// returns active objects.
				step1.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step1(Clone)").transform.FindChild("Arrow");
				// Shifts the arrow's world position by a small offset before projecting, so the
				// mask centre lies beside the arrow's pivot; each step uses its own offset.
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.05f,arrow1.position.y+0.08f,arrow1.position.z);
				// Projects through the camera on NGUI's 2D Camera object, giving pixel coordinates
				// with the origin at the bottom left, which are passed to the mask.
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step1(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				// Rescales the prefab's mask size from a 500 by 800 reference to this screen. With
				// floating-point values, a width of 100 on a 1000-pixel-wide screen becomes
				// 1000*(100/500)=200, and a height of 80 on a 1600-pixel-high screen becomes 160.
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				// Stores the step reached as a string and saves at once, so progress is kept if
				// the game closes between steps.
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "1");
        		Singleton<GameData>.Instance.save();
        		// Arms step1Wait after one second, so Update ignores presses during that second.
        		StartCoroutine(waitForSeconds());
        }
    }
	
	public void GoToStep2()
    {
        if (tutorialStep == 2)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","2");
				// Removes the previous step's overlay before adding this one, so only the new
				// step's clone stays under DlgManager.
				Destroy(GameObject.Find("Step1(Clone)"));
				
				GameObject step2 = (GameObject)Instantiate(objStep2);
				step2.transform.parent = GameObject.Find("DlgManager").transform;
				step2.transform.localPosition = Vector3.zero;
				step2.transform.localScale = Vector3.one;
				step2.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step2(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.01f,arrow1.position.y+0.03f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step2(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "2");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
        }
    }
	
	public void GoToStep3()
    {
        if (tutorialStep == 3)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","3");
				Destroy(GameObject.Find("Step2(Clone)"));
				
				GameObject step3 = (GameObject)Instantiate(objStep3);
				step3.transform.parent = GameObject.Find("DlgManager").transform;
				step3.transform.localPosition = Vector3.zero;
				step3.transform.localScale = Vector3.one;
				step3.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step3(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.025f,arrow1.position.y+0.05f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step3(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "3");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
        }
    }
	
	public void GoToStep4()
    {
        if (tutorialStep == 4)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","4");
				Destroy(GameObject.Find("Step3(Clone)"));
			
				GameObject step4 = (GameObject)Instantiate(objStep4);
				step4.transform.parent = GameObject.Find("DlgManager").transform;
				step4.transform.localPosition = Vector3.zero;
				step4.transform.localScale = Vector3.one;
				step4.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step4(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.09f,arrow1.position.y,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step4(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "4");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
        }
    }
	
	public void GoToStep5()
	{
        if (tutorialStep == 5)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","5");
				Destroy(GameObject.Find("Step4(Clone)"));
				
				GameObject step5 = (GameObject)Instantiate(objStep5);
				step5.transform.parent = GameObject.Find("DlgManager").transform;
				step5.transform.localPosition = Vector3.zero;
				step5.transform.localScale = Vector3.one;
				step5.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step5(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.02f,arrow1.position.y+0.4f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step5(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "5");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	/// <summary>
	/// Reached by a tap through step5Wait. It is the last step Update advances from a flag, because
	/// waitForSeconds arms nothing once the counter passes 6.
	/// </summary>
	public void GoToStep6()
	{
        if (tutorialStep == 6)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","6");
				Destroy(GameObject.Find("Step5(Clone)"));
				
				GameObject step6 = (GameObject)Instantiate(objStep6);
				step6.transform.parent = GameObject.Find("DlgManager").transform;
				step6.transform.localPosition = Vector3.zero;
				step6.transform.localScale = Vector3.one;
				step6.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step6(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.08f,arrow1.position.y-0.03f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step6(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "6");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep7()
	{
        if (tutorialStep == 7)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","7");
				Destroy(GameObject.Find("Step6(Clone)"));
				
				GameObject step7 = (GameObject)Instantiate(objStep7);
				step7.transform.parent = GameObject.Find("DlgManager").transform;
				step7.transform.localPosition = Vector3.zero;
				step7.transform.localScale = Vector3.one;
				step7.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step7(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.320f,arrow1.position.y+0.350f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step7(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "7");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep8()
	{
        if (tutorialStep == 8)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","8");
				
				// No Destroy precedes this step, so the Step7 clone stays under DlgManager beside
				// the new Step8 overlay.
				GameObject step8 = (GameObject)Instantiate(objStep8);
				step8.transform.parent = GameObject.Find("DlgManager").transform;
				step8.transform.localPosition = Vector3.zero;
				step8.transform.localScale = Vector3.one;
				step8.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step8(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.05f,arrow1.position.y-0.07f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step8(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "8");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep9()
	{
        if (tutorialStep == 9)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","9");
				// Removes only the Step8 clone; a Step7 clone kept at step 8 is not looked up
				// here.
				Destroy(GameObject.Find("Step8(Clone)"));
				
				GameObject step9 = (GameObject)Instantiate(objStep9);
				step9.transform.parent = GameObject.Find("DlgManager").transform;
				step9.transform.localPosition = Vector3.zero;
				step9.transform.localScale = Vector3.one;
				step9.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step9(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x-0.02f,arrow1.position.y-0.08f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step9(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "9");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep10()
	{
        if (tutorialStep == 10)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","10");
				Destroy(GameObject.Find("Step9(Clone)"));
			
				GameObject step10 = (GameObject)Instantiate(objStep10);
				step10.transform.parent = GameObject.Find("DlgManager").transform;
				step10.transform.localPosition = Vector3.zero;
				step10.transform.localScale = Vector3.one;
				step10.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step10(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.08f,arrow1.position.y-0.1f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step10(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "10");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep11()
	{
        if (tutorialStep == 11)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","11");
				
				// As at step 8, the previous clone is not destroyed, so the Step10 overlay stays
				// beside this one.
				GameObject step11 = (GameObject)Instantiate(objStep11);
				step11.transform.parent = GameObject.Find("DlgManager").transform;
				step11.transform.localPosition = Vector3.zero;
				step11.transform.localScale = Vector3.one;
				step11.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step11(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.08f,arrow1.position.y-0.07f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step11(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "11");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep12()
	{
        if (tutorialStep == 12)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","12");
				// Removes only the Step11 clone.
				Destroy(GameObject.Find("Step11(Clone)"));
				
				GameObject step12 = (GameObject)Instantiate(objStep12);
				step12.transform.parent = GameObject.Find("DlgManager").transform;
				step12.transform.localPosition = Vector3.zero;
				step12.transform.localScale = Vector3.one;
				step12.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step12(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.025f,arrow1.position.y+0.3f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step12(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "12");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep13()
	{
        if (tutorialStep == 13)
        {
                tutorialStep++;
				UM.instance.onEvent("Tutorial","13");
				Destroy(GameObject.Find("Step12(Clone)"));
				
				// Step 13 has no Arrow or Block lookup, so its prefab shows as authored, with no
				// mask placed or scaled.
				GameObject step13 = (GameObject)Instantiate(objStep13);
				step13.transform.parent = GameObject.Find("DlgManager").transform;
				step13.transform.localPosition = Vector3.zero;
				step13.transform.localScale = Vector3.one;
				step13.SetActive(true);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "13");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	public void GoToStep14()
	{
        if (tutorialStep == 14)
        {
                // Raises the counter to 15, so no GoToStep guard or Update branch matches after
                // this; no method here removes the Step14 clone.
                tutorialStep++;
				UM.instance.onEvent("Tutorial","14");
				Destroy(GameObject.Find("Step13(Clone)"));
				
				GameObject step14 = (GameObject)Instantiate(objStep14);
				step14.transform.parent = GameObject.Find("DlgManager").transform;
				step14.transform.localPosition = Vector3.zero;
				step14.transform.localScale = Vector3.one;
				step14.SetActive(true);
			
				Transform arrow1 = GameObject.Find("Step14(Clone)").transform.FindChild("Arrow");
				Vector3 arrow1Pos = new Vector3(arrow1.position.x+0.08f,arrow1.position.y-0.03f,arrow1.position.z);
				Vector3 screenArrow1Pos = GameObject.Find("2D Camera").GetComponent<UICamera>().camera.WorldToScreenPoint(arrow1Pos);
				MaskScreen duang1 = GameObject.Find("Step14(Clone)").transform.FindChild("Block").GetComponent<MaskScreen>();
				duang1.changeMaskPositon(screenArrow1Pos.x,screenArrow1Pos.y);
				duang1.maskSizeW = Screen.width*(duang1.maskSizeW/500);
				duang1.maskSizeH = Screen.height*(duang1.maskSizeH/800);
				
				Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.SeenTutorial, "14");
        		Singleton<GameData>.Instance.save();
        		StartCoroutine(waitForSeconds());
	    }
    }
	
	/// <summary>
	/// Reads tutorialStep after the caller has incremented it, so the value is the next step:
	/// GoToStep1 leaves 2 and arms step1Wait, and GoToStep5 leaves 6 and arms step5Wait. For 7 to
	/// 15 it only waits and changes nothing. Each call starts its own coroutine, so overlapping
	/// calls run independently.
	/// </summary>
	IEnumerator waitForSeconds()
    {
	    if(tutorialStep==2){
            yield return new WaitForSeconds(1f);
			step1Wait =true;
	    }else if(tutorialStep==3){
            yield return new WaitForSeconds(1f);
			step2Wait =true;
	    }else if(tutorialStep==4){
            yield return new WaitForSeconds(1f);
			step3Wait =true;
	    }else if(tutorialStep==5){
            yield return new WaitForSeconds(1f);
			step4Wait =true;
	    }else if(tutorialStep==6){
            yield return new WaitForSeconds(1f);
			step5Wait =true;
	    }else{
			// No flag is set for later steps; this wait only delays the end of the coroutine.
			yield return new WaitForSeconds(1f);
		
		}
    }
}
