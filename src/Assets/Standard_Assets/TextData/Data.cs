/*
 * Holds the game's whole state as static fields and keeps it in step with PlayerPrefs. Init must
 * run first: it sets the language suffix, sums LEVEL_EXP into EXP_MAX and loads every saved flag
 * and counter. After that, each mutator changes a field and writes it back to PlayerPrefs at once.
 * Level-ups go through UpdateExp, which calls SelectRareAlpaka before raising the level. The enemy
 * cycle runs PowerUp until the gauge fills and then EnemyDamage, while EnemyEnable and
 * EnemyDisable set and clear the enemy flag.
 */
using UnityEngine;

public static class Data
{
	// グローバル定数
	[System.NonSerialized] public static int NO = 0;
	/// <summary>
	/// Flags are plain ints compared against NO and YES so they can be stored with
	/// PlayerPrefs.SetInt and GetInt; a key never written reads back as 0, which is NO.
	/// </summary>
	[System.NonSerialized] public static int YES = 1;
	// 今進化させてるアルパカ数
	[System.NonSerialized] public static int ALPAKA_TYPE_MAX = 2;
	// Level 1 - 8 合計
	[System.NonSerialized] public static int LEVEL_MAX = 8;
	// １段階進化に必要なExp
	[System.NonSerialized] public static int[] LEVEL_EXP = { 0,30,40,100,200,400,600,600,999 };
	// 通常アルパカを飼った時の獲得Exp
	[System.NonSerialized] public static int ALPAKA_EXP = 3;
	// 1レベルの最大値
	[System.NonSerialized] public static int EXP_MAX = 0;
	// アルパカに飼った合計カウント
	[System.NonSerialized] public static int TOTAL_ALPAKA_MAX = 99999;
	// 各レベルのアルパカ高さ
	[System.NonSerialized] public static int[][] LEVEL_H = new int[][] { new int[] { 1,2,2,3,4,8,13,8 },	// Snow
																		 new int[] { 1,2,2,6,12,23,46,14 }}; // Gold
	// 各レベルのアルパカ幅
	[System.NonSerialized] public static int[][] LEVEL_W = new int[][] { new int[] { 34,90,98,119,178,221,332,212 },	// Snow
																		 new int[] { 34,90,121,211,420,861,1421,112 }}; // Gold
	// 各レベルのアルパカクラス
	[System.NonSerialized] public static int[][] LEVEL_CLASS = new int[][] { new int[] { 1,2,3,4,4,6,7,7 },	// Snow
																		     new int[] { 1,2,4,5,5,6,7,1 }}; // Gold
	// 各レアアルパカ高さ
	[System.NonSerialized] public static int[] LEVEL_H_RARE = { 1,3,2,2 };
	// 各レベルのアルパカ幅
	[System.NonSerialized] public static int[] LEVEL_W_RARE = { 84,61,41,56 };
	// 各レベルのアルパカクラス
	[System.NonSerialized] public static int[] LEVEL_CLASS_RARE = { 3,4,1,3 };
	// レベル開放フラグ
	[System.NonSerialized] public static int[,] level_enabled = new int[ALPAKA_TYPE_MAX,LEVEL_MAX];

	///////////////////////////////////////////////////
	// プレイヤー状態
	// アルパカレベル
	[System.NonSerialized] public static int level;
	// 現在EXP
	[System.NonSerialized] public static int exp;
	// アルパカレベル全体で取ったEXP
	[System.NonSerialized] public static int total_exp;
	// アルパカに飼った累計カウンタ
	[System.NonSerialized] public static int total_alpaka_count;
	// 今育成中のアルパカ
	[System.NonSerialized] public static int alpaka_type;
	// 現在パワー
	[System.NonSerialized] public static int power;
	// 敵現在HP
	[System.NonSerialized] public static int enemy_hp;
	// プレイ回数
	[System.NonSerialized] public static int game_turn;
	// 現在のレア
	[System.NonSerialized] public static int rare_level;
	// 前回のレベル
	[System.NonSerialized] public static int prev_level;
	// 前回のレア
	[System.NonSerialized] public static int prev_rare_level;

