/*
 * Shows one fighter's card in the battle scene and plays its attack, hit and death animations. One
 * of the four init overloads is called first to store the character (and, for enemies, league or
 * mission data), then setCardInfo, which picks the card texture, level text and rarity icon from
 * those fields. playARecord is then run as a coroutine for each battle record; it calls showHarm,
 * which lowers hpInBattle, refreshes the HP bar and starts dieAway once HP reaches zero. curHp
 * mirrors character.hpInBattle after each hit, and maxHp caps it.
 */
using UnityEngine;
using System.Collections;

public class BattleUnit : MonoBehaviour {

	public UITexture cardTexture;
	public UISprite IconBg;
	public UISprite rare;
	public UILabel lv;
	public Character character;
	public int index;
	public Side side;
	public GameObject target;

	public Animation animation;
	public ProgressBar hpbar;
	public int curHp;
	public int maxHp;

	public enum Side { ME, ENEMY }

	/// <summary>
	/// Setting enemyLv to a nonzero value moves setCardInfo from the character's own card to the
	/// mission's boss, header or "L" card; 0 keeps the character's own card.
	/// </summary>
	public Transform fromTrans;
	public Transform toTrans;
	public Transform fromPos;
	public Transform[] toPos;
	private int enemyLv = 0;
	private int enemyCharLv = 0;
	private Common.Rare enemyRare;
	private Mission mission;
	private EnemyLeague enemyLeague;

	private bool isOpenBattle = false;

	/// <summary>
	/// maxHp is read from character here, so character must already be assigned when Start runs;
	/// showHarm uses maxHp as the ceiling for curHp.
	/// </summary>
	void Start(){
		maxHp = character.currentHp;
		isOpenBattle = false;
	}

