// The rules that the jobs rest on, related cases grouped.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with Game.Start, given saved entries as KEY=value strings, then calls Data or
/// scene objects directly and checks both the fields and what Game.Saved reports for the same keys.
/// </summary>
public class RuleTests
{
	[Fact]
	public void EnergyCarriesIntoTheNextLevelAndStopsAtTheLast()
	{
		// At level 1 with 38 energy, the gauge is not full after 1 more but is full after 2, so
		// level 1 needs 40; adding 5 gives 43, and the 3 over 40 carries into level 2.
		Game.Start("ALPAKA_LEVEL=1", "ALPAKA_EXP=38");
		Assert.False(Data.CheckGaugeMax(1));
		Assert.True(Data.CheckGaugeMax(2));
		Assert.True(Data.UpdateExp(5));
		Assert.Equal(2, Data.level);
		Assert.Equal(3, Data.exp);
		Assert.Equal("2", Game.Saved("ALPAKA_LEVEL"));
		Assert.Equal("3", Game.Saved("ALPAKA_EXP"));
		Assert.Equal("1", Game.Saved("LEVEL_ENABLED_0_2"));

		// At the last level, UpdateExp returns false and the level stays put, however much energy
		// is added.
		Data.level = Data.LEVEL_MAX - 1;
		Assert.Equal(Data.LEVEL_EXP[Data.LEVEL_MAX - 1], Data.GetNextExp());
		Assert.False(Data.UpdateExp(1000));
		Assert.Equal(Data.LEVEL_MAX - 1, Data.level);
	}

	[Fact]
	public void PowerStopsAtItsMaximumAndEnemyHpAtZero()
	{
		// From 55, one PowerUp reaches POWER_MAX and sets enemy_enable; a second call returns
		// false and leaves power unchanged.
		Game.Start("ALPAKA_LEVEL=6", "POWER=55");
		Assert.True(Data.PowerUp());
		Assert.Equal(Data.POWER_MAX, Data.power);
		Assert.Equal(Data.YES, Data.enemy_enable);
		Assert.False(Data.PowerUp());
		Assert.Equal(Data.POWER_MAX, Data.power);

		// With hp at ENEMY_DAMAGE + 10, the first hit leaves 10 and returns false, and it also
		// spends all power. The second hit floors hp at 0 rather than going negative, and returns
		// true.
		Data.enemy_hp = Data.ENEMY_DAMAGE + 10;
		Assert.False(Data.EnemyDamage());
		Assert.Equal(0, Data.power);
		Assert.Equal(10, Data.enemy_hp);
		Assert.True(Data.EnemyDamage());
		Assert.Equal(0, Data.enemy_hp);
		Assert.Equal("0", Game.Saved("ENEMY_HP"));
	}

	/// <summary>
	/// Each row pairs a turn with the expected exp, power and damage rates. At turn 2, exp has
	/// already doubled from 3 to 6 while power is still 5. At turn 4, power and damage double as
	/// well.
	/// </summary>
	[Theory]
	[InlineData(0, 3, 5, 30)]
	[InlineData(2, 6, 5, 30)]
	[InlineData(4, 6, 10, 60)]
	public void LaterPlaysEarnMore(int turn, int exp, int power, int damage)
	{
		Game.Start("GAME_TURN=" + turn);
		Assert.Equal(exp, Data.ALPAKA_EXP);
		Assert.Equal(power, Data.POWER_EXP);
		Assert.Equal(damage, Data.ENEMY_DAMAGE);
	}

	[Fact]
	public void RetryCountStopsAt999()
	{
		// At 999 the retry count does not grow. The retry still resets the level to 0 and removes
		// the saved level.
		Game.Start("GAME_TURN=999", "ALPAKA_LEVEL=3");
		Data.GameRetry();
		Assert.Equal(999, Data.game_turn);
		Assert.Equal(0, Data.level);
		Assert.Null(Game.Saved("ALPAKA_LEVEL"));
	}

	[Fact]
	public void RareEvolutionWaitsForAllFourEndingsAndMiddleLevels()
	{
		// With only endings 0 to 2 set, none of 50 tries evolves.
		Game.Start("ALPAKA_LEVEL=1", "ENDING_ENABLED_0=1", "ENDING_ENABLED_1=1", "ENDING_ENABLED_2=1");
		for (int i = 0; i < 50; i++)
			Assert.False(Data.SelectRareAlpaka());

		// All four endings at level 0 still never evolve, so the level matters too.
		Data.EndingEnable(3);
		Data.level = 0;
		for (int i = 0; i < 50; i++)
			Assert.False(Data.SelectRareAlpaka());

		// At level 1 the draw is random but must succeed within 100 tries. The chosen rare_level
		// is 0 or 2 and is saved under RARE_LEEVL.
		Data.level = 1;
		int tries = 0;
		while (!Data.SelectRareAlpaka())
			Assert.True(++tries < 100);
		Assert.Equal(Data.YES, Data.rare);
		Assert.Contains(Data.rare_level, new[] { 0, 2 });
		Assert.Equal(Data.YES, Data.rare_enabled[Data.rare_level]);
		Assert.Equal("1", Game.Saved("RARE"));
		Assert.Equal(Data.rare_level.ToString(), Game.Saved("RARE_LEEVL"));
	}

