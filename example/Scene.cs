// Unity's part: the objects that the game's scene holds, with their components and wired fields,
// built as Unity would load the scene (no scene file ships). Objects are made in the order that
// their scripts start in.
using UnityEngine;

public class Scene
{
	public Manager manager;
	public GameMain game_main;
	public AlpakaManager alpaka_manager;
	public Cloud cloud;
	public Ending ending;

	/// <summary>
	/// Sets the world position directly and only then the parent, so a child does not sit relative
	/// to its parent here: the foods stand at y -1 to -3, not near the manager's -4.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The renderer and collider come first, so the script finds them in its Awake, which runs
	/// inside AddComponent; am is set only after that, so the script can rely on it from Start
	/// onward.
	/// </summary>
	static T Alpaka<T>(string name, float x, float y, AlpakaManager am) where T : Alpaka
	{
		GameObject go = Make(name, x, y, 0, am.transform);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		T alpaka = go.AddComponent<T>();
		alpaka.am = am;
		return alpaka;
	}

	/// <summary>
	/// The source is only set up, not played; a length of 0 suits only looping clips, since a
	/// non-looping source counts as stopped once its length has passed.
	/// </summary>
	static void Audio(GameObject go, string clip, float length, bool loop)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		source.loop = loop;
	}

	// Builds the scene anew and registers the Book prefab.
	public static Scene Build()
	{
		Player.Reset();
		Scene s = new Scene();

		// With the 640x960 screen, a size of 5 shows y from -5 to 5 and x from about -3.33 to 3.33
		// (5*640/960).
		Make("Main Camera", 0, 0, -10).AddComponent<Camera>().orthographicSize = 5;

		GameObject manager = Make("Manager", 0, 0, 0);
		Audio(manager, "se_click", 0.2f, false);
		s.manager = manager.AddComponent<Manager>();

		GameObject back = Make("back", 0, 0, 10);
		back.AddComponent<Renderer>();
		back.transform.localScale = new Vector3(7, 1, 10);

		AlpakaManager am = s.alpaka_manager = Make("AlpakaManager", 0, -4, 0).AddComponent<AlpakaManager>();
		am.area_top_l = Make("area_top_l", -3, 0, 0, am.transform).transform;
		am.area_top_r = Make("area_top_r", 3, 0, 0, am.transform).transform;
		am.area_bottom = Make("area_bottom", 0, -4, 0, am.transform).transform;
		for (int l = 0; l < Data.LEVEL_MAX; l++) {
			// Sizes grow with level, w = 0.8 + 0.2*l, so level 0 is 0.8 and level 2 is 1.2; the
			// arrays must hold at least LEVEL_MAX entries.
			float w = 0.8f + 0.2f * l;
			am.scale_stay[l] = am.scale_stay_2[l] = new Vector3(w, 1, w);
			am.scale_walk[l] = am.scale_walk_2[l] = new Vector3(w, 1, w * 1.05f);
			am.scale_attack[l] = am.scale_attack_2[l] = new Vector3(w * 1.2f, 1, w);
			am.scale_mix[l] = am.scale_mix_2[l] = new Vector3(w * 1.1f, 1, w);
			am.scale_damage[l] = am.scale_damage_2[l] = new Vector3(w, 1, w * 0.9f);
		}
		for (int r = 0; r < Data.RARE_MAX; r++) {
			am.scale_rare_stay[r] = am.scale_rare_walk[r] = new Vector3(1.2f, 1, 1.2f);
			am.scale_rare_attack[r] = am.scale_rare_mix[r] = new Vector3(1.4f, 1, 1.2f);
		}
		am.scale_down = am.scale_down_2 = new Vector3(1, 1, 0.6f);

		AlpakaMain main = am.alpaka = Alpaka<AlpakaMain>("alpaka_main", 0, -2, am);
		main.back = back;
		for (int i = 0; i < AlpakaManager.FOOD_MAX; i++)
			am.foods[i] = Alpaka<Alpaka>("alpaka", -2.7f + 0.6f * i, -1 - (i % 3), am);
		main.enemy = am.enemy = Alpaka<AlpakaEnemy>("enemy", 0, 2, am);

		// With a disabled renderer, PrintScreen skips it, and with no collider a tap cannot hit
		// it.
		GameObject another = Make("another", 0, -2, 0, am.transform);
		another.AddComponent<Renderer>().enabled = false;
		main.another = another.AddComponent<AlpakaAnother>();
		main.another.am = am;
		// The targets at x ±6 lie beyond the 3.33 half width the camera shows.
		main.another.target_l = Make("target_l", -6, -2, 0).transform;
		main.another.target_r = Make("target_r", 6, -2, 0).transform;

		GameObject cloud = Make("cloud", 0, 4, 5);
		cloud.AddComponent<Renderer>();
		s.cloud = cloud.AddComponent<Cloud>();
		s.cloud.am = am;

		GameObject ending = Make("Ending", 0, 0, 0);
		Audio(ending, "bgm_ending", 0, true);
		s.ending = ending.AddComponent<Ending>();
		s.ending.am = am;

		GameObject game = Make("GameMain", 0, 0, 0);
		// With no clip, once played it reports playing until stopped, since isPlaying treats a
		// null clip as endless.
		game.AddComponent<AudioSource>();
		// Its Awake runs before m, alpaka_manager and the clips below are assigned.
		GameMain gm = s.game_main = game.AddComponent<GameMain>();
		gm.m = s.manager;
		gm.alpaka_manager = am;
		gm.bgm = Make("bgm", 0, 0, 0);
		Audio(gm.bgm, "bgm_1", 0, true);
		gm.bgm_2 = new AudioClip("bgm_2", 0);
		gm.clip_attack = new AudioClip("se_attack", 0.5f);
		gm.clip_mix = new AudioClip("se_mix", 0.5f);
		gm.back = back;
		gm.ending = s.ending;
		s.manager.game_main = gm;
		am.game_main = gm;

		// Registering takes the Book out of the scene, so it never updates; Instantiate copies it
		// into live objects.
		GameObject book = new GameObject("Book");
		book.AddComponent<Book>();
		Resources.Register("prefab/Book", book);
		return s;
	}
}
