/*
 * Runs the FOOD_MAX food alpacas that the player's alpaca attacks and mixes with, plus the level-7
 * enemy and the experience gauge. Each food slot moves from CHARGE to ENABLE once its saved charge
 * time has passed, to DOWN through Down, and back to ENABLE after RESTORE_MAX frames unless it is
 * mixing. Charge starts the cycle again. The arrays food_state, food_time, food_limit and
 * down_count use the same slot index as foods. Charge times are kept in PlayerPrefs, so they carry
 * across sessions. Update does nothing until Run has set running.
 */
using UnityEngine;

[System.Serializable]
public class AlpakaManager : MonoBehaviour
{
	public static int CHARGE_MAX = 600000000;
	/// <summary>
	/// This is the exclusive upper bound of the random extra wait that Charge adds, measured in
	/// DateTime ticks.
	/// </summary>
	public static int CHARGE_SUB = 600000000;
	public static int FOOD_MAX = 10;
	/// <summary>
	/// This is the number of Update frames a downed food alpaca stays down before it is restored.
	/// </summary>
	public static int RESTORE_MAX = 1000;
	
	public GameMain game_main;
	public AlpakaMain alpaka;

	public Vector3[] scale_stay = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_walk = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_attack = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_mix = new Vector3[Data.LEVEL_MAX];
	public Vector3 scale_down;
	public Vector3[] scale_damage = new Vector3[Data.LEVEL_MAX];

	public Vector3[] scale_stay_2 = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_walk_2 = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_attack_2 = new Vector3[Data.LEVEL_MAX];
	public Vector3[] scale_mix_2 = new Vector3[Data.LEVEL_MAX];
	public Vector3 scale_down_2;
	public Vector3[] scale_damage_2 = new Vector3[Data.LEVEL_MAX];

	public Vector3[] scale_rare_stay = new Vector3[Data.RARE_MAX];
	public Vector3[] scale_rare_walk = new Vector3[Data.RARE_MAX];
	public Vector3[] scale_rare_attack = new Vector3[Data.RARE_MAX];
	public Vector3[] scale_rare_mix = new Vector3[Data.RARE_MAX];

	/// <summary>
	/// These parallel arrays are indexed per slot. food_time is the tick at which charging began
	/// and food_limit is the wait after it.
	/// </summary>
	public FOOD_STATE[] food_state = new FOOD_STATE[FOOD_MAX];
	public long[] food_time = new long[FOOD_MAX];
	public long[] food_limit = new long[FOOD_MAX];
	public Alpaka[] foods = new Alpaka[FOOD_MAX];
	public int[] down_count = new int[FOOD_MAX];


	public Transform area_top_l;
	public Transform area_top_r;
	public Transform area_bottom;

	public AlpakaEnemy enemy;

	public bool running;

	public virtual void Run()
	{
		running = true;
		Textures.StartAlpaka(Data.level);
		alpaka.Run(); alpaka.Enable(true);

		int i;
		for(i=0;i<FOOD_MAX;i++) {
			
			// A stored start time overrides the default. With no stored value, food_time stays 0,
			// so Charge begins a fresh charge and saves it.
			string time_str = PlayerPrefs.GetString("FOOD_CHARGE_TIME_"+i);
			if (time_str!=string.Empty)
				food_time[i] = System.Convert.ToInt64(time_str);
			if (food_time[i]==0)
				Charge(i, 1);
			else
				food_state[i] = FOOD_STATE.CHARGE;
			
			foods[i].food_id = i;
			foods[i].Stop();
			
			// The limit is read after Charge, so a newly charged slot reads back the value Charge
			// has just saved.
			string limit_str = PlayerPrefs.GetString("FOOD_CHARGE_LIMIT_"+i);
			if (limit_str!=string.Empty)
				food_limit[i] = System.Convert.ToInt64(limit_str);
		}

		if (Data.level==7)
			enemy.Run();
	}

	public virtual void Update()
	{
		if (!running)
			return;

		if (Data.level==7) {
			if (10==Random.Range(0,300)) {
			}
		}

		int i;
		for(i=0;i<FOOD_MAX;i++) {
			if (foods[i].gameObject.active) {
				if (food_state[i]==FOOD_STATE.CHARGE) {
					// A slot is ready once the current time reaches its start plus its limit. The
					// break lets at most one slot return per frame.
					if (System.DateTime.Now.Ticks>=(food_time[i]+food_limit[i])) {
						food_state[i] = FOOD_STATE.ENABLE;
						down_count[i] = 0;
						foods[i].ScreenOut();
						foods[i].Run();
						break;
					}
				}
				else if (food_state[i]==FOOD_STATE.DOWN) {
					// This counts frames since Down. With RESTORE_MAX at 1000, the slot comes back
					// on the thousandth Update, but not while its alpaca is mixing.
					down_count[i]++;
					if ((down_count[i]>=RESTORE_MAX) && (foods[i].state!=Alpaka.STATE.MIX)) {
						foods[i].Stop();
						food_state[i] = FOOD_STATE.ENABLE;
						down_count[i] = 0;
						foods[i].ScreenOut();
						foods[i].Run();
					}
				}
			}
		}

	}

