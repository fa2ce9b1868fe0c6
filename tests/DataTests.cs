using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void EnergyCarriesIntoTheNextLevelAndIsSaved()
	{
		Game.Start("ALPAKA_LEVEL=1", "ALPAKA_EXP=38");

		Assert.False(Data.CheckGaugeMax(1));
		Assert.True(Data.CheckGaugeMax(2));
		Assert.True(Data.UpdateExp(5));
		Assert.Equal(2, Data.level);
		Assert.Equal(3, Data.exp);
		PlayerPrefs.Save();
		Assert.Equal("2", Game.Saved("ALPAKA_LEVEL"));
		Assert.Equal("3", Game.Saved("ALPAKA_EXP"));
		Assert.Equal("1", Game.Saved("LEVEL_ENABLED_0_2"));

		Data.level = Data.LEVEL_MAX - 1;
		Assert.Equal(Data.LEVEL_EXP[Data.LEVEL_MAX - 1], Data.GetNextExp());
		Assert.False(Data.UpdateExp(1000));
		Assert.Equal(Data.LEVEL_MAX - 1, Data.level);
	}
}