	///////////////////////////////////////////////////
	// 敵
	// 敵動作カウント
	[System.NonSerialized] public static int enemy_type = 1;
	// 敵出現条件
	[System.NonSerialized] public static int POWER_EXP  = 5;
	// 敵出現条件
	[System.NonSerialized] public static int POWER_MAX  = 60;
	// 敵を出現
	[System.NonSerialized] public static int enemy_enable  = NO;
	// 敵最大HP
	[System.NonSerialized] public static int ENEMY_HP_MAX  = 200;
	// 敵ダメージ
	[System.NonSerialized] public static int ENEMY_DAMAGE  = 30;

	// レアアルパカ数
	[System.NonSerialized] public static int RARE_MAX = 4;

	// レアレベル開放フラグ
	[System.NonSerialized] public static int[] rare_enabled = new int[RARE_MAX];

	// 現在のレアアルパカフラグ 「YES」ならレア
	[System.NonSerialized] public static int rare = NO;

	// プレイヤーデータ
	[System.NonSerialized] public static string[] INIT_DATA_STR = {
																	"POWER",
																	"ENEMY_HP",
																	"ENEMY_ENABLE",
																	"ALPAKA_LEVEL",
																	"ALPAKA_EXP",
																	"ALPAKA_TYPE",
																	"RARE",
																	"RARE_LEEVL",							// レア出現更新フラグ
																	"ENDING_NOW"							// エンディング中
																   };



	// エンディング迎えた数
	[System.NonSerialized] public static int ENDING_MAX = 4;
	
	// エンディングフラグ
	// 0 : 無敵 .
	// 1 : ゴールド進化 .
	// 2 : スノー進化 .
	// 3 : ハッピー進化 .
	[System.NonSerialized] public static int[] ending_enabled = new int[ENDING_MAX];

	// エンディング中
	[System.NonSerialized] public static int ending_now = NO;

	// 音オフ
	[System.NonSerialized] public static int volume_off = NO;

	// 言語
	[System.NonSerialized] public static string prefix = string.Empty;

	// 前回のレアフラグ
	[System.NonSerialized] public static int prev_rare = NO;

	///////////////////////////////////////////////////
	/// Share Setting
	/// 

	[System.NonSerialized] public static string TITLE_JP = "[アルパカにいさん ビギンズ] ";
	[System.NonSerialized] public static string TITLE_EN = "[Alpaca Evolution Begins] ";
	// iOS
	[System.NonSerialized] public static string APP_IOS = "iPhoneアプリ ";
	[System.NonSerialized] public static string LINK_IOS = "https://store.example/app/id000000000";
	[System.NonSerialized] public static string TAG_IOS_JP = " #iphonejp";
	[System.NonSerialized] public static string TAG_IOS_EN = " #iphone";
	// Android
	[System.NonSerialized] public static string APP_ANDROID = "Androidアプリ ";
	[System.NonSerialized] public static string LINK_ANDROID = "https://play.example/store/apps/details?id=com.example.app";
	[System.NonSerialized] public static string TAG_ANDROID_JP = " #androidjp";
	[System.NonSerialized] public static string TAG_ANDROID_EN = " #android";
	