	[Theory]
	[InlineData("ja_JP.UTF-8", "Androidアプリ [アルパカにいさん ビギンズ] https://play.example/store/apps/details?id=com.example.app #androidjp")]
	[InlineData("C", "[Alpaca Evolution Begins] https://play.example/store/apps/details?id=com.example.app #android")]
	public void ShareTextFollowsTheSystemLanguage(string lang, string text)
	{
		// LANG is restored in finally, so a failed assertion does not leave another language for
		// later tests.
		string old = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", lang);
		try {
			Assert.Equal(text, Data.GetTweetStr());
		} finally {
			Environment.SetEnvironmentVariable("LANG", old);
		}
	}

	[Fact]
	public void DownedFoodLeftAloneGetsUp()
	{
		Scene s = Game.Start();
		Game.Play("wait 1", "touch food 0", "wait 2");
		Assert.Equal(FOOD_STATE.DOWN, s.alpaka_manager.food_state[0]);
		// The loop starts from the current down_count, so it runs only the frames left before
		// RESTORE_MAX - 1. The food stays down there and gets up on the next frame.
		for (int i = s.alpaka_manager.down_count[0]; i < AlpakaManager.RESTORE_MAX - 1; i++)
			Player.Frame();
		Assert.Equal(FOOD_STATE.DOWN, s.alpaka_manager.food_state[0]);
		Player.Frame();
		Assert.Equal(FOOD_STATE.ENABLE, s.alpaka_manager.food_state[0]);
		Assert.NotEqual(Alpaka.STATE.DOWN, s.alpaka_manager.foods[0].state);
	}

	[Fact]
	public void BookTypeButtonSkipsLockedGoldAndCyclesThroughRare()
	{
		Scene s = Game.Start("ALPAKA_LEVEL=3");
		Game.Play("wait 1");
		Game.Tap(GuiResources.icon_status);
		Book book = s.game_main.book;
		// Only level 3 is open, so the button reports BOOK_TO_NONE and the book stays on type 0,
		// page 3.
		Assert.Equal(book.BOOK_TO_NONE, book.InvalidBookChg(true));
		Assert.Equal(0, book.book_type);
		Assert.Equal(3, book.page);

		Data.level_enabled[1, 1] = Data.YES;
		// With false the button reports BOOK_TO_2 but does not switch. With true it switches to
		// page 1, and later presses cycle through rare, 1 and 2, each setting its own page.
		Assert.Equal(book.BOOK_TO_2, book.InvalidBookChg(false));
		Assert.Equal(0, book.book_type);
		Assert.Equal(book.BOOK_TO_2, book.InvalidBookChg(true));
		Assert.Equal(1, book.page);
		book.page = 2;
		Assert.Equal(book.BOOK_TO_RARE, book.InvalidBookChg(true));
		Assert.Equal(0, book.page);
		book.page = 3;
		Assert.Equal(book.BOOK_TO_1, book.InvalidBookChg(true));
		Assert.Equal(3, book.page);
		Assert.Equal(book.BOOK_TO_2, book.InvalidBookChg(true));
		Assert.Equal(2, book.page);
		Assert.Equal(book.BOOK_TO_RARE, book.InvalidBookChg(true));
		Assert.Equal(3, book.page);
	}

	[Fact]
	public void NumberShowsNoDigitPastItsLength()
	{
		Game.Start();
		GuiUtilsNum num = new GuiUtilsNum(4, 0, 0, 10, 10, 9999);
		// The second argument counts digits from the right, starting at 1. For 105, digit 2 is the
		// inner 0 and digit 3 is 1, while any digit past the number's length gives null.
		Assert.Same(Textures.num[7], num.GetNumberTexture(7, 1));
		Assert.Null(num.GetNumberTexture(7, 2));
		Assert.Same(Textures.num[4], num.GetNumberTexture(42, 2));
		Assert.Same(Textures.num[0], num.GetNumberTexture(105, 2));
		Assert.Same(Textures.num[1], num.GetNumberTexture(105, 3));
		Assert.Null(num.GetNumberTexture(999, 4));
		num.WhiteEnable();
		Assert.Same(Textures.num_w[9], num.GetNumberTexture(999, 3));
	}

	[Fact]
	public void GaugeBarStopsAtFullAndEmpty()
	{
		Game.Start();
		// Each Draw(true) moves the bar a step toward the next value. Full shows a width of 90,
		// and no step goes past 90 or below 0.
		GuiUtilsGauge gauge = new GuiUtilsGauge(0, 0, 100, 10, 0, 60);
		gauge.SetNextValue(60, false);
		for (int i = 0; i < 100; i++) {
			gauge.Draw(true);
			Assert.True(gauge.rect_gauge.width <= 90);
		}
		Assert.Equal(90, gauge.rect_gauge.width, 3);
		Assert.Equal(60, gauge.current);

		gauge.SetNextValue(0, false);
		for (int i = 0; i < 100; i++) {
			gauge.Draw(true);
			Assert.True(gauge.rect_gauge.width >= 0);
		}
		Assert.Equal(0, gauge.rect_gauge.width, 3);
		Assert.Equal(0, gauge.current);
	}
}
