/*
 * Drives the player's creature as it chases, attacks and mixes with food objects, holding one
 * current target plus a packed queue of further targets. Attack and Mix accept a food only when
 * both states allow it and it is not already queued; SetAttackFood then makes it current or
 * appends it. Each frame OnAttack or OnMix walks toward target and, on arrival, starts the
 * DoDamage or DoMix coroutine, and SetNextAttackFood shifts the queue forward. DoMix grants
 * experience or power, and the LevelUp and LastLevelUp coroutines play the transformation and then
 * pick an ending, a last query or an enemy appearance from the Data flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AlpakaMain : Alpaka {
	public bool main;
	/// <summary>
	/// Food being chased; null means no target, and several paths then start ChangeTarget to find a
	/// new one.
	/// </summary>
	public Alpaka current_food;
	/// <summary>
	/// Queue of later targets, kept packed from index 0 so the first null marks its end; its length
	/// is fixed at AlpakaManager.FOOD_MAX.
	/// </summary>
	public Alpaka[] next_food;

	public GameObject back;
	public AlpakaAnother another;
	public AlpakaEnemy enemy;

	public AlpakaMain () {
		// Allocating here keeps the queue non-null for CheckAttackFood, SetAttackFood and
		// SetNextAttackFood.
		next_food = new Alpaka[AlpakaManager.FOOD_MAX];
	}

	public override void Run(){
		level = Data.level;
		food_id = FOOD_ID_MAIN;
		base.Run();
		// Layer 2 is Unity's built-in Ignore Raycast layer; it is assigned after base.Run returns.
		gameObject.layer = 2;
	}

	public override void Update(){
		// For type 1 at level 7 the creature is pinned in STAY with the first stay texture every
		// frame; base.Update is skipped, so only its depth is refreshed.
		if(Data.alpaka_type==1 && level==7){
			transform.renderer.material.mainTexture = Textures.alpaka_stay_1;
			state = STATE.STAY;
			ChangeScale(SCALE.STAY,Data.rare,false);
			float new_z = GetZ();
			Vector3 pos = transform.position;
			pos.z = new_z;

			transform.position = pos;
		}else{
			base.Update();
		}
	}

	public override IEnumerator DoDamage () {
		// A call made while the second attack frame is showing does nothing, so an overlapping hit
		// is not started.
		if(transform.renderer.material.mainTexture != Textures.alpaka_attack_2){
			// Captured before any yield because OnAttack calls SetNextAttackFood right after
			// starting this coroutine, which replaces current_food.
			Alpaka food = current_food;
			if(Data.alpaka_type==0 && level==6){
				transform.renderer.material.mainTexture = Textures.alpaka_attack_1;
				renderer.enabled = false;
				yield return new WaitForSeconds(0.05f);
				renderer.enabled = true;
			}
			if(Textures.alpaka_attack_1 != null){
				transform.renderer.material.mainTexture = Textures.alpaka_attack_1;
				ChangeScale(SCALE.ATTACK,Data.rare,false);
			}
			// The second frame is shown only if that texture exists and the creature is still
			// attacking after the first frame.
			if(Textures.alpaka_attack_2 != null && state == STATE.ATTACK){
				yield return new WaitForSeconds(0.15f);

				ChangeScale(SCALE.ATTACK,Data.rare,false);
				transform.renderer.material.mainTexture = Textures.alpaka_attack_2;
				ChangeDir(target);
			}
			am.game_main.PlayAttack();

			// Damages the captured food even if the queue has moved on since the coroutine began.
			food.Damage();

			yield return new WaitForSeconds(1);
			// A new target is chosen only if the queue has run empty during the one-second pause.
			if(current_food == null)
				StartCoroutine(ChangeTarget(true));
		}
	}

	public override IEnumerator DoMix (Alpaka food) {
		// Mixing needs the food in DOWN; otherwise the queue advances and, unless a level-up is
		// running, a new target is chosen if none remains.
		if(food.state != STATE.DOWN){
			Debug.Log("ALPACA: FOOD not DOWN");
			SetNextAttackFood();
			if(current_food == null){
				Debug.Log("ALPACA: current_food = null");
				if(state != STATE.LEVEL_UP)
					StartCoroutine(ChangeTarget(true));
			}
			yield break;
		}
		// The mix texture acts as a busy flag, so a second DoMix for the same visit is ignored.
		if(transform.renderer.material.mainTexture != Textures.alpaka_mix){
			transform.renderer.material.mainTexture = Textures.alpaka_mix;

			food.Stop();
			food.state = STATE.MIX;
			ChangeScale(SCALE.MIX,Data.rare,false);
			// Places the creature beside the food on the side given by the sign of its x scale,
			// then raises it and brings it forward; e.g. food at (3,1,5) with positive scale ends
			// at (3.7,1.6,4.5).
			transform.position = food.transform.position;
			if(food.transform.localScale.x < 0)
				transform.position = new Vector3(transform.position.x-0.7f, transform.position.y, transform.position.z);
			else
				transform.position = new Vector3(transform.position.x+0.7f, transform.position.y, transform.position.z);
			ChangeDir(food.transform.position);

			transform.position = new Vector3(transform.position.x, transform.position.y+0.6f, transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z-0.5f);

			am.game_main.PlayMix();

			bool levelup = false;
			// At level 6 no experience is added; power rises instead and its gauge is animated.
			if(level != 6)
				levelup = am.UpdateExp(false);
			else{
				Data.PowerUp();
				GuiResources.power_gauge.SetNextValue(Data.power,false);
			}

			yield return new WaitForSeconds(1);

			transform.renderer.material.mainTexture = Textures.alpaka_walk_1;
			// The level-up result from UpdateExp is passed to ChangeScale; it stays false on the
			// level 6 path.
			ChangeScale(SCALE.WALK,Data.rare,levelup);
			SetNextAttackFood();

			if(current_food == null)
				if(state != STATE.LEVEL_UP)
					StartCoroutine(ChangeTarget(true));
			// The food's id is charged with the maximum after the mix and any retargeting.
			am.Charge(food.food_id,AlpakaManager.CHARGE_MAX);
		}
	}

	public override void OnAttack(){
		// Moves at 20 units per second; both position and target take GetZ's depth, so the
		// distance check compares equal z values.
		transform.position = Vector3.MoveTowards(transform.position, target, 20*Time.deltaTime);
		float new_z = GetZ();
		target.z = new_z;
		Vector3 pos = transform.position;
		pos.z = new_z;
		
		transform.position = pos;

		float dis=Vector3.Distance(transform.position,target);
		// Arrival is anything within 1.0 unit; until then the walk frame is shown facing the
		// target.
		if(dis < 1.0f){
			// Skipping a food already in DAMAGE keeps one arrival from starting several hits.
			if(current_food != null && current_food.state != STATE.DAMAGE){
				StartCoroutine(DoDamage());
				SetNextAttackFood();
			}
		}else{
			transform.renderer.material.mainTexture = GetWalkTexture();
			ChangeScale(SCALE.WALK,Data.rare,false);
			ChangeDir(target);
		}
	}

	public override void OnMix(){
		transform.position = Vector3.MoveTowards(transform.position, target, 20*Time.deltaTime);
		float new_z = GetZ();
		target.z = new_z;
		Vector3 pos = transform.position;
		pos.z = new_z;
		
		transform.position = pos;

		float dis=Vector3.Distance(transform.position,target);
		if(dis < 1.0f){
			if(current_food != null && current_food.state != STATE.MIX)
				StartCoroutine(DoMix(current_food));
		}else{
			transform.renderer.material.mainTexture = GetWalkTexture();
			ChangeScale(SCALE.WALK,Data.rare,false);
			ChangeDir(target);
		}
	}

	public override void OnDamage(){
		// Knockback moves at 2.5 units per second; MoveTowards lands exactly on target once within
		// one step, so the equality test is reached.
		transform.position = Vector3.MoveTowards(transform.position, target, 5*Time.deltaTime*0.5f);

		if(transform.position == target)
			StartCoroutine(ChangeTarget(true));
	}

	/// <summary>
	/// Refused if the food is hurt or down, if this creature is levelling up or mixing, or if the
	/// food is already queued.
	/// </summary>
	public override bool Attack(Alpaka food){
		if(food.state != STATE.DAMAGE
		&& state != STATE.LEVEL_UP
		&& food.state != STATE.DOWN
		&& state != STATE.MIX
		&& CheckAttackFood(food)
		){
			SetAttackFood(food);
			state=STATE.ATTACK;
			return true;
		}else
			return false;
	}

	public override void Damage(){
		if(state != STATE.DAMAGE){
			// The state is set before ChangeAlpaka so the damage texture and scale are applied.
			state = STATE.DAMAGE;
			ChangeAlpaka(state, transform.position);
			// Knockback target is 0.8 away from am.alpaka and 0.2 up; e.g. at x=2 with am.alpaka
			// at x=5 the target is x=1.2.
			if(am.alpaka.transform.position.x > transform.position.x)
				target = new Vector3(transform.position.x-0.8f, transform.position.y+0.2f, transform.position.z);
			else
				target = new Vector3(transform.position.x+0.8f, transform.position.y+0.2f, transform.position.z);
		}
	}

	/// <summary>
	/// Like Attack, but also refused while an attack is running or either game query is shown.
	/// </summary>
	public override bool Mix(Alpaka food){
		if(food.state != STATE.MIX
		&& state != STATE.LEVEL_UP
		&& food.state != STATE.DAMAGE
		&& state != STATE.ATTACK
		&& !am.game_main.SHOW_FIRST_QUERY
		&& !am.game_main.SHOW_LAST_QUERY
		&& CheckAttackFood(food)
		){
			SetAttackFood(food);
			state=STATE.MIX;
			return true;
		}else
			return false;
	}

	/// <summary>
	/// Returns false only when the food is already in next_food; current_food itself is not
	/// checked. The scan stops at the first null since the queue is packed.
	/// </summary>
	public override bool CheckAttackFood(Alpaka food){
		for(int i=0; i<next_food.Length; i++){
			if(next_food[i]==null){
				break;
			}else{
				if(next_food[i] == food){
					return false;
				}
			}
		}
		return true;
	}

	public override void SetAttackFood(Alpaka food){
		// With no current food and an empty queue the food becomes current; if the queue still
		// holds entries it is appended instead.
		if(current_food == null){
			if(next_food[0] == null){
				current_food = food;
				target = food.transform.position;
				return;
			}
		}else if(current_food == food){
			current_food = food;
			target = food.transform.position;
			return;
		}
		// Appends at the first free slot; when every slot is full the food is dropped.
		for(int i=0; i<next_food.Length; i++){
			if(next_food[i] == null){
				next_food[i] = food;
				break;
			}
		}
	}

	/// <summary>
	/// Pops the queue head into current_food and shifts the rest left; e.g. [A,B,null] gives
	/// current A and [B,null,null]. An empty queue gives null, and a full queue leaves index at its
	/// length so the last slot is cleared.
	/// </summary>
	public override void SetNextAttackFood(){
		current_food = next_food[0];
		int index = 1;
		for(; index<next_food.Length; index++){
			if(next_food[index]==null){
				break;
			}else{
				next_food[index-1] = next_food[index];
			}
		}
		next_food[index-1] = null;

		if(current_food != null)
			target = current_food.transform.position;
	}

	/// <summary>
	/// Runs once per level-up; a call during LEVEL_UP does nothing. The level field keeps its old
	/// value until Textures.StartAlpaka, so the checks before that use the level being left.
	/// </summary>
	public override IEnumerator LevelUp () {
		if(state!=STATE.LEVEL_UP){
			state=STATE.LEVEL_UP;
			am.game_main.StartCoroutine(am.game_main.StopBGM());
			gameObject.layer = 2;

			yield return new WaitForSeconds(1);

			// The background darkens in three steps, then holds for two seconds.
			back.renderer.material.color = new Color(0.8f,0.8f,0.8f,1);
			yield return new WaitForSeconds(0.1f);
			back.renderer.material.color = new Color(0.6f,0.6f,0.6f,1);
			yield return new WaitForSeconds(0.1f);
			back.renderer.material.color = new Color(0.4f,0.4f,0.4f,1);
			yield return new WaitForSeconds(2);

			if(Data.alpaka_type == 1 && level>=4 && level!=7){
				// Five steps of 0.2 zoom the camera out by 1.0 in total.
				Camera.main.orthographicSize += 0.2f;
				yield return new WaitForSeconds(0.05f);
				Camera.main.orthographicSize += 0.2f;
				yield return new WaitForSeconds(0.05f);
				Camera.main.orthographicSize += 0.2f;
				yield return new WaitForSeconds(0.05f);
				Camera.main.orthographicSize += 0.2f;
				yield return new WaitForSeconds(0.05f);
				Camera.main.orthographicSize += 0.2f;
				yield return new WaitForSeconds(0.05f);
			}

			Texture2D walk = Textures.alpaka_walk_1;
			if(level==0)
				walk = Textures.alpaka_food_walk_1;

			gameObject.renderer.material.mainTexture = walk;
			ChangeScale(SCALE.WALK,Data.rare,true);

			yield return new WaitForSeconds(0.1f);
			// State is re-assigned after each wait, so any change made during the pause is
			// overwritten before the next frame is shown.
			state=STATE.LEVEL_UP;

			// A null texture with zero scale hides the creature; alternating with the walk frame
			// every 0.1 seconds makes it blink.
			gameObject.renderer.material.mainTexture = null;
			transform.localScale = new Vector3(0,0,0);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = walk;
			ChangeScale(SCALE.WALK,Data.rare,true);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = null;
			transform.localScale = new Vector3(0,0,0);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = walk;
			ChangeScale(SCALE.WALK,Data.rare,true);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = null;
			transform.localScale = new Vector3(0,0,0);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = walk;
			ChangeScale(SCALE.WALK,Data.rare,true);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = null;
			transform.localScale = new Vector3(0,0,0);
			ChangeDir(target);

			yield return new WaitForSeconds(0.1f);
			state=STATE.LEVEL_UP;

			gameObject.renderer.material.mainTexture = walk;
			ChangeScale(SCALE.WALK,Data.rare,true);

			// Leaving level 0 flashes the other creature's texture at a fixed scale at this
			// position, then calls another.Escape.
			if(level==0){
				another.transform.position = transform.position;
				Textures.LoadAnother();
				Vector3 scale = new Vector3(2.388305f,1,2.783541f);

				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = Textures.alpaka_another;
				transform.localScale = scale;
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.3f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = null;
				transform.localScale = new Vector3(0,0,0);
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.1f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = Textures.alpaka_another;
				transform.localScale = scale;
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.2f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = null;
				transform.localScale = new Vector3(0,0,0);
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.1f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = Textures.alpaka_another;
				transform.localScale = scale;
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.2f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = null;
				transform.localScale = new Vector3(0,0,0);
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.1f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = Textures.alpaka_another;
				transform.localScale = scale;
				ChangeDir(target);
				
				yield return new WaitForSeconds(0.3f);
				state=STATE.LEVEL_UP;
				
				gameObject.renderer.material.mainTexture = null;
				transform.localScale = new Vector3(0,0,0);
				ChangeDir(target);
				another.Escape();
			}else
				yield return new WaitForSeconds(0.5f);

			state=STATE.LEVEL_UP;

			// Textures for the new Data.level are loaded and level is brought up to date.
			Textures.StartAlpaka(Data.level);
			level = Data.level;

			gameObject.renderer.material.mainTexture = Textures.alpaka_walk_1;
			ChangeScale(SCALE.WALK,Data.rare,false);

			yield return new WaitForSeconds(1);

			am.game_main.StartCoroutine(am.game_main.PlayBGM());

			back.renderer.material.color = new Color(0.6f,0.6f,0.6f,1);
			yield return new WaitForSeconds(0.1f);
			back.renderer.material.color = new Color(0.8f,0.8f,0.8f,1);
			yield return new WaitForSeconds(0.1f);
			back.renderer.material.color = new Color(1,1,1,1);
			yield return new WaitForSeconds(1);

			// Without a current food a new target is chosen; otherwise the creature goes back to
			// MIX.
			if(current_food == null)
				StartCoroutine( ChangeTarget(false) );
			else
				state = STATE.MIX;

			float new_z = GetZ();
			Vector3 pos = transform.position;
			pos.z = new_z;
			transform.position = pos;

			// Except at the last level, the energy gauge is reset to zero and animated up to the
			// current experience.
			if(level!=Data.LEVEL_MAX-1){
				GuiResources.SetEnergyGauge(Data.exp,Data.GetNextExp());
				GuiResources.energy_gauge.SetNextValue(0,true);
				GuiResources.energy_gauge.SetNextValue(Data.exp,false);
				GuiResources.energy_num.SetNumber(Data.exp,false);
			}

			if(level==6){
				if(Data.alpaka_type == 0){
					// Ending 0 (type 0) or 1 (type 1) plays while either of the first two endings
					// is not yet YES; if both are, the last query is shown when ending 2 or 3
					// respectively is YES, else the enemy appears.
					if(Data.ending_enabled[0]!=Data.YES || Data.ending_enabled[1]!=Data.YES)
						am.game_main.Ending(0);
					else if(Data.ending_enabled[2]==Data.YES)
						am.game_main.StartCoroutine(am.game_main.ShowLastQuery());
					else{
						Data.EnemyEnable ();
						am.game_main.SetEnemyGauge();
						enemy.Appear();
					}
				}else if(Data.alpaka_type == 1){
					if(Data.ending_enabled[0]!=Data.YES || Data.ending_enabled[1]!=Data.YES)
						am.game_main.Ending(1);
					else if(Data.ending_enabled[3]==Data.YES)
						am.game_main.StartCoroutine(am.game_main.ShowLastQuery());
					else{
						Data.EnemyEnable ();
						am.game_main.SetEnemyGauge();
						enemy.Appear();
					}
				}
			}else if(level==7){
				// Reaching level 7 goes straight to ending 2 for type 0 or ending 3 for type 1.
				if(Data.alpaka_type == 0)
					am.game_main.Ending(2);
				else if(Data.alpaka_type == 1)
					am.game_main.Ending(3);
			}
		}
	}

	/// <summary>
	/// Fades ambient light to black in 0.2 steps, applies the final experience and textures, hides
	/// the enemy, then restores the light before ending 2 or 3.
	/// </summary>
	public override IEnumerator LastLevelUp () {
		if(state!=STATE.LEVEL_UP){
			state=STATE.LEVEL_UP;
			gameObject.layer = 2;

			yield return new WaitForSeconds(3);
			
			RenderSettings.ambientLight = new Color(0.8f,0.8f,0.8f,1);
			yield return new WaitForSeconds(0.2f);
			RenderSettings.ambientLight = new Color(0.6f,0.6f,0.6f,1);
			yield return new WaitForSeconds(0.2f);
			RenderSettings.ambientLight = new Color(0.4f,0.4f,0.4f,1);
			yield return new WaitForSeconds(0.2f);
			RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f,1);
			yield return new WaitForSeconds(0.2f);
			RenderSettings.ambientLight = new Color(0,0,0,1);

			state=STATE.LEVEL_UP;

			Data.UpdateExp(Data.ALPAKA_EXP);
			Textures.StartAlpaka(Data.level);
			level = Data.level;

			gameObject.renderer.material.mainTexture = Textures.alpaka_walk_1;
			ChangeScale(SCALE.WALK,Data.rare,true);

			StartCoroutine( ChangeTarget(false) );

			float new_z = GetZ();
			Vector3 pos = transform.position;
			pos.z = new_z;
			transform.position = pos;
			am.enemy.renderer.enabled = false;

			am.game_main.PlayMix();
			yield return new WaitForSeconds(5);

			RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f,1);
			yield return new WaitForSeconds(0.1f);
			RenderSettings.ambientLight = new Color(0.4f,0.4f,0.4f,1);
			yield return new WaitForSeconds(0.1f);
			RenderSettings.ambientLight = new Color(0.6f,0.6f,0.6f,1);
			yield return new WaitForSeconds(0.1f);
			RenderSettings.ambientLight = new Color(0.8f,0.8f,0.8f,1);
			yield return new WaitForSeconds(0.1f);
			RenderSettings.ambientLight = new Color(1,1,1,1);

			yield return new WaitForSeconds(4);

			// Depth is recomputed after the nine-second light sequence before the gauges are
			// refreshed.
			new_z = GetZ();
			pos = transform.position;
			pos.z = new_z;
			transform.position = pos;

			if(level!=Data.LEVEL_MAX-1){
				GuiResources.SetEnergyGauge(Data.exp,Data.GetNextExp());
				GuiResources.energy_gauge.SetNextValue(0,true);
				GuiResources.energy_gauge.SetNextValue(Data.exp,false);
				GuiResources.energy_num.SetNumber(Data.exp,false);
			}
			if(Data.alpaka_type == 0)
				am.game_main.Ending(2);
			else if(Data.alpaka_type == 1)
				am.game_main.Ending(3);
		}
	}

	/// <summary>
	/// Sets texture and scale for the given state; MOVE, ATTACK and MIX change only the scale, DOWN
	/// changes neither, and every state then faces t.
	/// </summary>
	public override void ChangeAlpaka(STATE s, Vector3 t){
		if(s==STATE.MOVE){
			ChangeScale(SCALE.WALK,Data.rare,false);
		}else if(s==STATE.STAY){
			if(Textures.alpaka_stay_2 != null){
				// Random.Range with int bounds excludes the upper bound, so i is 0 or 1 with equal
				// chance.
				int i = Random.Range(0,2);
				if(i == 0)
					transform.renderer.material.mainTexture = Textures.alpaka_stay_1;
				else if(i == 1)
					transform.renderer.material.mainTexture = Textures.alpaka_stay_2;
			}else{
				transform.renderer.material.mainTexture = Textures.alpaka_stay_1;
			}

			ChangeScale(SCALE.STAY,Data.rare,false);
		}else if(s==STATE.ATTACK){
			ChangeScale(SCALE.ATTACK,Data.rare,false);
		}else if(s==STATE.DAMAGE){
			transform.renderer.material.mainTexture = Textures.alpaka_damage;
			ChangeScale(SCALE.DAMAGE,Data.rare,false);
		}else if(s==STATE.MIX){
			ChangeScale(SCALE.MIX,Data.rare,false);
		}else if(s==STATE.DOWN){
		}
		ChangeDir(t);
	}
}
