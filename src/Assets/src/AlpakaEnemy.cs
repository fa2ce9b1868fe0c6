/*
 * Enemy variant of Alpaka. Appear shows it and Update slides it quickly to a point six units above
 * the manager, where Run hands over to the base wander cycle. Each hit knocks it back, blinks it,
 * lowers the shared enemy hp through Data and refreshes both gauges. At zero hp it moves to layer
 * 2 and triggers the manager's final level-up. Scale tables are swapped relative to the main
 * alpaka's type.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AlpakaEnemy : Alpaka
{
    /// <summary>
    /// True while sliding in after Appear; Update moves it directly instead of running the state
    /// machine.
    /// </summary>
    public bool appear = false;
    
    public Vector3 appear_target;

    public override void Start()
    {
        base.Start();
        // Entry point fixed at Start from the manager's position, so later manager movement does
        // not shift it.
        appear_target = new Vector3(am.transform.position.x, am.transform.position.y + 6.0f, am.transform.position.z);
        food_id = FOOD_ID_ENEMY;
    }




    /// <summary>
    /// Does nothing unless enemies are enabled. Otherwise it snaps to the entry point and starts
    /// the base wander cycle. If hp is already zero, it hides the enemy at once and calls the final
    /// level-up.
    /// </summary>
    public override void Run()
    {
        if(Data.enemy_enable != Data.YES)
            return;
        

        appear = false;

        if (Data.enemy_enable == Data.YES)
            transform.position = appear_target;

        base.Run();
        gameObject.layer = 0;

		Debug.Log("RUN");
        if (Data.enemy_hp == 0)
        {
            state = STATE.NONE;
            renderer.enabled = false;
            gameObject.layer = 2;
            am.LastLevelUp();
        }
    }

    public override void Update()
    {
        if (appear)
        {
            // Slides at 10 units per second. z is recomputed and copied into target, so the exact
            // equality test depends only on x and y.
            transform.position = Vector3.MoveTowards(transform.position, target, 20 * Time.deltaTime * 0.5f);
            
            float temp_z = GetZ();
            transform.position = new Vector3(transform.position.x, transform.position.y, temp_z);
            target.z = temp_z;
            if(transform.position == target)
            {
                Run();
            }
        }
        else if (Data.enemy_hp > 0)
        {
            base.Update();
        }
    }

    /// <summary>
    /// Uses a fixed factor at any level: 0.85 for type 1 and 0.6 otherwise.
    /// </summary>
    public override float GetZ()
    {
        float temp = (transform.position.y - am.transform.position.y);
        if (Data.alpaka_type != 1)
        {
            return am.transform.position.z + temp * 0.6f;
        }
        else
        {
            return am.transform.position.z + temp * 0.85f;
        }
    }
    

    /// <summary>
    /// Unlike the base version, reaching the knock-back point resumes wandering instead of going
    /// down, unless the state is NONE.
    /// </summary>
    public override void OnDamage()
    {
	    transform.position = Vector3.MoveTowards(transform.position, target, 2 * Time.deltaTime * 0.5f);
        if (Vector3.Distance(transform.position, target) < 1.0f)
        {
            if (state != STATE.NONE)
                StartCoroutine(ChangeTarget(true));
        }
    }

    public override Texture2D GetStayTexture(int bo)
    {
        stay_count++;
        return Textures.alpaka_enemy_stay_1;
    }

    public override Texture2D GetWalkTexture()
    {
        walk_count++;
        int rem = 9;
        if ((walk_count / rem) % 2 != 0)
            return Textures.alpaka_enemy_walk_2;
        else
            return Textures.alpaka_enemy_walk_1;
    }

    /// <summary>
    /// Only MOVE, STAY and DAMAGE change the look; every other state only updates facing.
    /// </summary>
    public override void ChangeAlpaka(STATE s, Vector3 t)
    {
        if (s == STATE.MOVE)
        {
            ChangeScale(SCALE.WALK, Data.rare);
        }
        else if (s == STATE.STAY)
        {
            transform.renderer.material.mainTexture = Textures.alpaka_enemy_stay_1;
            ChangeScale(SCALE.STAY, Data.rare);
        }
        else if (s == STATE.DAMAGE)
        {
            transform.renderer.material.mainTexture = Textures.alpaka_enemy_damage;
            ChangeScale(SCALE.DAMAGE, Data.rare);
        }

        ChangeDir(t);
    }
    /// <summary>
    /// Ignored while already in DAMAGE, so one knock-back counts as one hit. Unlike the base
    /// version, it calls am.game_main.PlayAttack, never calls am.Down, and stays in DAMAGE until
    /// OnDamage resumes wandering.
    /// </summary>
    public override void Damage()
    {
        if(state != STATE.DAMAGE)
        {
            state = STATE.DAMAGE;

            if (am.alpaka.transform.position.x > transform.position.x)
                target = new Vector3(transform.position.x - 1.2f, transform.position.y + 0.7f, transform.position.z);
            else
                target = new Vector3(transform.position.x + 1.2f, transform.position.y + 0.7f, transform.position.z);

            gameObject.renderer.material.mainTexture = Textures.alpaka_enemy_damage;
            am.game_main.PlayAttack();

            ChangeDir(target);
            StartCoroutine(Blink());

            // Data is updated before both gauges read hp and power.
            Data.EnemyDamage();

            GuiResources.enemy_gauge.SetNextValue(Data.enemy_hp, false);
            GuiResources.power_gauge.SetNextValue(Data.power, false);
            if (Data.enemy_hp == 0)
            {
                state = STATE.NONE;
                gameObject.layer = 2;
                am.LastLevelUp();
            }
        }
    }
    /// <summary>
    /// Alternates half and full opacity twice, 0.1 seconds apart, ending fully opaque.
    /// </summary>
    public virtual IEnumerator Blink()
    {
        float time = 0.1f;

        gameObject.renderer.material.color = new Color(1, 1, 1, 0.5f);
        yield return new WaitForSeconds(time);

        gameObject.renderer.material.color = new Color(1, 1, 1, 1.0f);
        yield return new WaitForSeconds(time);

        gameObject.renderer.material.color = new Color(1, 1, 1, 0.5f);
        yield return new WaitForSeconds(time);

        gameObject.renderer.material.color = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(time);
    }

    public virtual void Attack()
    {
    }

    /// <summary>
    /// Takes the current game level so the scale tables match, shows the sprite and points target
    /// at the entry point. Update completes the approach and calls Run on arrival.
    /// </summary>
    public virtual void Appear()
    {
        renderer.enabled = true;
        level = Data.level;
        gameObject.layer = 0;
        
        transform.renderer.material.mainTexture = Textures.alpaka_enemy_stay_1;
        ChangeScale(SCALE.STAY, Data.NO);

        transform.position = new Vector3(transform.position.x, transform.position.y, GetZ());

        target = appear_target;
        appear = true;
    }

    /// <summary>
    /// Returns a target two units higher than the base pick, which can lie above the area's top
    /// edge.
    /// </summary>
    public override Vector3 GetNextTarget()
    {
        Vector3 t = base.GetNextTarget();
        t.y += 2;
        return t;
    }

    /// <summary>
    /// Ignores rare and prev. It reads the base tables for type 1 and the _2 tables otherwise,
    /// re-applies the flip, and enlarges by 1.2 for type 0. MIX and DOWN select no table.
    /// </summary>
    public override void ChangeScale(SCALE scale, int rare, bool prev = false)
    {
        int l_level = level;

        float prev_local_scale_x = transform.localScale.x;
        if (scale == SCALE.STAY)
        {
            if (Data.alpaka_type == 1)
                transform.localScale = am.scale_stay[l_level];
            else
                transform.localScale = am.scale_stay_2[l_level];
        }
        else if (scale == SCALE.WALK)
        {
            if (Data.alpaka_type == 1)
                transform.localScale = am.scale_walk[l_level];
            else
                transform.localScale = am.scale_walk_2[l_level];
        }
        else if (scale == SCALE.ATTACK)
        {
            if (Data.alpaka_type == 1)
                transform.localScale = am.scale_attack[l_level];
            else
                transform.localScale = am.scale_attack_2[l_level];
        }
        else if (scale == SCALE.DAMAGE)
        {
            if (Data.alpaka_type == 1)
                transform.localScale = am.scale_damage[l_level];
            else
                transform.localScale = am.scale_damage_2[l_level];
        }

        scale_type = scale;

        if (prev_local_scale_x < 0)
        {
            float x = transform.localScale.x * -1;
            transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
        }
        
        if (Data.alpaka_type == 0)
            transform.localScale = transform.localScale * 1.2f;
		

        
    }
}