	/// <summary>
	/// A null character hides the whole unit, so empty slots stay invisible. Otherwise the card is
	/// drawn, the side's entry clip plays ("BuMeIn" or "BuEnemyIn"), the HP bar starts at
	/// hpInBattle out of currentHp, and curHp is synced to hpInBattle.
	/// </summary>
	public void init(Character character){
		if(character==null)
			this.gameObject.SetActiveRecursively(false);
		else{
			this.character = character;
			setCardInfo();
			this.gameObject.SetActiveRecursively(true);
			ActiveAnimation.Play(animation, side==Side.ME?"BuMeIn":"BuEnemyIn", AnimationOrTween.Direction.Forward,
			                     AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			hpbar.init(character.hpInBattle, character.currentHp);
			// Any TweenScale on the bar sprite is destroyed, so later bar updates run without that
			// component attached.
			TweenScale ts = hpbar.barSprite.GetComponent<TweenScale>();
			if(ts != null){
				Object.Destroy(ts);
			}
			curHp = character.hpInBattle;
		}
	}

	/// <summary>
	/// The flag has to be stored before init runs, because setCardInfo reads it and then overwrites
	/// the level label with "60".
	/// </summary>
	public void init(Character character,bool isOpenBattle){
		this.isOpenBattle = isOpenBattle;
		init (character);
	}

	/// <summary>
	/// enemyLeague has to be stored before setCardInfo, which reads enemyChar[index] when the card
	/// name comes out as "C000". enemyChar must have at least 8 entries and also an entry at
	/// this.index.
	/// </summary>
	public void init(Character character,EnemyLeague el){
		enemyLeague = el;
		if(el.enemyChar[this.index] != null)
			Debug.Log("uid : "+el.enemyChar[this.index].uid+"    typeId : "+el.enemyChar[this.index].typeid+"   lv : "+el.enemyChar[this.index].lv+"   rare : "+el.enemyChar[this.index].rare);
		if(character==null)
			this.gameObject.SetActiveRecursively(false);
		else{
			this.character = character;
			// Scans all 8 league slots for an entry with the same typeid. The last match wins, and
			// its lv becomes the level that setCardInfo shows in place of character.xpLv.
			for(int i = 0; i < 8; i++){
				if(el.enemyChar[i] != null){
					if(el.enemyChar[i].typeid == character.typeid){
						enemyCharLv = el.enemyChar[i].lv;
					}
				}
			}
			setCardInfo();
			this.gameObject.SetActiveRecursively(true);
			ActiveAnimation.Play(animation, side==Side.ME?"BuMeIn":"BuEnemyIn", AnimationOrTween.Direction.Forward,
			                     AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			hpbar.init(character.hpInBattle, character.currentHp);
			TweenScale ts = hpbar.barSprite.GetComponent<TweenScale>();
			if(ts != null){
				Object.Destroy(ts);
			}
			curHp = character.hpInBattle;
		}
	}

	/// <summary>
	/// The level, rarity and mission are stored before setCardInfo, because a nonzero enemyLv sends
	/// it down the mission branch that reads mission.def and mission.se.
	/// </summary>
	public void init(Character character,int enemyLv,Common.Rare enemyRare,Mission m){
		if(character==null)
			this.gameObject.SetActiveRecursively(false);
		else{
			this.character = character;
			this.enemyLv=enemyLv;
			this.enemyRare=enemyRare;
			this.mission=m;
			setCardInfo();
			this.gameObject.SetActiveRecursively(true);
			ActiveAnimation.Play(animation, side==Side.ME?"BuMeIn":"BuEnemyIn", AnimationOrTween.Direction.Forward,
			            AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			hpbar.init(character.hpInBattle, character.currentHp);
			TweenScale ts = hpbar.barSprite.GetComponent<TweenScale>();
			if(ts!=null){
				Object.Destroy(ts);
			}
			curHp = character.hpInBattle;
		}
	}
	
	/// <summary>
	/// Builds the resource name under "cards_chars/" and sets the level text and rarity frame. A
	/// rarity other than A to D leaves the previous sprite name in place, but the border color is
	/// still recomputed.
	/// </summary>
	public void setCardInfo(){
		string cardURL;
		if(this.enemyLv==0){
			cardURL = "C"+character.typeid;
		}else{
			// Slot 0 uses the mission's bossId if it is set, otherwise headerId, and falls back to
			// the "L" card. Every other slot always gets the "L" card.
			if(index == 0){
				if(mission.def.bossId != string.Empty){
					cardURL = "C"+mission.def.bossId;
				}else if(mission.def.headerId != string.Empty){
					cardURL = "C"+mission.def.headerId;
				}else{
					// The number is (se + 1) / 2 in integer division, padded to three digits. For
					// example, se = 5 gives 3, so "L003", and se = 19 gives 10, so "L010".
					if(((this.mission.se + 1) / 2) >= 10){
						cardURL = "L0" + (this.mission.se + 1) / 2;
					}else{
						cardURL = "L00" + (this.mission.se + 1) / 2;
					}
				}
			}else{
				if(((this.mission.se + 1) / 2) >= 10){
					cardURL = "L0" + (this.mission.se + 1) / 2;
				}else{
					cardURL = "L00" + (this.mission.se + 1) / 2;
				}
			}
		}
		// Only in the "C000" case does the card, rarity and level come from the enemy league entry
		// at this unit's index.
		if(cardURL == "C000"){
			cardURL = "C" + enemyLeague.enemyChar[this.index].typeid;
			enemyRare = enemyLeague.enemyChar[this.index].rare;
			lv.text = "" + enemyLeague.enemyChar[this.index].lv;
		}else if(side == Side.ME || enemyLv == 0){
			if(enemyCharLv == 0){
				lv.text = "" + character.xpLv;
			}else{
				lv.text = "" + enemyCharLv;
			}
			enemyRare = character.rare;
		}else{
			lv.text = "" + enemyLv;
		}

		if(isOpenBattle){
			lv.text = "60";
		}
		string url = "cards_chars/"+cardURL;
		cardTexture.mainTexture = Resources.Load(url)as Texture2D;
		if(this.enemyRare == Common.Rare.A){
			rare.spriteName = "Icon_Rare_A";
		}
		if(this.enemyRare== Common.Rare.B){
			rare.spriteName = "Icon_Rare_B";
		}
		if(this.enemyRare == Common.Rare.C){
			rare.spriteName = "Icon_Rare_C";
		}
		if(this.enemyRare == Common.Rare.D){
			rare.spriteName = "Icon_Rare_D";
		}

		IconBg.color = Common.getBorderColor(enemyRare);
	}

	/// <summary>
	/// A record can hit its own attacker, so both blocks may run: the attack clip plays, then 0.3 s
	/// later the skill effects, then 1.2 s later the hit clip, and 0.2 s after that the damage, 1.7
	/// s in all.
	/// </summary>
	public IEnumerator playARecord(BattleRecord record){
		string animationClipName = null;
		if(record.fromSide == side && record.fromIndex == index){
			animationClipName = "BuAttackSkill";
			ActiveAnimation.Play(animation, animationClipName, AnimationOrTween.Direction.Forward,
			                     AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			yield return new WaitForSeconds(0.3f);
			SkillEffectManager.instance.playSkillEffects(record);
		}
		// harmToEach is indexed by slot, and a zero entry means this unit plays no hit animation.
		if(record.toSide == side  && record.harmToEach[index] != 0){
			animationClipName = "BuAttackedNormal";
			yield return new WaitForSeconds(1.2f);
			ActiveAnimation.Play(animation, animationClipName, AnimationOrTween.Direction.Forward,
			                     AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			yield return new WaitForSeconds(0.2f);
			showHarm(record);
		}
	}

	/// <summary>
	/// HP first drops with a floor at 0; for example, 50 HP and 80 harm gives 0. It is then clamped
	/// to maxHp, so a negative harm heals the unit but never past maxHp. The bar label reads
	/// hpInBattle/currentHp.
	/// </summary>
	void showHarm(BattleRecord record){
		int harm = record.harmToEach[index];
		character.hpInBattle = Mathf.Max(0, character.hpInBattle - harm);
		BattleIndicator.showHarm(this, harm, record.attackType);
		hpbar.updateBar(character.hpInBattle,character.hpInBattle+"/"+character.currentHp,0.3f);

		curHp = character.hpInBattle;
		if(curHp <= 0)
			curHp = 0;
		if(curHp >= maxHp)
			curHp = maxHp;
		character.hpInBattle=curHp;
		if(character.hpInBattle <= 0){
			ActiveAnimation.Play(animation, "BuDie", AnimationOrTween.Direction.Forward,
			                     AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
			StartCoroutine(dieAway());
		}
	}

	/// <summary>
	/// Waits one second so the "BuDie" clip can play before the object is deactivated.
	/// </summary>
	IEnumerator dieAway(){
		yield return new WaitForSeconds(1);
		this.gameObject.SetActive(false);
	}
}