	// Ini
	public static void Init ()
	{
		// 言語
		if ( Application.systemLanguage != SystemLanguage.Japanese ) prefix = "_en";

		// 初期化
		///////////////////////////////////////////////////
		// EXP_MAX 生成
		foreach(int level_exp in LEVEL_EXP){ EXP_MAX += level_exp; }
		
		// 開放フラグ生成
		for(int i = 0; i<ALPAKA_TYPE_MAX;i++){
			for(int k = 0; k<LEVEL_MAX;k++){
				// Reads 0 (locked) for any key never written; entries [0,0] and [1,0] are forced
				// to YES further down, after loading.
				level_enabled[i,k] = PlayerPrefs.GetInt ("LEVEL_ENABLED_" + i + "_" + k );	//すでに開放されていたとき用
			}
		}
		
		// エンディングフラグ
		for(int m = 0; m<ENDING_MAX;m++){
			ending_enabled[m] = PlayerPrefs.GetInt ("ENDING_ENABLED_" + m );	//すでに開放されていたとき用
		}
		
		// データロード ////////////////////////////////////
		level = PlayerPrefs.GetInt ("ALPAKA_LEVEL");		// アルパカレベル
		exp = PlayerPrefs.GetInt ("ALPAKA_EXP");    		// 現在EXP
		total_exp = PlayerPrefs.GetInt ("ALPAKA_TOTAL_EXP");// アルパカレベル全体で取りたEXP
		total_alpaka_count = PlayerPrefs.GetInt ("TOTAL_ALPAKA_COUNT"); // アルパカに飼った累計カウンタ
		power = PlayerPrefs.GetInt ("POWER");				// 現在パワー
		enemy_hp = PlayerPrefs.GetInt ("ENEMY_HP");			// 敵現在HP
		enemy_enable = PlayerPrefs.GetInt ("ENEMY_ENABLE"); // 敵離れているフラグ

		// ENEMY_HPを初期化(初期化していないと死んでいる状態になる)
		if ( enemy_enable == NO && enemy_hp == 0 ){
			// Zero HP with no enemy flag is what a fresh save, or GameRetry's deleted key, reads
			// as; HP is refilled to 200 and written back, though not saved here.
			Debug.Log("ENEMY Init");
			enemy_hp = ENEMY_HP_MAX;
			PlayerPrefs.SetInt ("ENEMY_HP", ENEMY_HP_MAX);
		}
		
		ending_now = PlayerPrefs.GetInt ("ENDING_NOW"); 	// エンディングフラグ
		game_turn = PlayerPrefs.GetInt ("GAME_TURN");		// プレイ回数
		alpaka_type = PlayerPrefs.GetInt ("ALPAKA_TYPE");	// 今育成中のアルパカ

		rare = PlayerPrefs.GetInt ("RARE"); 				// レアになってるか
		rare_level = PlayerPrefs.GetInt ("RARE_LEEVL");		// レア出現更新フラグ

		// レア開放フラグ
		for(int rare_i = 0; rare_i<RARE_MAX;rare_i++){
			rare_enabled[rare_i] = PlayerPrefs.GetInt ("RARE_ENABLED_" + rare_i );	//すでに開放されていたとき用
		}
		
		// Read with the same key ChangeVolume writes; 0 when never set, so sound starts on.
		volume_off = PlayerPrefs.GetInt (".VOLUME_OFF");
		// Textures receives the inverse flag: 1 when sound is on, 0 when volume_off is YES.
		Textures.ChangeVolume(1 ^ volume_off);

		// 開始は進化済み
		level_enabled [ 0,0 ] = YES;
		level_enabled [ 1,0 ] = YES;

		// The prev_* copies start equal to the loaded values, so they match the current state
		// until UpdateExp refreshes them.
		prev_level = level;
		prev_rare = rare;
		prev_rare_level = rare_level;

		// プレイ回数によってExp取得の変化
		if ( game_turn >= 2 ){
			// With game_turn 2 or 3 only ALPAKA_EXP doubles (3 to 6); from turn 4 POWER_EXP (5 to
			// 10) and ENEMY_DAMAGE (30 to 60) double too, so the gauge fills in 6 steps and the
			// enemy falls in 4 hits.
			ALPAKA_EXP *= 2;

			if ( game_turn >= 4 ){
				POWER_EXP *= 2;
				ENEMY_DAMAGE *= 2;
			}
		}
	}

	/// <summary>
	/// Changes the volume.
	/// </summary>
	public static bool ChangeVolume (){
		// Toggles mute, persists it and returns true when sound is now off, false when it has just
		// been turned back on.
		bool result = true;
		
		if ( volume_off == YES ){
			volume_off = NO;
			result = false;
		}else{
			volume_off = YES;
			result = true;
		}
		
		PlayerPrefs.SetInt (".VOLUME_OFF", volume_off);
		PlayerPrefs.Save ();
		
		Textures.ChangeVolume( 1 ^ volume_off);

		return result;
	}

	/// <summary>
	/// 次経験値がMaxを超える時
	/// </summary>
	public static bool CheckGaugeMax (int m){
		// True when adding m would reach the next threshold; for example level 0, exp 28, m 3
		// gives 31 >= LEVEL_EXP[1] = 30. It reads LEVEL_EXP[level+1], so level must be 7 or lower.
		if ( exp + m >= LEVEL_EXP [level+1] ){
			return true;
		}else{
			return false;
		}
	}

	// 次レベル開放
	public static void LevelEnable ()
	{
		// Persists the unlock of the current level for the current type; the bound keeps the index
		// inside the LEVEL_MAX columns of level_enabled.
		if ( level < LEVEL_MAX ){
			level_enabled [ alpaka_type, level ] = YES;
			PlayerPrefs.SetInt ("LEVEL_ENABLED_" + alpaka_type + "_" + level, YES);
			PlayerPrefs.Save ();
		}
	}