	public virtual void AlpakaStop()
	{
		int i;
		for(i=0;i<foods.Length;i++) {
			foods[i].Stop();
			foods[i].gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Returns true only when the touched food alpaca was attacked (slot ENABLE) or mixed (slot
	/// DOWN with mixing allowed). The enemy is attacked only at full power, with HP left and while
	/// not appearing, and that path still returns false.
	/// </summary>
	public virtual bool TouchFoodAlpaka(GameObject food)
	{
		int i;
		for(i=0;i<FOOD_MAX;i++) {
			if (foods[i].gameObject==food.gameObject) {
				if (food_state[i]==FOOD_STATE.ENABLE) {
					if (alpaka.Attack(foods[i]))
						return true;
				}
				else if (food_state[i]==FOOD_STATE.DOWN) {
					if (!game_main.no_mix && alpaka.Mix(foods[i]))
						return true;
				}
				// The matching slot has been found, so later slots are skipped even when no action
				// happened.
				break;
			}
		}

		if (enemy.gameObject==food.gameObject && 
		    Data.power==Data.POWER_MAX && Data.enemy_hp>0 && !enemy.appear) {
			alpaka.Attack(enemy);
		}
		
		return false;
	}

	/// <summary>
	/// Adds Data.ALPAKA_EXP. If Data.CheckGaugeMax accepts it at level 0 without force, it shows
	/// the first query and returns false without adding anything. Otherwise the gauge is set to the
	/// next level's threshold before Data.UpdateExp can change Data.level.
	/// </summary>
	public virtual bool UpdateExp(bool force)
	{
		bool level_up = false;
		int exp = Data.ALPAKA_EXP;
		Data.UpdateAlpakaCount();
		if (Data.CheckGaugeMax(exp))
		{
			if(!force && alpaka.level == 0){
				game_main.StartCoroutine(game_main.ShowFirstQuery());
				return false;
			}
			GuiResources.energy_gauge.SetNextValue(Data.LEVEL_EXP[Data.level+1], false);
			GuiResources.energy_num.SetNumber(Data.LEVEL_EXP[Data.level+1], false);
			level_up = Data.UpdateExp(exp);
			alpaka.StartCoroutine( alpaka.LevelUp() );
		}
		else
		{
			Data.UpdateExp(exp);
			GuiResources.energy_gauge.SetNextValue(Data.exp, false);
			GuiResources.energy_num.SetNumber(Data.exp, false);
		}
		return level_up;
	}

	public virtual void LastLevelUp()
	{
		Data.EnemyDisable();
		Data.UpdateAlpakaCount();
		GuiResources.energy_gauge.SetNextValue(Data.LEVEL_EXP[Data.level+1], false);
		GuiResources.energy_num.SetNumber(Data.LEVEL_EXP[Data.level+1], false);
		Data.LevelEnable();
		alpaka.StartCoroutine( alpaka.LastLevelUp() );
	}

	public virtual void Charge(int index, int charge_max)
	{
		food_state[index] = FOOD_STATE.CHARGE;
		food_time[index] = System.DateTime.Now.Ticks;
		// Integer Random.Range excludes its maximum, so with charge_max 1 the limit falls between
		// 1 and CHARGE_SUB.
		food_limit[index] = charge_max + Random.Range(0, CHARGE_SUB);

		// PlayerPrefs has no long type, so the values are stored as strings, and Run parses them
		// back with Convert.ToInt64.
		PlayerPrefs.SetString("FOOD_CHARGE_TIME_"+index, food_time[index].ToString());
		PlayerPrefs.SetString("FOOD_CHARGE_LIMIT_"+index, food_limit[index].ToString());
		PlayerPrefs.Save();

		foods[index].Stop();
	}

	public virtual void Down(int index)
	{
		food_state[index] = FOOD_STATE.DOWN;
		down_count[index] = 0;
	}
	
	/// <summary>
	/// Returns the lowest-indexed downed food alpaca, or null when no slot is DOWN.
	/// </summary>
	public virtual Alpaka GetDownAlpaka()
	{
		int i;
		for(i=0;i<FOOD_MAX;i++) {
			if (food_state[i]==FOOD_STATE.DOWN)
				return foods[i];
		}
		return null;
	}

	public virtual void FoodAlpakaEnable(bool enable)
	{
		int i;
		for(i=0;i<FOOD_MAX;i++) {
			// When enable is true, only ENABLE slots run and all others stop. When it is false,
			// every slot stops.
			if (enable && food_state[i]==FOOD_STATE.ENABLE)
				foods[i].Run();
			else
				foods[i].Stop();
		}
	}

	public virtual void AllAlpakaStop()
	{
		// Clearing running halts Update. Then every child GameObject named "alpaka" is destroyed.
		this.running = false;
		
		foreach (Transform alpaka in this.transform)
		{
			if (alpaka.gameObject.name=="alpaka")
			{
				Alpaka ap = (Alpaka)alpaka.gameObject.GetComponent(typeof(Alpaka));
				if (ap.food_id!=0)
				{
					Destroy(alpaka.gameObject);
					continue;
				}
				Destroy(alpaka.gameObject);
			}
		}
	}

}
