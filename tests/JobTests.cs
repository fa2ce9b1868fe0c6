// One test a job of the game, played through the example's scene as an input script plays it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins with Game.Start, which rewrites the saved file and puts the game's static
/// fields back as a new process has them, so one test's changes to fields such as
/// AlpakaManager.CHARGE_MAX or Data.power reach no other test.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartRestoresProgressAndShowsTheHud()
	{
		// Game.Start writes its own GAME_FIRST=9999 first; PlayerPrefs keeps the last line for a
		// key, so GAME_FIRST=0 here wins and this launch counts as the first one.
		Scene s = Game.Start("GAME_FIRST=0", "ALPAKA_LEVEL=2", "ALPAKA_EXP=5", "ENDING_ENABLED_0=1");
		Game.Play("wait 1");

		Assert.Subset(Game.Drawn().ToHashSet(), new[] { "img/game_desc_en", "img/a_gauge/energy_str", "img/a_gauge/any_gauge_front",
			"img/ending_per_en", "img/icon_status", "img/twitter", "img/icon_vol_on" }.ToHashSet());
		// The HUD counts come from the saved progress: 5 experience out of the LEVEL_EXP entry for
		// index 3, with ALPAKA_LEVEL=2, and 25 for one recorded ending.
		Assert.Equal(5, GuiResources.energy_num.current);
		Assert.Equal(Data.LEVEL_EXP[3], GuiResources.energy_num.MAX);
		Assert.Equal(25, GuiResources.ending_per_num.current);
		Assert.Equal("img/a_alpaka_1_3/alpaka_3_walk_1", Textures.alpaka_walk_1.name);
		Assert.True(s.alpaka_manager.alpaka.renderer.enabled);
		Assert.True(s.alpaka_manager.foods[0].renderer.enabled);
		Assert.True(s.game_main.bgm.audio.isPlaying);

		// A new launch reads the same file, now holding whatever the first launch saved, so the
		// description image is no longer drawn.
		Game.Restart();
		Game.Play("wait 1");
		Assert.DoesNotContain("img/game_desc_en", Game.Drawn());
	}

	[Fact]
	public void FeedKnocksDownThenEatsAndTheFoodComesBack()
	{
		Scene s = Game.Start();
		// Set after Start, since Start resets every static field that isn't const or readonly.
		AlpakaManager.CHARGE_MAX = 0;
		AlpakaManager.CHARGE_SUB = 1;
		// "wait 1" runs 60 frames, so Start and the first Updates have run before the tap; "touch
		// food 0" then taps the food's screen position.
		Game.Play("wait 1", "touch food 0", "wait 2");
		Assert.Equal(FOOD_STATE.DOWN, s.alpaka_manager.food_state[0]);
		Assert.Equal(Alpaka.STATE.DOWN, s.alpaka_manager.foods[0].state);

		Game.Play("touch food 0", "wait 0.5");
		Assert.Equal(Alpaka.STATE.MIX, s.alpaka_manager.foods[0].state);
		// Game.Saved reads the file, so this passes only if the game has called PlayerPrefs.Save
		// as well as changing the value.
		Assert.Equal("3", Game.Saved("ALPAKA_EXP"));
		Assert.Equal(3, GuiResources.energy_num.next_number);
		Assert.Equal(3, GuiResources.energy_gauge.next_gauge);

		Game.Play("wait 1");
		// Game.Start saved 1 for food 0, so any other value means the game stored a new charge
		// time once the food was eaten.
		Assert.NotEqual("1", Game.Saved("FOOD_CHARGE_TIME_0"));
		Game.Play("wait 0.5");
		Assert.Equal(FOOD_STATE.ENABLE, s.alpaka_manager.food_state[0]);
		Assert.True(s.alpaka_manager.foods[0].renderer.enabled);

		Game.Play("touch food 0", "wait 2", "touch food 0", "wait 0.5");
		// Two feeds of 3 each, in both the experience and its running total.
		Assert.Equal("6", Game.Saved("ALPAKA_EXP"));
		Assert.Equal("6", Game.Saved("ALPAKA_TOTAL_EXP"));
	}

	[Fact]
	public void FeedKnocksDownEveryQueuedFood()
	{
		// These lines come after Game.Start's own charge times, so foods 1 and 2 also start
		// charged.
		Scene s = Game.Start("FOOD_CHARGE_TIME_1=1", "FOOD_CHARGE_TIME_2=1");
		Game.Play("wait 0.1");
		// Far from the foods, so that all three are queued before the first is reached.
		s.alpaka_manager.alpaka.transform.position = new Vector3(3, -4, 0);
		Game.Play("touch food 0", "touch food 1", "touch food 2", "wait 6");
		for (int i = 0; i < 3; i++)
			Assert.Equal(Alpaka.STATE.DOWN, s.alpaka_manager.foods[i].state);
	}

	[Fact]
	public void EvolveLevelsUpSavesAndRestartsTheGauge()
	{
		// 397 experience at level 4 is enough for one feed to reach level 5.
		Scene s = Game.Start("ALPAKA_TYPE=1", "ALPAKA_LEVEL=4", "ALPAKA_EXP=397");
		float size = Camera.main.orthographicSize;
		Game.Play("wait 1", "touch food 0", "wait 2", "touch food 0", "wait 2.5");
		Assert.Equal(5, Data.level);
		Assert.Equal("5", Game.Saved("ALPAKA_LEVEL"));
		Assert.Equal("1", Game.Saved("LEVEL_ENABLED_1_5"));
		// The third argument is a precision, so 0.4 is matched to three decimal places while the
		// evolution plays; the red goes back to 1 once it is over.
		Assert.Equal(0.4f, s.game_main.back.renderer.material.color.r, 3);

		Game.Play("wait 8.5");
		// Compared with the size read just after Start, before any frame had run.
		Assert.Equal(size + 1, Camera.main.orthographicSize, 3);
		Assert.Equal("img/a_alpaka_2_6/alpaka_6_walk_1", Textures.alpaka_walk_1.name);
		Assert.Equal(5, s.alpaka_manager.alpaka.level);
		Assert.Equal(Data.LEVEL_EXP[6], GuiResources.energy_num.MAX);
		Assert.Equal(0, GuiResources.energy_num.current);
		Assert.Equal(1, s.game_main.back.renderer.material.color.r, 3);
	}

	[Theory]
	[InlineData(true, 1, "bgm_2")]
	[InlineData(false, 0, "bgm_1")]
	public void FirstChoiceSetsTheLineAndTheOtherAlpacaEscapes(bool yes, int type, string bgm)
	{
		// 27 experience is enough for one feed to bring up the first question while the level is
		// still 0.
		Scene s = Game.Start("ALPAKA_EXP=27");
		Game.Play("wait 1", "touch food 0", "wait 2", "touch food 0", "wait 5");
		Assert.Contains("img/a_query_en/query_first", Game.Drawn());
		Assert.Equal(0, Data.level);

		GuiUtils button = yes ? GuiResources.query_yes : GuiResources.query_no;
		// Each Game.Tap runs two frames, a press and then a release; after the first tap the
		// question is still shown, and only the second tap closes it.
		Game.Tap(button);
		Assert.True(s.game_main.SHOW_FIRST_QUERY);
		Game.Tap(button);
		Assert.False(s.game_main.SHOW_FIRST_QUERY);
		Assert.Equal(type, Data.alpaka_type);
		Assert.Equal(1, Data.level);

		Game.Play("wait 10");
		AlpakaAnother another = s.alpaka_manager.alpaka.another;
		Assert.NotNull(another.target);
		// Ten seconds later the other alpaca has almost reached its target, within 0.5 units.
		Assert.True(Vector3.Distance(another.transform.position, another.target.position) < 0.5f);
		Assert.Equal(bgm, s.game_main.bgm.audio.clip.name);
		Assert.True(s.game_main.bgm.audio.isPlaying);
	}

	[Fact]
	public void EnemyAppearsAtLevelSixAndTakesDamageAtFullPower()
	{
		Scene s = Game.Start("ALPAKA_LEVEL=6", "ENDING_ENABLED_0=1", "ENDING_ENABLED_1=1");
		Game.Play("wait 1");
		Assert.Equal(Data.YES, Data.enemy_enable);
		Assert.True(s.alpaka_manager.enemy.renderer.enabled);
		Assert.Subset(Game.Drawn().ToHashSet(), new[] { "img/a_gauge/power_str", "img/a_gauge/enemy_str" }.ToHashSet());

		Game.Play("touch food 0", "wait 2", "touch food 0", "wait 2");
		Assert.Equal(Data.POWER_EXP, Data.power);
		// Saved gives null for a key that isn't in the file, so a missing ALPAKA_EXP counts as 0.
		Assert.Equal("0", Game.Saved("ALPAKA_EXP") ?? "0");

		// At POWER_EXP the enemy keeps full health; it takes ENEMY_DAMAGE only after Data.power is
		// raised to POWER_MAX.
		Game.Play("touch enemy", "wait 2");
		Assert.Equal(Data.ENEMY_HP_MAX, Data.enemy_hp);

		Data.power = Data.POWER_MAX;
		Game.Play("touch enemy", "wait 2");
		Assert.Equal(Data.ENEMY_HP_MAX - Data.ENEMY_DAMAGE, Data.enemy_hp);
		Assert.Equal("0", Game.Saved("POWER"));
		Assert.Equal(6, Data.level);
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(1, 3)]
	public void DefeatedEnemyGivesTheFinalLevelAndItsEnding(int type, int ending)
	{
		// With the enemy already out, POWER=60 and ENEMY_HP=30 set up a single tap that defeats
		// it.
		Game.Start("ALPAKA_TYPE=" + type, "ALPAKA_LEVEL=6", "ENDING_ENABLED_0=1", "ENDING_ENABLED_1=1",
			"ENEMY_ENABLE=1", "POWER=60", "ENEMY_HP=30");
		Game.Play("wait 1", "touch enemy", "wait 20");
		Assert.Equal(7, Data.level);
		Assert.Equal(Data.YES, Data.ending_now);
		Assert.Equal("1", Game.Saved("ENDING_ENABLED_" + ending));
		// 5 - ending names the other ending of the pair: for ending 2 it checks 3, and for 3 it
		// checks 2; that one stays unsaved.
		Assert.Null(Game.Saved("ENDING_ENABLED_" + (5 - ending)));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LastChoiceStartsTheFightOrEndsTheGame(bool yes)
	{
		Scene s = Game.Start("ALPAKA_LEVEL=6", "ENDING_ENABLED_0=1", "ENDING_ENABLED_1=1", "ENDING_ENABLED_2=1");
		// Three endings already recorded at level 6 make the last question appear within four
		// seconds.
		Game.Play("wait 4");
		Assert.Contains("img/a_query_en/query_last", Game.Drawn());
		GuiUtils button = yes ? GuiResources.query_yes : GuiResources.query_no;
		Game.Tap(button);
		Game.Tap(button);
		Game.Play("wait 2");

		Assert.Equal(yes ? Data.YES : Data.NO, Data.enemy_enable);
		Assert.Equal(yes, s.alpaka_manager.enemy.renderer.enabled);
		Assert.Equal(!yes, s.game_main.ENDING);
		Assert.Equal(yes ? Data.NO : Data.YES, Data.ending_now);
	}

	[Fact]
	public void EndingPlaysIsRecordedAndStopsEating()
	{
		Scene s = Game.Start("ALPAKA_LEVEL=6", "ENDING_ENABLED_0=1", "ENDING_ENABLED_1=1",
			"ENEMY_ENABLE=1", "POWER=60", "ENEMY_HP=30");
		Game.Play("wait 1", "touch enemy");
		// Drawn holds only the last frame, so Watch gathers every texture over about 1800 frames
		// to catch screens that show only for a while.
		var seen = Game.Watch(30);
		Assert.Contains("img/a_ending/ending_back", seen);
		Assert.Contains("img/a_ending_en/ending_desc_3", seen);
		// With endings 0 and 1 saved and ALPAKA_TYPE left at 0, ending 2 is added, and three
		// endings give 75, against 25 for one in the first test.
		Assert.Equal(75, GuiResources.ending_per_num.current);
		Game.Play("wait 20");
		Assert.True(s.ending.audio.isPlaying);
		Assert.False(s.game_main.bgm.audio.isPlaying);

		seen = Game.Watch(100);
		Assert.Subset(seen, new[] { "img/a_ending/alpaka_A_end_1", "img/a_ending/alpaka_A_end_2", "img/a_ending/alpaka_A_end_3",
			"img/a_ending/alpaka_A_end_4", "img/a_ending_en/ending_1", "img/a_ending_en/ending_4", "img/a_ending_en/ending_2" }.ToHashSet());
		Assert.False(s.ending.running);
		Assert.False(s.game_main.ENDING);
		Assert.True(s.game_main.no_mix);
		Assert.Contains("img/icon_retry", Game.Drawn());

		// Once the ending is over, feeding gives no experience and food 0 doesn't go back to
		// charging.
		int exp = Data.exp;
		Game.Play("touch food 0", "wait 2", "touch food 0", "wait 2");
		Assert.NotEqual(FOOD_STATE.CHARGE, s.alpaka_manager.food_state[0]);
		Assert.Equal(exp, Data.exp);
	}

	[Fact]
	public void RetryResetsProgressAndQuits()
	{
		// Keys are spelled as the game stores them; every one of them except GAME_TURN must be
		// gone from the file after the retry.
		Scene s = Game.Start("ALPAKA_LEVEL=7", "ALPAKA_EXP=603", "ALPAKA_TYPE=1", "ENDING_NOW=1", "RARE=1", "RARE_LEEVL=1",
			"POWER=20", "ENEMY_HP=0", "ENEMY_ENABLE=0", "GAME_TURN=2");
		Game.Play("wait 1");
		Game.Tap(GuiResources.icon_retry);
		Assert.Contains("img/a_query_en/query_retry", Game.Drawn());
		// Answering no closes the retry question on the same tap.
		Game.Tap(GuiResources.query_no);
		Assert.False(s.game_main.TOUCH_RETRY);
		Assert.DoesNotContain("img/a_query_en/query_retry", Game.Drawn());

		// One yes is not enough; the question takes a second one before the game resets and quits.
		Game.Tap(GuiResources.icon_retry);
		Game.Tap(GuiResources.query_yes);
		Game.Tap(GuiResources.query_yes);
		Game.Play("wait 1");
		// Application.Quit only sets Player.quit, which is then read here.
		Assert.True(Player.quit);
		Assert.Equal("3", Game.Saved("GAME_TURN"));
		foreach (string key in new[] { "ALPAKA_LEVEL", "ALPAKA_EXP", "ALPAKA_TYPE", "ENDING_NOW", "RARE", "RARE_LEEVL", "POWER", "ENEMY_HP", "ENEMY_ENABLE" })
			Assert.Null(Game.Saved(key));
		Assert.Equal("1", Game.Saved("ENDING_ENABLED_3"));
	}

	[Fact]
	public void BookPagesThroughUnlockedFormsAndCloses()
	{
		// GAME_TURN=4 is shown as 5, and three unlocked forms give 25 percent complete.
		Scene s = Game.Start("ALPAKA_LEVEL=2", "LEVEL_ENABLED_0_1=1", "LEVEL_ENABLED_0_2=1", "LEVEL_ENABLED_1_1=1", "GAME_TURN=4");
		Game.Play("wait 1");
		Game.Tap(GuiResources.icon_status);
		Game.Play("wait 0.1");
		Book book = s.game_main.book;
		Assert.False(s.game_main.running);
		Assert.Equal(2, book.page);
		Assert.Contains("img/a_book_1_en/book_desc_3", Game.Drawn());
		Assert.DoesNotContain("img/icon_status", Game.Drawn());
		Assert.Equal(25, GuiResources.book_comp_num.current);
		Assert.Equal(5, GuiResources.book_turn_num.current);

		// Next leaves the book on page 2, so that is the last page this progress unlocks; prev
		// then goes back to 1.
		Game.Tap(GuiResources.book_b_next);
		Assert.Equal(2, book.page);
		Game.Tap(GuiResources.book_b_prev);
		Assert.Equal(1, book.page);
		// The type button cycles the second line, then the rare forms, then the first line again,
		// and the page is still 1 when it returns.
		Game.Tap(GuiResources.book_b_type);
		Assert.Equal(1, book.book_type);
		Assert.Contains("img/a_book_2_en/book_desc_2", Game.Drawn());
		Game.Tap(GuiResources.book_b_type);
		Assert.Equal(Data.YES, book.rare_type);
		Assert.Contains("img/a_book_1_en/book_desc_rare_1_cond", Game.Drawn());
		Game.Tap(GuiResources.book_b_type);
		Assert.Equal(0, book.book_type);
		Assert.Equal(1, book.page);

		Game.Tap(GuiResources.book_b_back);
		// Destroyed objects leave Player.objects only at the end of a frame, so a few frames are
		// run before checking.
		Game.Play("wait 0.1");
		Assert.True(s.game_main.running);
		Assert.Null(s.game_main.book);
		Assert.DoesNotContain(book.gameObject, Player.objects);
		Assert.Contains("img/icon_status", Game.Drawn());
	}

	[Fact]
	public void VolumeIconMutesAndUnmutes()
	{
		Scene s = Game.Start();
		Game.Play("wait 1");
		Game.Tap(GuiResources.icon_volume);
		Assert.True(s.manager.audio.isPlaying);
		Assert.Equal("1", Game.Saved(".VOLUME_OFF"));
		Assert.False(s.game_main.bgm.audio.isPlaying);
		Assert.Contains("img/icon_vol_off", Game.Drawn());
		Game.Play("touch food 0", "wait 0.3");
		Assert.False(s.game_main.audio.isPlaying);

		// The new launch reads .VOLUME_OFF=1 from the file, so the music stays off until the icon
		// is tapped again.
		Game.Restart();
		Game.Play("wait 1");
		Assert.False(Game.scene.game_main.bgm.audio.isPlaying);
		Game.Tap(GuiResources.icon_volume);
		Assert.Equal("0", Game.Saved(".VOLUME_OFF"));
		Game.Play("wait 1");
		Assert.True(Game.scene.game_main.bgm.audio.isPlaying);
		Assert.Contains("img/icon_vol_on", Game.Drawn());
	}

	[Fact]
	public void ShareHandsTheTextToWebMediator()
	{
		Game.Start();
		Game.Play("wait 1");
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		// The WebMediator stub writes the shared text to the console, so standard output is caught
		// for the tap and then put back in finally, even when the tap throws.
		Console.SetOut(output);
		try {
			Game.Tap(GuiResources.tweet);
		} finally {
			Console.SetOut(stdout);
		}
		Assert.Contains("share: " + Data.TITLE_EN + Data.LINK_ANDROID + Data.TAG_ANDROID_EN, output.ToString());
	}

	[Fact]
	public void BackKeyQuits()
	{
		Game.Start();
		Game.Play("wait 1");
		Assert.False(Player.quit);
		// Player.KeyUp sets the escape key for one frame only, and that frame is enough to quit.
		Game.Play("key escape");
		Assert.True(Player.quit);
	}

	[Fact]
	public void CloudsDriftLeftAndWrapAround()
	{
		Scene s = Game.Start();
		Game.Play("wait 4");
		// A precision of 1 accepts any position that rounds to -2.0 after 240 frames.
		Assert.Equal(-2, s.cloud.transform.position.x, 1);
		Game.Play("wait 6.1");
		// About six seconds later the cloud has gone off the left side and come back in on the
		// right, past 4.9.
		Assert.True(s.cloud.transform.position.x > 4.9f);
	}

	[Theory]
	[InlineData("ja_JP.UTF-8", "img/ending_per", "img/a_query/query_first")]
	[InlineData("en_US.UTF-8", "img/ending_per_en", "img/a_query_en/query_first")]
	public void LanguagePicksTheImages(string lang, string ending_per, string query)
	{
		string old = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", lang);
		try {
			Game.Start("ALPAKA_EXP=27");
			Game.Play("wait 1", "touch food 0", "wait 2", "touch food 0", "wait 5");
		} finally {
			Environment.SetEnvironmentVariable("LANG", old);
		}
		// The drawn list still holds the last frame played under the test's LANG, so checking it
		// after LANG is put back still tests that language.
		Assert.Contains(ending_per, Game.Drawn());
		Assert.Contains(query, Game.Drawn());
	}
}
