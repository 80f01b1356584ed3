/*
 * Checks pure game rules. ExpPerLevel(0) is zero, and the experience totals reach 250 by level 10,
 * 1500 by 20 and 60000 by 70. BeautifyScore leaves 999 as is and shortens thousands to k and
 * millions to m.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ExperienceCurveClimbsEachTierToItsTotal()
	{
		using (new Session())
		{
			GameController game = Session.Find<GameController>("GameController");
			Assert.Equal(0f, game.ExpPerLevel(0));
			Assert.Equal(250f / 45f, game.ExpPerLevel(1), 3);
			Assert.Equal(250f, game.GetTotalExpForLevel(10), 2);
			Assert.Equal(1250f / 55f, game.ExpPerLevel(10), 3);
			Assert.Equal(1500f, game.GetTotalExpForLevel(20), 1);
			Assert.Equal(60000f, game.GetTotalExpForLevel(70), 0);
		}
	}

	[Fact]
	public void PrettyScoreShortensThousandsAndMillions()
	{
		Assert.Equal("999", PrettyScore.BeautifyScore(999f));
		Assert.Equal("1.5k", PrettyScore.BeautifyScore(1500f));
		Assert.Equal("2.5m", PrettyScore.BeautifyScore(2500000f));
	}
}
