/*
 * Checks that the new-best icon shows only when a run beats the saved high score, and that traffic
 * stops spawning after the last heart and comes again on play again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreAndTrafficTests {
	[Fact]
	public void OnlyAScoreAboveTheBestShowsTheNewBestIcon() {
		Play.Drive(1);
		Enemy.canSpawn = false;
		Play.CrashOut(30);
		Assert.True(Play.Find("newIcon").activeSelf);
		Assert.Equal(30, Score.getHighScore());
		Play.Run("click playagainButton");
		Play.Until(() => Car.canMove);
		Enemy.canSpawn = false;
		Play.CrashOut(20);
		Assert.True(Play.Find("gameOverDialog").activeSelf);
		// 20 is below the saved 30, so no icon.
		Assert.False(Play.Find("newIcon") != null);
		Assert.Equal(30, Score.getHighScore());
	}

	[Fact]
	public void TrafficStopsAtTheLastHeartAndComesAgainAfterPlayAgain() {
		Play.Drive(1);
		Play.CrashOut(0);
		var before = Play.Traffic();
		Play.Run("wait 5");
		Assert.Empty(Play.Traffic().Except(before));
		Play.Run("click playagainButton");
		Play.Until(() => Play.Traffic().Any(), 1);
	}
}