	// Alpaka EXP Update
	public static bool UpdateExp (int m)
	{
		// Snapshots level and rare state before any change, so the state as it was before this
		// call stays readable in the prev_* fields.
		prev_level = level;
		prev_rare = rare;
		prev_rare_level = rare_level;
		bool result = false;

		// レベルMAX確認
		if ( level+1 < LEVEL_MAX ) {
			// Only levels 0 to 6 take exp; at level 7 the call changes nothing and returns false.
			exp += m;
			
			// 次のレベルを超えるとき超えた分をキャリーオーバーする
			if ( exp >= LEVEL_EXP [level+1] ){
				// The overflow carries into the new level, but at most one level is gained per
				// call: level 1, exp 35, m 10 gives 45 >= LEVEL_EXP[2] = 40, leaving exp 5 at
				// level 2.
				exp -= LEVEL_EXP [level+1];

				// レア判定
				SelectRareAlpaka();
				
				// SelectRareAlpaka has already run, so its level checks see the level before this
				// increment.
				level ++;
				level_enabled [ alpaka_type,level ] = YES;
				// The array cell is set directly and LevelEnable then writes the same cell to
				// PlayerPrefs; level is at most 7 here, so LevelEnable's bound always passes.
				LevelEnable();

				PlayerPrefs.SetInt ("ALPAKA_LEVEL", level);

				result = true;
			}
			
			// exp 保存
			PlayerPrefs.SetInt ("ALPAKA_EXP", exp);
			
			// total_exp 保存
			if ( total_exp + m <= EXP_MAX ){
				// EXP_MAX is the sum of LEVEL_EXP, 2969, so total_exp is capped there even though
				// exp itself drops back at each level-up.
				total_exp += m;
			}else{
				total_exp = EXP_MAX;
			}
			PlayerPrefs.SetInt ("ALPAKA_TOTAL_EXP", total_exp);

			PlayerPrefs.Save ();
		}

		// True only when a level was gained.
		return result;
	}

	/// <summary>
	/// アルパカ変更
	/// </summary>
	public static void ChangeAlpaka (int _type)
	{
		// Valid types are 0 and 1, the rows of level_enabled and of LEVEL_H, LEVEL_W and
		// LEVEL_CLASS.
		alpaka_type = _type;
		PlayerPrefs.SetInt ("ALPAKA_TYPE", alpaka_type);
		PlayerPrefs.Save ();
	}

	///////////////////////////////////////////////////
	/// 以下敵が関与する処理

	/// <summary>
	/// 敵出現フェイズになっているか
	/// </summary>
	public static bool PowerUp ()
	{
		bool result = false;

		// With POWER_EXP 5 and POWER_MAX 60 the gauge fills on the 12th call (the 6th once
		// POWER_EXP is doubled), and power is then clamped at 60.
		power += POWER_EXP;

		// MAXになったら敵出現フラグ
		if ( power >= POWER_MAX ){
			power = POWER_MAX;

			// 敵出現フラグになってなかったら
			if ( enemy_enable == NO ){
				// Returns true only on the call that first raises the enemy flag; later calls at
				// full power return false.
				enemy_enable = YES;
				PlayerPrefs.SetInt ("ENEMY_ENABLE", YES);
				Debug.Log ("ENEMY ENABLE");
				
				result = true;
			}
		}

		PlayerPrefs.SetInt ("POWER",power);
		Debug.Log ("POWER = " + power );
		PlayerPrefs.Save ();

		return result;
	}

