/*
 * Turns one BattleRecord into on-screen feedback. A normal attack gets a random hit sound and one
 * hit effect. A skill shows a name banner, then after one second switches on skillTypeId to
 * helpers that load prefabs from Resources under skillEffects and tween them between unit
 * transforms. Unit slots are the transforms cached from BattleDlg in Start, and harmToEach uses
 * the same slot index, so zero entries are skipped and only damaged units get effects. Stationary
 * effects are destroyed after 8 seconds, while moving ones leave cleanup to whenEffectFinished on
 * the spawned object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEffectManager : MonoBehaviour {

	public Transform myCenterTrans;//队伍的中心位置
	public Transform enemyCenterTrans;
	/// <summary>
	/// emptyTrans is the template of the tween start points: playAttackEffect5 and playVictimEffect3
	/// place a copy of it next to each target, under the same parent.
	/// </summary>
	public Transform emptyTrans;
	public GameObject SkillNameObj;
	public GameObject SkillNameBgObj;
	public UISprite SkillName;//特效名称

	/// <summary>
	/// instance is only assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static SkillEffectManager instance;

	/// <summary>
	/// Filled once in Start from BattleDlg's teams; index i here is the same index used by
	/// harmToEach and fromIndex, so harmToEach must not hold more entries than the side has slots.
	/// </summary>
	List<Transform>  myTrans = new List<Transform>();
	List<Transform>  enemyTrans = new List<Transform>();

	/// <summary>
	/// Tween duration is 0.5 - 0.1 * speed, so speed 1 gives 0.4 s and speed 2 gives 0.3 s.
	/// </summary>
	int speed = 1;

	void Start ()
	{
		instance = this;

		// The banner starts hidden; only delayTimeForSkillName shows it.
		SkillNameObj.SetActive(false);
		SkillNameBgObj.SetActive(false);

		// BattleDlg must sit on the same GameObject, and its team lists must already be filled
		// here, because units added later are never cached.
		BattleDlg battleDlg = gameObject.GetComponent<BattleDlg>();
		foreach(BattleUnit myUnit in battleDlg.myTeam)
			myTrans.Add(myUnit.transform);
		foreach(BattleUnit enemyUnit in battleDlg.enemyTeam)
			enemyTrans.Add(enemyUnit.transform);
	}

	/// <summary>
	/// 播放技能特效
	/// </summary>
	public void playSkillEffects(BattleRecord battleRecord)
	{
		Debug.Log(battleRecord.ToString());
		// Read on every call rather than cached, so a speed change applies from the next record.
		speed = gameObject.GetComponent<BattleDlg>().speedIndex;
		if(battleRecord.attackType=="normal")
		{
			// Hiding both banner parts keeps a banner from an earlier skill off screen during a
			// plain attack.
			SkillNameObj.SetActive(false);
			SkillNameBgObj.SetActive(false);
			playNormalEffect(battleRecord);
		}
		else{
			// The definition table is keyed by the id as a string, so skillTypeId 7 is looked up
			// as "7"; the name sprite only changes when an entry is found, but the effects and
			// banner start either way.
			TrumpDef td = TrumpDef.all[""+battleRecord.skillTypeId] as TrumpDef;//获取技能信息
			this.StartCoroutine(createEffects(battleRecord));
			this.StartCoroutine(delayTimeForSkillName());

			if(td!=null)
			{
				// The sprite name follows the id, so skill 7 shows "SkillName_7"; MakePixelPerfect
				// resizes the widget to that sprite.
				SkillName.spriteName="SkillName_"+battleRecord.skillTypeId;
				SkillName.MakePixelPerfect();		
			}
		}

	}

	/// <summary>
	/// 延时显示技能名称，显示的延时
	/// </summary>
	IEnumerator delayTimeForSkillName()
	{
		// Timeline: the background appears at 0 s, the name at 0.5 s, and both hide at 2.8 s;
		// createEffects spawns its effects at 1 s, after the name is up.
		SkillNameBgObj.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		SkillNameObj.SetActive(true);
		yield return new WaitForSeconds(2.3f);
		SkillNameObj.SetActive(false);
		SkillNameBgObj.SetActive(false);
	}

	/// <summary>
	/// 创建特效（包括攻击特效和受击特效）
	/// </summary>
	IEnumerator createEffects(BattleRecord battleRecord)
	{
		// Waiting one second lets the banner appear before any effect is spawned.
		yield return new WaitForSeconds(1f);
		// Each case picks a sound and one or more effect helpers, and unlisted ids fall back to
		// the normal attack effect. Case 39 plays no sound here because playAttackEffect3 plays
		// its own, and case 23 runs a coroutine that fires its effect twice.
		switch(battleRecord.skillTypeId)
		{
		case 1:
		case 2:
		case 4:
		case 11:
		case 12:
		case 15:
		case 18:
		case 20:
		case 21:
		case 32:
		case 33:
		case 35:
		case 36:
		case 37:
		case 40:
		case 41:
			playEffectPassive(battleRecord);
			break;
		case 3:
		case 19:
		case 24:
		case 29:
		case 5:
		case 6:
		case 10:
		case 13:
		case 14:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill1.ToString());
			playAttackEffect0(battleRecord);
			break;
		case 7:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill2.ToString());
			playAttackEffect1(battleRecord);
			break;
		case 8:
		case 17:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill3.ToString());
			playAttackEffect4(battleRecord);
			break;
		case 9:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill1.ToString());
			playAttackEffect0(battleRecord);
			playVictimEffect1(battleRecord);
			break;
		case 22:
		case 25:
		case 27:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill2.ToString());
			playAttackEffect1(battleRecord);
			playVictimEffect1(battleRecord);
			break;
		case 23:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Attack2.ToString());
			this.StartCoroutine(playAttackEffect6(battleRecord));
			break;
		case 16:
		case 28:
		case 34:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill1.ToString());
			playAttackEffect2(battleRecord);
			break;
		case 26:
		case 38:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill2.ToString());
			playAttackEffect1(battleRecord);
			this.StartCoroutine(playVictimEffect2(battleRecord));
			break;
		case 30:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill3.ToString());
			playAttackEffect1(battleRecord);
			playVictimEffect0(battleRecord);
			break;
		case 31:
			SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Attack6.ToString());
			playAttackEffect5(battleRecord);
			break;
		case 39:
			playAttackEffect3(battleRecord);
			this.StartCoroutine(playVictimEffect3(battleRecord));
			break;
		default:
			playNormalEffect(battleRecord);
			break;
		}
	}

	private void playEffectPassive(BattleRecord battleRecord)
	{


	}

	/// <summary>
	/// 普通攻击的伤害效果
	/// </summary>
	private void playNormalEffect(BattleRecord battleRecord)
	{
		// With int bounds the upper bound is excluded, so random is 0, 1 or 2, one value per
		// listed sound.
		int random = Random.Range(0,3);
		string soundName;
		switch(random)
		{
		case 0:
			soundName = SoundManager.Effects.Battle_Attack2.ToString();
			break;
		case 1:
			soundName = SoundManager.Effects.Battle_Attack4.ToString();
			break;
		case 2:
			soundName = SoundManager.Effects.Battle_Attack5.ToString();
			break;
		default:
			soundName = SoundManager.Effects.Battle_Attack2.ToString();
			break;
		}
		SoundManager.getInstance().playEffect(soundName);
		// Only one normal-attack prefab is spawned per call, whatever the number of damaged units.
		GameObject go_skillGameObject =Resources.Load("skillEffects/normalAttackEffect") as GameObject;
		GameObject newGameObject = GameObject.Instantiate(go_skillGameObject) as GameObject;
		TweenTransform _TweenTransform = newGameObject.gameObject.AddComponent<TweenTransform>();
		testInitEffectObjectParent _testInitEffectObjectParent = newGameObject.GetComponent<testInitEffectObjectParent>();
		_TweenTransform.duration = 0.5f -0.1f * speed;
	
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				// A toSide of ENEMY selects the enemy slot list; any other side selects the
				// player's.
				Transform toVictimTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				if(toVictimTrans!=null)
				{
					
					_TweenTransform.from = toVictimTrans;
					_TweenTransform.to = toVictimTrans; 
					// Removal is scheduled 8 seconds out because this effect gets no
					// tween-finished callback.
					StartCoroutine(delayTimeToDestroy(newGameObject,8f));//到具体时间后，删除加载的资源
					if(_testInitEffectObjectParent.target!=null)
					{
						NcParticleSystem _NcParticleSystem = _testInitEffectObjectParent.target.GetComponent<NcParticleSystem>();
						// The particle system's m_fDestructPosY is set to 0.1 below the victim's
						// y.
						_NcParticleSystem.m_fDestructPosY = toVictimTrans.position.y -0.1f;
					}
				}
				else
				{
					Debug.LogError("victim pos is null~");
				}
				
			}
		}
	}

	/// <summary>
	/// 延时删除特效
	/// </summary>
	IEnumerator delayTimeToDestroy(GameObject target,float time)
	{
		// Because the coroutine runs on this component, the Destroy only happens if this object
		// stays active for the whole wait.
		yield return new WaitForSeconds(time);
		Destroy(target);
	}

	/// <summary>
	/// 更具技能lv来改变技能特效的大小
	/// </summary>
	private Vector3 changeSkillEffectByLevel(int lv)
	{
		// Scale grows by 0.2 per level from 0.7, so level 0 gives 0.7 on every axis and level 2
		// gives 1.1; createAttackEffect always passes 0.
		return new Vector3(0.7f+ lv*0.2f,0.7f+ lv*0.2f,0.7f+ lv*0.2f);
	}

	/// <summary>
	/// 技能攻击特效
	/// </summary>
	private void createAttackEffect(BattleRecord battleRecord,Transform fromTrans,Transform toTrans)
	{
		// The prefab path is built from the id, so skill 24 loads "skillEffects/Skill-Attack-24";
		// the prefab must carry testInitEffectObjectParent, which is read without a null check.
		GameObject go_skillGameObject =Resources.Load("skillEffects/Skill-Attack-"+battleRecord.skillTypeId) as GameObject;
		GameObject newGameObject = GameObject.Instantiate(go_skillGameObject) as GameObject;
		TweenTransform _TweenTransform = newGameObject.gameObject.AddComponent<TweenTransform>();

		testInitEffectObjectParent _testInitEffectObjectParent = newGameObject.GetComponent<testInitEffectObjectParent>();
		_TweenTransform.duration =  0.5f -0.1f*speed;
		//攻击发出方位置正确
		if(fromTrans!=null && toTrans != null)
		{
			_TweenTransform.from = fromTrans;
			_TweenTransform.to = toTrans;
			// A moving effect is left for whenEffectFinished on the spawned object to end; when
			// start and end are the same transform it gets a fixed 8-second lifetime instead.
			if(fromTrans != toTrans)
			{
				_TweenTransform.eventReceiver = newGameObject;
				_TweenTransform.callWhenFinished = "whenEffectFinished";//拖尾问题方案
			}
			else
			{
				StartCoroutine(delayTimeToDestroy(newGameObject,8f));//到具体时间后，删除加载的资源
			}
			
			if(_testInitEffectObjectParent.target!=null)
			{
				NcParticleSystem _NcParticleSystem = _testInitEffectObjectParent.target.GetComponent<NcParticleSystem>();
				_NcParticleSystem.m_fDestructPosY = toTrans.position.y -0.1f;
			}
			if(_testInitEffectObjectParent.targetScale!=null)
			{
				//铁锥投
				if(battleRecord.skillTypeId==24)
				{
					// For skill 24 the scaled child's up axis points from attacker to target; when
					// that direction is straight down, x is 0 and y is negative, so the rotation
					// is set directly.
					_testInitEffectObjectParent.targetScale.transform.up = (toTrans.position - fromTrans.position).normalized;
					if(_testInitEffectObjectParent.targetScale.transform.up.x==0)
					{
						if(_testInitEffectObjectParent.targetScale.transform.up.y<0)
						{
							_testInitEffectObjectParent.targetScale.transform.localRotation =new Quaternion(0,0,180,0);
						}
					}
				}
				_testInitEffectObjectParent.targetScale.transform.localScale = changeSkillEffectByLevel(0);
			}
		}
		else
		{
			Debug.LogError("victim pos is null~");
		}

	}

	/// <summary>
	/// 播放技能特效【投射型】。
	/// </summary>
	private void playAttackEffect0(BattleRecord battleRecord)
	{
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				// fromIndex picks the attacker's slot on fromSide, while i picks each damaged slot
				// on toSide, giving one projectile per damaged unit.
				int fromIndex = battleRecord.fromIndex;
				//创建出来的特效
				Transform fromTrans = (battleRecord.fromSide == BattleUnit.Side.ME) ? myTrans[fromIndex]:enemyTrans[fromIndex];
				Transform toTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				createAttackEffect(battleRecord,fromTrans,toTrans);
			}
		}
	}

	private void playAttackEffect1(BattleRecord battleRecord)
	{
		// Spawns one effect at the center of the target side, whatever harmToEach holds.
		Transform trans = (battleRecord.toSide == BattleUnit.Side.ENEMY)? enemyCenterTrans : myCenterTrans;
		createAttackEffect(battleRecord,trans,trans);
	}

	private void playAttackEffect2(BattleRecord battleRecord)
	{
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				//创建出来的特效
				Transform toTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				// Passing the victim as both ends keeps the effect in place on each damaged unit.
				createAttackEffect(battleRecord,toTrans,toTrans);
			}
		}
	}

	private void playAttackEffect3(BattleRecord battleRecord)
	{	SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Skill3.ToString());
		// The effect plays at the attacker's own slot, with this method supplying the sound for
		// case 39.
		Transform fromTrans = (battleRecord.fromSide == BattleUnit.Side.ME)? myTrans[battleRecord.fromIndex] : enemyTrans[battleRecord.fromIndex];
		createAttackEffect(battleRecord,fromTrans,fromTrans);
	}

	private void playAttackEffect4(BattleRecord battleRecord)
	{
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				//创建出来的特效
				Transform fromTrans = (battleRecord.fromSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				// The slot is chosen from fromSide and i, placing one stationary effect per
				// nonzero harmToEach entry.
				createAttackEffect(battleRecord,fromTrans,fromTrans);
			}
		}
	}

	private void playAttackEffect5(BattleRecord battleRecord)
	{
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				//创建出来的特效
				Transform toTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				Transform fromTrans = Instantiate(emptyTrans) as Transform;
				fromTrans.parent = emptyTrans.parent;
				// The effect starts 1 unit above each damaged unit and tweens down onto it, each
				// from its own copy of emptyTrans.
				fromTrans.position = toTrans.position + new Vector3(0f,1f,0f);
				
				createAttackEffect(battleRecord,fromTrans,toTrans);
			}
		}
	}


	private IEnumerator  playAttackEffect6(BattleRecord battleRecord)
	{
		playAttackEffect2(battleRecord);
		// The second round repeats the same per-target effects one second after the first.
		yield return new WaitForSeconds(1f);
		//召唤第二次
		playAttackEffect2(battleRecord);
	}

	/// <summary>
	/// 播放受击特效
	/// </summary>
	private void createVictimEffect(BattleRecord battleRecord,Transform fromTrans,Transform toTrans)
	{
		// Follows the same flow as createAttackEffect, but loads "Skill-Victim-" plus the id and
		// uses a fixed 0.8 scale.
		GameObject go_skillGameObject =Resources.Load("skillEffects/Skill-Victim-"+battleRecord.skillTypeId) as GameObject;
		GameObject newGameObject = GameObject.Instantiate(go_skillGameObject) as GameObject;
		TweenTransform _TweenTransform = newGameObject.gameObject.AddComponent<TweenTransform>();
		
		testInitEffectObjectParent _testInitEffectObjectParent = newGameObject.GetComponent<testInitEffectObjectParent>();
		_TweenTransform.duration =  0.5f -0.1f*speed;
		//攻击发出方位置正确
		if(fromTrans!=null && toTrans != null)
		{
			_TweenTransform.from = fromTrans;
			_TweenTransform.to = toTrans;
			if(fromTrans != toTrans)
			{
				_TweenTransform.eventReceiver = newGameObject;
				_TweenTransform.callWhenFinished = "whenEffectFinished";
			}
			else
			{
				StartCoroutine(delayTimeToDestroy(newGameObject,8f));//到具体时间后，删除加载的资源
			}
			
			if(_testInitEffectObjectParent.target!=null)
			{
				NcParticleSystem _NcParticleSystem = _testInitEffectObjectParent.target.GetComponent<NcParticleSystem>();
				_NcParticleSystem.m_fDestructPosY = toTrans.position.y -0.1f;
			}
			if(_testInitEffectObjectParent.targetScale!=null)
			{
				_testInitEffectObjectParent.targetScale.transform.localScale = new Vector3(0.8f,0.8f,0.8f);;
			}
		}
		else
		{
			Debug.LogError("victim pos is null~");
		}
	}
	//带字符串的技能特效，加载名称问题和重载的同异步问题
	private void createVictimEffect_str(BattleRecord battleRecord,Transform fromTrans,Transform toTrans,int lv,string str)
	{
		// str is appended to the id, so id 39 with "-1" loads "skillEffects/Skill-Victim-39-1";
		// the scale is 0.8 times lv, so lv 1 gives 0.8 and lv 0 shrinks the effect to zero size.
		GameObject go_skillGameObject =Resources.Load("skillEffects/Skill-Victim-"+battleRecord.skillTypeId+str) as GameObject;
		GameObject newGameObject = GameObject.Instantiate(go_skillGameObject) as GameObject;
		TweenTransform _TweenTransform = newGameObject.gameObject.AddComponent<TweenTransform>();
		
		testInitEffectObjectParent _testInitEffectObjectParent = newGameObject.GetComponent<testInitEffectObjectParent>();
		_TweenTransform.duration =  0.5f -0.1f*speed;
		//攻击发出方位置正确
		if(fromTrans!=null && toTrans != null)
		{
			_TweenTransform.from = fromTrans;
			_TweenTransform.to = toTrans;
			if(fromTrans != toTrans)
			{
				_TweenTransform.eventReceiver = newGameObject;
				_TweenTransform.callWhenFinished = "whenEffectFinished";
			}
			else
			{
				StartCoroutine(delayTimeToDestroy(newGameObject,8f));//到具体时间后，删除加载的资源
			}
			
			if(_testInitEffectObjectParent.target!=null)
			{
				NcParticleSystem _NcParticleSystem = _testInitEffectObjectParent.target.GetComponent<NcParticleSystem>();
				_NcParticleSystem.m_fDestructPosY = toTrans.position.y -0.1f;
			}
			if(_testInitEffectObjectParent.targetScale!=null)
			{
				_testInitEffectObjectParent.targetScale.transform.localScale = new Vector3(0.8f*lv,0.8f*lv,0.8f*lv);;
			}
		}
		else
		{
			Debug.LogError("victim pos is null~");
		}
	}

	//带调整角度的技能特效，加载名称问题和重载的同异步问题
	private void createVictimEffect_normalized(BattleRecord battleRecord,Transform fromTrans,Transform toTrans,int lv)
	{
		GameObject go_skillGameObject =Resources.Load("skillEffects/Skill-Victim-"+battleRecord.skillTypeId) as GameObject;
		GameObject newGameObject = GameObject.Instantiate(go_skillGameObject) as GameObject;
		TweenTransform _TweenTransform = newGameObject.gameObject.AddComponent<TweenTransform>();
		
		testInitEffectObjectParent _testInitEffectObjectParent = newGameObject.GetComponent<testInitEffectObjectParent>();
		_TweenTransform.duration =  0.5f -0.1f*speed;
		//攻击发出方位置正确
		if(fromTrans!=null && toTrans != null)
		{
			_TweenTransform.from = fromTrans;
			_TweenTransform.to = toTrans;
			if(fromTrans != toTrans)
			{
				_TweenTransform.eventReceiver = newGameObject;
				_TweenTransform.callWhenFinished = "whenEffectFinished";
			}
			else
			{
				StartCoroutine(delayTimeToDestroy(newGameObject,8f));//到具体时间后，删除加载的资源
			}
			
			if(_testInitEffectObjectParent.target!=null)
			{
				NcParticleSystem _NcParticleSystem = _testInitEffectObjectParent.target.GetComponent<NcParticleSystem>();
				_NcParticleSystem.m_fDestructPosY = toTrans.position.y -0.1f;
			}
			if(_testInitEffectObjectParent.targetScale!=null)
			{
				// Points the scaled child's up axis from the start toward the target before
				// scaling it by 0.8 times lv.
				_testInitEffectObjectParent.targetScale.transform.up = (toTrans.position - fromTrans.position).normalized;
				_testInitEffectObjectParent.targetScale.transform.localScale = new Vector3(0.8f*lv,0.8f*lv,0.8f*lv);;
			}
		}
		else
		{
			Debug.LogError("victim pos is null~");
		}
	}

	private void playVictimEffect0(BattleRecord battleRecord)
	{
		// Spawns a side-wide hit effect at the center of the target side.
		Transform trans = (battleRecord.toSide == BattleUnit.Side.ENEMY)? enemyCenterTrans : myCenterTrans;
		createVictimEffect(battleRecord,trans,trans);
	}

	private void playVictimEffect1(BattleRecord battleRecord)
	{
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				//创建出来的特效
				Transform toTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				createVictimEffect(battleRecord,toTrans,toTrans);
			}
		}
	}

	private IEnumerator  playVictimEffect2(BattleRecord battleRecord)
	{
		// There is a 0.7 s delay before the first hit, then 0.2 s between damaged units; undamaged
		// slots add no pause.
		yield return new WaitForSeconds(0.7f);
		for(int i=0;i < battleRecord.harmToEach.Count;i++)
		{
			if(battleRecord.harmToEach[i]!=0)
			{
				//创建出来的特效
				Transform trans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
				createVictimEffect(battleRecord,trans,trans);
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	private IEnumerator  playVictimEffect3(BattleRecord battleRecord)
	{
		// For each damaged unit this spawns an angled hit starting 0.4 up and 0.4 along x, plays a
		// sound, then 0.3 s later spawns the "-1" follow-up effect on the unit itself.
		yield return new WaitForSeconds(0.5f);
			for(int i=0;i < battleRecord.harmToEach.Count;i++)
			{
				if(battleRecord.harmToEach[i]!=0)
				{
					//创建出来的特效
					Transform fromTrans = Instantiate(emptyTrans) as Transform;
					fromTrans.parent = emptyTrans.parent;
					Transform toTrans = (battleRecord.toSide == BattleUnit.Side.ENEMY) ? enemyTrans[i] : myTrans[i];
					fromTrans.position = toTrans.position+new Vector3(0.4f,0.4f,0f);
					createVictimEffect_normalized(battleRecord,fromTrans,toTrans,1);
					SoundManager.getInstance().playEffect(SoundManager.Effects.Battle_Attack5.ToString());
					yield return new WaitForSeconds(0.3f);
					createVictimEffect_str(battleRecord,toTrans,toTrans,1,"-1");
				}
			}

	}
}
