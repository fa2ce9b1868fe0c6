/*
 * Drives one on-screen alpaka sprite as a per-frame state machine. Run makes it visible and starts
 * ChangeTarget, which parks it in STAY, waits a random time, then picks a nearby point and
 * switches to MOVE. Update calls the handler for the current state each frame. Walking and damage
 * knock-back move the transform toward target, while GetZ ties depth to height relative to the
 * manager am. ChangeAlpaka and ChangeScale swap textures and per-level scale vectors read from am,
 * keeping the sign of localScale.x that ChangeDir uses to face left or right.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Alpaka : MonoBehaviour
{
    /// <summary>
    /// Manager that supplies the reference position for depth, the movement area bounds, the
    /// per-level scale tables and the Down callback; it is dereferenced by GetZ, so it must be set
    /// before Run.
    /// </summary>
    public AlpakaManager am;

    /// <summary>
    /// Indexes the WALK_SPEED rows and the manager's scale tables, so it must stay within their
    /// lengths; WALK_SPEED rows hold eight entries, for levels 0 to 7.
    /// </summary>
    public int level;

    [System.Serializable]
    public enum STATE
    {
        NONE,
        STAY,
        MOVE,
        ATTACK,
        DAMAGE,
        MIX,
        DOWN,
        LEVEL_UP,
        MAX
    }
    /// <summary>
    /// Read by Update every frame to pick a handler; Stop resets it to NONE, which Update ignores.
    /// </summary>
    public STATE state = STATE.NONE;

    /// <summary>
    /// Bounds in seconds for the pause in STAY. Random.Range with ints excludes the maximum, so 3
    /// and 5 give a wait of 3 or 4 seconds.
    /// </summary>
    public int MIN_TIME = 3;
    public int MAX_TIME = 5;

    /// <summary>
    /// Point the sprite walks or is knocked toward. OnMove overwrites its z every frame, so only x
    /// and y decide arrival.
    /// </summary>
    public Vector3 target;

    [System.Serializable]
    public enum SCALE
    {
        STAY,
        WALK,
        ATTACK,
        DAMAGE,
        MIX,
        DOWN,
        MAX
    }
    public SCALE scale_type = SCALE.STAY;

    /// <summary>
    /// Frame counters advanced by GetWalkTexture and GetStayTexture; walk_count drives the
    /// two-frame walk cycle.
    /// </summary>
    public int walk_count = 0;
    public int stay_count = 0;

    /// <summary>
    /// Walk speed per level, with one row per alpaka type. OnMove multiplies the entry by half the
    /// frame time, so an entry of 4 moves 2 units per second.
    /// </summary>
    [System.NonSerialized]
    static public int[][] WALK_SPEED = new int[][] { 
        new int[] { 1, 2, 4, 3, 2, 3, 5, 2 },
        new int[] { 1, 2, 2, 2, 2, 3, 2, 2 }
    };

    /// <summary>
    /// Walk speed indexed by Data.rare_level, used only when the main alpaka is rare.
    /// </summary>
    [System.NonSerialized]
    static public int[] WALK_RARE_SPEED = new int[] { 3, 2, 8, 2 };

    public bool running = false;

    /// <summary>
    /// Role ids. The main alpaka uses FOOD_ID_MAIN and the enemy subclass sets FOOD_ID_ENEMY. Any
    /// id other than main gets the food textures and the base scale tables.
    /// </summary>
    public int FOOD_ID_MAIN = -1;
    public int FOOD_ID_ENEMY = 999;
    public int food_id = -1;

    public virtual void Awake()
    {
        // Hides the sprite and moves it to layer 2, Unity's Ignore Raycast layer, so it stays
        // inert until Run.
        Stop();
    }

    public virtual void Start()
    {

    }

    public virtual void ScreenOut()
    {

    }

    /// <summary>
    /// Maps the vertical offset from the manager to a z value so depth follows screen height. For
    /// the main alpaka, a per-level factor scales the offset; for example, type 0 at level 3 and 2
    /// units above am gives am.z + 1.8. A rare main alpaka uses 0.98 at any level, and non-main
    /// sprites use a factor of 1.
    /// </summary>
    public virtual float GetZ()
    {
    	float temp = (transform.position.y - am.transform.position.y);
		if(Data.rare == Data.YES && food_id == FOOD_ID_MAIN)
			return am.transform.position.z + temp * 0.98f;
		
		// Type 0 and the other types have separate factor tables. Levels not listed fall through
		// to a factor of 1: level 1 for type 0, and level 0 for the other types.
		if(Data.alpaka_type != 0)
		{
			if(food_id == FOOD_ID_MAIN && Data.level == 1)
				return am.transform.position.z + temp * 1f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 2)
				return am.transform.position.z + temp * 0.95f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 3)
				return am.transform.position.z + temp * 0.95f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 4)
				return am.transform.position.z + temp * 0.9f * 0.9f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 5)
				return am.transform.position.z + temp * 0.75f * 0.75f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 6)
				return am.transform.position.z + temp * 0.6f * 0.6f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 7)
				return am.transform.position.z + temp * 0.9f * 1.1f;
			else
				return am.transform.position.z + temp;
		}
		else
		{
			if(food_id == FOOD_ID_MAIN && Data.level == 0)
				return am.transform.position.z + temp * 0.95f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 2)
				return am.transform.position.z + temp * 0.95f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 3)
				return am.transform.position.z + temp * 0.9f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 4)
				return am.transform.position.z + temp * 0.9f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 5)
				return am.transform.position.z + temp * 0.9f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 6)
				return am.transform.position.z + temp * 0.85f;
			else if(food_id == FOOD_ID_MAIN && Data.level == 7)
				return am.transform.position.z + temp * 0.9f;
			else
				return am.transform.position.z + temp;
		}
    }

    /// <summary>
    /// Snaps depth first and shows the sprite on the default layer. It then starts ChangeTarget
    /// with force, so the first move begins without the random pause.
    /// </summary>
    public virtual void Run()
    {
		transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());

        running = true;
        renderer.enabled = true;
        gameObject.layer = 0;
        StartCoroutine(ChangeTarget(true));
    }

    public virtual void Stop()
    {
        // Coroutines already waiting in ChangeTarget see running false afterwards and do not start
        // a move.
        running = false;
        renderer.enabled = false;
        gameObject.layer = 2;
        state = STATE.NONE;
    }

    public virtual void Update()
    {
        // NONE and LEVEL_UP have no per-frame handler here.
        if (running)
        {
            if (state == STATE.STAY)
                OnStay();
            else if (state == STATE.MOVE)
                OnMove();
            else if (state == STATE.DAMAGE)
                OnDamage();
            else if (state == STATE.ATTACK)
                OnAttack();
            else if (state == STATE.MIX)
                OnMix();
            else if (state == STATE.DOWN)
                OnDown();
            else if (state == STATE.LEVEL_UP)
                ;
        }
    }

    public virtual void OnStay()
    {
		// Re-derives z every frame while standing.
		transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());
		    
        // Only levels 5 to 7 swap texture here; other levels keep the one that ChangeAlpaka set on
        // entering STAY.
        if (level == 5)
            transform.renderer.material.mainTexture = GetStayTexture(3);
        else if (level == 6)
            transform.renderer.material.mainTexture = GetStayTexture(1);
        else if (level == 7)
            transform.renderer.material.mainTexture = GetStayTexture(3);
    }

    public virtual void OnMove()
    {
        transform.renderer.material.mainTexture = GetWalkTexture();
        int idx;
        // Picks the speed source. The enemy reads the WALK_SPEED row of the other alpaka type. A
        // rare main alpaka reads WALK_RARE_SPEED by rare level. All others read their own type's
        // row at their level.
        if(food_id == FOOD_ID_ENEMY)
        {
            idx = (Data.alpaka_type == 0) ? 1 : 0;
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_SPEED[idx][level] * Time.deltaTime * 0.5f);
        }
        else if(Data.rare == Data.YES && food_id == FOOD_ID_MAIN)
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_RARE_SPEED[Data.rare_level] * Time.deltaTime * 0.5f);
        else
            transform.position = Vector3.MoveTowards(transform.position, target, WALK_SPEED[Data.alpaka_type][level] * Time.deltaTime * 0.5f);
            
		// Recomputes z after the step and copies it into target, so the distance check compares
		// only x and y.
		float temp_z = GetZ();
		transform.position = new Vector3(transform.position.x, transform.position.y, temp_z);
		target.z = temp_z;
		
        // Within half a unit counts as arrival. ChangeTarget sets STAY before its first yield, so
        // the next frame runs OnStay and only one coroutine starts per arrival.
        if (Vector3.Distance(transform.position, target) < 0.5f)
        {
            StartCoroutine(ChangeTarget(false));
        }
    }

    /// <summary>
    /// Slides toward the knock-back point that Damage set, at 1 unit per second. Within one unit it
    /// enters DOWN once, with the down texture and scale, which also lowers the sprite by half a
    /// unit, and then faces the target.
    /// </summary>
    public virtual void OnDamage()
    {	
		
	    transform.position = Vector3.MoveTowards(transform.position, target, 2 * Time.deltaTime * 0.5f);
        if (Vector3.Distance(transform.position, target) < 1.0f)
        {
            if (state != STATE.DOWN)
            {
                state = STATE.DOWN;
                transform.renderer.material.mainTexture = Textures.alpaka_food_down;
                ChangeScale(SCALE.DOWN, Data.rare);
                ChangeDir(target);
            }
        }
        else if (transform.position == target)
        {
            if (state != STATE.DOWN)
            {
                state = STATE.DOWN;
                transform.renderer.material.mainTexture = Textures.alpaka_food_down;
                ChangeScale(SCALE.DOWN, Data.rare);
                ChangeDir(target);
            }
        }
    }

    public virtual void OnDown()
    {

    }

    public virtual void OnAttack()
    {
    }

    public virtual void OnMix()
    {
    }

    public virtual bool Attack(Alpaka food)
    {
        return false;
    }

    public virtual bool Mix(Alpaka food)
    {
        return false;
    }

    public virtual bool CheckAttackFood(Alpaka food)
    {
        return false;
    }

    public virtual void SetAttackFood(Alpaka food)
    {
    }

    public virtual void SetNextAttackFood()
    {
    }

    public virtual IEnumerator DoDamage()
    {
        yield break;
    }

    public virtual IEnumerator DoMix(Alpaka food)
    {
        yield break;
    }

    public virtual IEnumerator LevelUp()
    {
        yield break;
    }

    public virtual IEnumerator LastLevelUp()
    {
        yield break;
    }

    /// <summary>
    /// Alternates two walk frames every rem calls. With rem 5, walk_count 1 to 4 gives frame 1, 5
    /// to 9 gives frame 2, and 10 to 14 gives frame 1 again. Type 1 at levels 3, 4 and 6 uses a
    /// slower cycle. Only the main alpaka gets its own frames; every other id gets the food frames.
    /// </summary>
    public virtual Texture2D GetWalkTexture()
    {
        walk_count++;
        int rem = 5;
        if (Data.alpaka_type == 1 && level == 3)
            rem = 7;
        else if (Data.alpaka_type == 1 && level == 4)
            rem = 9;
        else if (Data.alpaka_type == 1 && level == 6)
            rem = 9;

        if ((walk_count / rem) % 2 != 0)
            return (food_id == FOOD_ID_MAIN) ? Textures.alpaka_walk_2 : Textures.alpaka_food_walk_2;
        else
            return (food_id == FOOD_ID_MAIN) ? Textures.alpaka_walk_1 : Textures.alpaka_food_walk_1;
    }

    /// <summary>
    /// Counts calls and returns the single stay frame; the enemy subclass overrides the texture.
    /// </summary>
    public virtual Texture2D GetStayTexture(int bo)
    {
        stay_count++;
        return Textures.alpaka_stay_1;
        
    }

    /// <summary>
    /// Coroutine that enters STAY and applies the stay look. Unless force is set, it waits between
    /// MIN_TIME and MAX_TIME seconds. If the sprite is still running and no damage, attack, mix,
    /// level-up or down began during the wait, it picks a new target and enters MOVE; the check
    /// after the wait keeps those states from being overwritten.
    /// </summary>
    public virtual IEnumerator ChangeTarget(bool force)
    {
        state = STATE.STAY;
        if (running)
        {
            // Facing uses the current position, so ChangeDir sees an equal x and keeps the current
            // direction.
            ChangeAlpaka(state, transform.position);

            if (!force)
                yield return new WaitForSeconds(Random.Range(MIN_TIME, MAX_TIME));
        }

        if (running && state != STATE.DOWN && state != STATE.ATTACK && state != STATE.LEVEL_UP && state != STATE.DAMAGE && state != STATE.MIX)
        {
            target = GetNextTarget();
            state = STATE.MOVE;
            
            ChangeAlpaka(state, target);
        }
	}

    /// <summary>
    /// Picks a scale vector from the manager's tables for the pose and level, then restores the
    /// previous flip and enlarges high levels. Non-main sprites never use the rare tables. With
    /// prev set, Data's previous rare flag and level replace the current ones. The _2 tables apply
    /// only to the main alpaka of a nonzero type.
    /// </summary>
    public virtual void ChangeScale(SCALE scale, int rare, bool prev = false)
    {
       	int l_level = level;
       	if(food_id != FOOD_ID_MAIN)
       		rare = Data.NO;

       	int type = Data.alpaka_type;

       	if(prev)
       	{
       		rare = Data.prev_rare;
       		
       		if(Data.prev_rare == Data.YES)
       			l_level = Data.rare_level;
       		else
       			l_level = Data.prev_level;
       	}
       	else if (rare == Data.YES)
       	{
       		l_level = Data.rare_level;
       	}
       	
        // Saved so that a left or right flip, stored as a negative x, survives the table lookup.
        float prev_local_scale_x = transform.localScale.x;

        if (scale == SCALE.STAY)
        {
            if (rare == Data.NO)
            {
                if(food_id != FOOD_ID_MAIN || type == 0)
                    transform.localScale = am.scale_stay[l_level];
                else
                    transform.localScale = am.scale_stay_2[l_level];
                
            }
            else
                transform.localScale = am.scale_rare_stay[l_level];
        }
        else if (scale == SCALE.WALK)
        {
            if (rare == Data.NO)
            {
                if(food_id != FOOD_ID_MAIN || type == 0)
                    transform.localScale = am.scale_walk[l_level];
                else
                    transform.localScale = am.scale_walk_2[l_level];
            }
            else
                transform.localScale = am.scale_rare_walk[l_level];
        }
        else if (scale == SCALE.ATTACK)
        {
            if (rare == Data.NO)
            {
                if(food_id != FOOD_ID_MAIN || type == 0)
                    transform.localScale = am.scale_attack[l_level];
                else
                    transform.localScale = am.scale_attack_2[l_level];
            }
            else
                transform.localScale = am.scale_rare_attack[l_level];
        }
        else if (scale == SCALE.MIX)
        {
            if (rare == Data.NO)
            {
                if(food_id != FOOD_ID_MAIN || type == 0)
                    transform.localScale = am.scale_mix[l_level];
                else
                    transform.localScale = am.scale_mix_2[l_level];
            }
            else
                transform.localScale = am.scale_rare_mix[l_level];
        }
        else if (scale == SCALE.DAMAGE)
        {
            // DAMAGE ignores rarity and always reads the non-rare tables.
            if(food_id != FOOD_ID_MAIN || type == 0)
                transform.localScale = am.scale_damage[l_level];
            else
                transform.localScale = am.scale_damage_2[l_level];
        }
        else if (scale == SCALE.DOWN)
        {
            // DOWN ignores level and rarity, and drops the sprite half a unit.
            transform.localScale = am.scale_down;
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
        }

        scale_type = scale;
        
        // Re-applies the flip: if x was negative before, the new x is negated.
        if(prev_local_scale_x < 0)
        {
            float x = transform.localScale.x * -1;
            transform.localScale = new Vector3(x,transform.localScale.y, transform.localScale.z);
        }
        
        // The main alpaka of type 1 at level 5 or higher grows by 0.21 per level, so level 5
        // scales by 1.05 and level 7 by 1.47, whatever the pose.
        if(food_id == FOOD_ID_MAIN && type == 1 && level >= 5)
        	transform.localScale = transform.localScale * (0.21f * level);
        
    }

    /// <summary>
    /// Faces toward t by the sign of localScale.x. A target to the right makes x negative, a target
    /// to the left makes it positive, and an equal x leaves it unchanged.
    /// </summary>
    public virtual void ChangeDir(Vector3 t)
    {
        if (transform.position.x < t.x)
        {
            if (transform.localScale.x > 0)
            {
                float x = transform.localScale.x * -1;
                transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
            }
        }
        else if (transform.position.x > t.x)
        {
            if (transform.localScale.x < 0)
            {
                float x = transform.localScale.x * -1;
                transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    /// <summary>
    /// Applies the texture and scale for a state, then turns to face t. OnMove sets the MOVE
    /// texture every frame; ATTACK and MIX set only the scale here.
    /// </summary>
    public virtual void ChangeAlpaka(STATE s, Vector3 t)
    {
        if (s == STATE.MOVE)
        {
            ChangeScale(SCALE.WALK, Data.rare);
        }
        else if (s == STATE.STAY)
        {
            transform.renderer.material.mainTexture = Textures.alpaka_food_stay_1;
            ChangeScale(SCALE.STAY, Data.rare);
        }
        else if (s == STATE.ATTACK)
        {
            ChangeScale(SCALE.ATTACK, Data.rare);
        }
        else if (s == STATE.DAMAGE)
        {
            transform.renderer.material.mainTexture = Textures.alpaka_food_damage;
            ChangeScale(SCALE.DAMAGE, Data.rare);
        }
        else if (s == STATE.MIX)
        {
            ChangeScale(SCALE.MIX, Data.rare);
        }
		else if (s == STATE.DOWN)
        {
            transform.renderer.material.mainTexture = Textures.alpaka_food_down;
            ChangeScale(SCALE.DOWN, Data.rare);
        }
        

        ChangeDir(t);
    }
	public virtual void Enable(bool enable)
	{
		renderer.enabled = enable;
	}
    /// <summary>
    /// Picks a random point within 4 units of the current position on each axis, clamped to the
    /// manager's area. x runs between area_top_l and area_top_r, and y between area_bottom and
    /// area_top_l. For example, at x 1 with edges -2 and 8, x is drawn from -2 to 5. z is kept here
    /// and recomputed by OnMove.
    /// </summary>
    public virtual Vector3 GetNextTarget()
    {
        float w = 4;
        float left = (transform.position.x - w) >= am.area_top_l.position.x ? transform.position.x - w : am.area_top_l.position.x;
        float right = (transform.position.x + w) <= am.area_top_r.position.x ? transform.position.x + w : am.area_top_r.position.x;
        
        float x = Random.Range(left, right);

        float top = (transform.position.y - w) >= am.area_bottom.position.y ? transform.position.y - w : am.area_bottom.position.y;
        float bottom = (transform.position.y + w) <= am.area_top_l.position.y ? transform.position.y + w : am.area_top_l.position.y;


        float y = Random.Range(top, bottom);
        return new Vector3(x, y, transform.position.z);
    }


    /// <summary>
    /// Enters DAMAGE with its texture and scale. It then sets a knock-back target 1.2 units away
    /// from am.alpaka horizontally and 0.7 units up, which OnDamage walks toward before DOWN.
    /// Finally it reports this sprite's id to am.Down.
    /// </summary>
    public virtual void Damage()
    {
        state = STATE.DAMAGE;

        ChangeAlpaka(state, transform.position);
       
        
        if (am.alpaka.transform.position.x > transform.position.x)
            target = new Vector3(transform.position.x - 1.2f, transform.position.y + 0.7f, transform.position.z);
        else
            target = new Vector3(transform.position.x + 1.2f, transform.position.y + 0.7f, transform.position.z);
            
        ChangeDir(target);
        am.Down(food_id);
    }
}