	/// <summary>
	/// 敵ダメージ数
	/// 敵を倒したらNoを出す
	/// </summary>
	public static bool EnemyDamage ()
	{
		bool result = false;

		// パワーリセット
		power = 0;
		// Every hit empties the power gauge, so PowerUp starts from 0 again.
		PlayerPrefs.SetInt ("POWER",power);
		Debug.Log ("POWER = " + power );

		// HPの減少
		enemy_hp -= ENEMY_DAMAGE;
		// 200 HP at 30 per hit falls to 0 on the 7th hit (-10 is clamped to 0); with doubled
		// damage it takes 4 hits. True means the enemy is defeated.
		if ( enemy_hp <= 0 ){
			enemy_hp = 0;
			result = true;
		}
		PlayerPrefs.SetInt ("ENEMY_HP", enemy_hp);
		PlayerPrefs.Save ();
		Debug.Log ("ENEMY_HP = " + enemy_hp);

		return result;
	}
	/// <summary>
	/// 敵出現させる
	/// </summary>
	public static void EnemyEnable ()
	{
		// 初期化
		enemy_enable = YES;
		// Resets power and refills HP along with the flag, unlike PowerUp, which only sets the
		// flag.
		power = 0;
		enemy_hp = ENEMY_HP_MAX;
		
		PlayerPrefs.SetInt ("ENEMY_ENABLE", YES);
		Debug.Log ("ENEMY ENABLE");
		PlayerPrefs.SetInt ("POWER",0);
		PlayerPrefs.SetInt ("ENEMY_HP", enemy_hp);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// 敵出ているフラグを落とす
	/// </summary>
	public static void EnemyDisable ()
	{
		// OFF
		enemy_enable = NO;
		PlayerPrefs.SetInt ("ENEMY_ENABLE", NO);
		
		// EXPを出すのでMAXにしておく
		exp = LEVEL_EXP [level+1];
		// Setting exp to exactly LEVEL_EXP[level+1] means the next UpdateExp with any m of 0 or
		// more crosses the threshold and levels up, as long as level is at most 6.
		PlayerPrefs.SetInt ("ALPAKA_EXP", exp);

		PlayerPrefs.Save ();
		
		Debug.Log ("ENEMY DISABLE");
	}
	
	/// <summary>
	/// アルパカ取得EXP
	/// </summary>
	public static int GetNextExp ()
	{
		// At level 7 there is no next level, so the current threshold LEVEL_EXP[7] (600) is
		// returned instead of LEVEL_EXP[8].
		int i = level;
		if ( level+1 < LEVEL_MAX ){
			i = level+1;
		}
		return LEVEL_EXP[i];
	}

	/// <summary>
	/// Update Total Alpaka Count
	/// </summary>
	public static void UpdateAlpakaCount (){
		// Stops counting at 99999.
		if ( total_alpaka_count < TOTAL_ALPAKA_MAX ){
			total_alpaka_count ++;
			PlayerPrefs.SetInt ("TOTAL_ALPAKA_COUNT", total_alpaka_count);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// エンディング中
	/// </summary>
	public static void EndingNow ()
	{
		// ENDING_NOW is listed in INIT_DATA_STR, so GameRetry clears it again.
		Data.ending_now = Data.YES;
		PlayerPrefs.SetInt ("ENDING_NOW", Data.YES);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Settingの値を全てリセット
	/// </summary>
	public static void GameRetry ()
	{
		// プレイ回数
		if ( Data.game_turn < 999 ){
			// The retry counter survives the reset because GAME_TURN is not in INIT_DATA_STR; it
			// stops at 999 and drives the exp and damage scaling in Init.
			Data.game_turn ++;
			PlayerPrefs.SetInt ("GAME_TURN", Data.game_turn);
		}
		// データの初期化
		for(int i = 0; i< INIT_DATA_STR.Length;i++){
			// Only the keys listed in INIT_DATA_STR are deleted; the level, ending and rare unlock
			// flags, TOTAL_ALPAKA_COUNT, ALPAKA_TOTAL_EXP, GAME_TURN and the volume setting stay.
			PlayerPrefs.DeleteKey (INIT_DATA_STR[i]);
		}
		PlayerPrefs.Save ();

		// In-memory values are reset to match the deleted keys, which read back as 0; enemy_hp
		// becomes 200, the same value Init would refill.
		power = 0;
		enemy_hp = ENEMY_HP_MAX;
		enemy_enable = NO;
		level = 0;
		exp = 0;
		alpaka_type = 0;
		rare = NO;
		rare_level = 0;
		ending_now = NO;
	}

	/// <summary>
	/// エンディングを見たことにする
	/// </summary>
	public static void EndingEnable (int ending)
	{
		// ending must be 0 to 3, the indexes of ending_enabled; SelectRareAlpaka allows rare
		// evolution only once all four are YES.
		ending_enabled [ ending ] = YES;
		PlayerPrefs.SetInt ("ENDING_ENABLED_" + ending, YES);
		PlayerPrefs.Save ();
	}
	

	/// <summary>
	/// レアアルパカを出すか決める
	/// </summary>
	/// <returns>
	/// レアだったらYES
	/// </returns>
	public static bool SelectRareAlpaka (){
		bool result = false;
		int i;

		// エンディング迎えていない間はレア進化はない
		for(i = 0; i<ENDING_MAX;i++){
			// Any unseen ending ends the call early, returning false without touching rare or
			// saving.
			if ( ending_enabled[i] == NO ){
				return false;
			}
		}

		int rare_rand = 0;

		// rare_level <= 4 < level で選択するとき
		if ( rare != YES ){

			// plus_level_first is the fallback rare index: type 0 uses 0, or 2 with a 1 in 3
			// chance once rare 2 is owned; type 1 uses 1, or 3 likewise once rare 3 is owned.
			// Random.Range with int bounds excludes the upper bound, so Range(0, 3) yields 0, 1 or
			// 2.
			int plus_level_first = 0;// alpaka_type 0-1

			// アルパカの種類を決める
			if ( alpaka_type == 0 ){
				plus_level_first = 0;
				if ( rare_enabled[2] == YES ){
					// rareがon
					var first_rand = Random.Range(0, 3);
					if ( first_rand == 1 ) 	plus_level_first = 2;	// ゴールド以下
				}
			}else if ( alpaka_type == 1 ){
				plus_level_first = 1;
				if ( rare_enabled[3] == YES ){
					// rareがon
					var first_rand = Random.Range(0, 3);
					if ( first_rand == 1 )	plus_level_first = 3;	// スノー以下
				}
			}
			Debug.Log ("FIRST=" + plus_level_first );

			// 取ったことのないレアを選択
			int loop_count = 4;
			// Up to four random draws look for a rare not yet owned that belongs to the current
			// type: 0 and 2 for type 0, 1 and 3 for type 1. Draws can repeat, so a fitting rare
			// can be missed.
			for(i = 0; i<loop_count;i++){
				rare_rand = Random.Range(0, RARE_MAX);
				if ( rare_enabled [ rare_rand ] == NO ){	// rareがオフだったら
					//　アルパカの条件を満たしているか
					if ( ( (rare_rand == 0 && alpaka_type == 0) || (rare_rand == 1 && alpaka_type == 1) || (rare_rand == 2 && alpaka_type == 0) || rare_rand == 3 && alpaka_type == 1 ) ){
						break;
					}
				}
			}
			// i reaches loop_count only when no draw broke out of the loop; then the fallback
			// index is used, which may already be owned.
			if ( i == loop_count ){
				rare_rand = plus_level_first;
			}
			// The odds of rare evolution are 1 in 2 for a rare not yet owned and 1 in 5 for one
			// already owned.
			int rand_rare_range = 5;	// rareがすでに取っている場合は低くする
			if ( rare_enabled [ rare_rand ] == NO ){
				rand_rare_range = 2;
			}
			
			var rand_rare = Random.Range(0, rand_rare_range);
			// level is still the value before the increment, so rare evolution can only happen on
			// the level-ups from 1 to 2 through 5 to 6.
			if ( rand_rare == 1 && level > 0 && level < 6 ){	// レアラベルになったら（ 初めはレア化しない ）
				// レア決定
				Debug.Log ("RARE EVOLUTION!!");
				result = true;
			}

		}
		
		if ( result == true ){
			// レアアルパカを記録
			rare_enabled[rare_rand] = YES;	// 取ったことあるレア記録
			// rare_level records which of the four rares is current and is saved under RARE_LEEVL,
			// the same key Init reads.
			rare_level = rare_rand;	// 現在のレア
			rare = YES;
			PlayerPrefs.SetInt ("RARE_ENABLED_" + rare_rand, YES);
			PlayerPrefs.SetInt ("RARE", YES);
			PlayerPrefs.SetInt ("RARE_LEEVL", rare_rand);
		}else{
			// When the alpaca is already rare, or the roll fails, rare is cleared, so a rare form
			// lasts for one level-up; rare_level keeps its last value.
			rare = NO;
			PlayerPrefs.SetInt ("RARE", NO);
		}
		PlayerPrefs.Save ();

		return result;
	}

	/// <summary>
	/// シェアの際のText取得
	/// </summary>
	public static string GetTweetStr(){
		// Japanese builds the share text from the app label, the Japanese title, the store link
		// and the Japanese tag; other languages leave out the label and use the English title and
		// tag.
		string result = string.Empty;

		// 言語で分ける
		if ( Application.systemLanguage == SystemLanguage.Japanese ){
			result = APP_ANDROID + TITLE_JP + LINK_ANDROID + TAG_ANDROID_JP;
		}else{
			result = TITLE_EN + LINK_ANDROID + TAG_ANDROID_EN;
		}

		Debug.Log (result);
		return result;
	}

}
