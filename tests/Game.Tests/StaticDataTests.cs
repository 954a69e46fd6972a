/*
 * Parses a level table from JSON and expects 150 league XP to land in level 1, bounded by 100 and
 * 300.
 */
using Xunit;

public class StaticDataTests
{
	[Fact]
	public void LevelTableFromJsonGivesTheLeagueLevel ()
	{
		StaticData.parseLevelDef ("{\"leagueXpLvDef\":[100,200,300],\"charXpLevelDef\":[50],\"charMindLvDef\":[0,100],\"passonRateDef\":{\"AA\":0.5}}");

		LevelData level = StaticData.getLeagueXpLvData (150);

		Assert.Equal (1, level.currentLv);
		Assert.Equal (100, level.thisLvMin);
		Assert.Equal (300, level.thisLvMax);
	}
}
