/*
 * Boots the game from scratch once and checks the first-start state. Only the easy difficulty is
 * unlocked, one heart is held, day 1 is neither fresh nor finished, that unlock is saved to prefs,
 * the difficulty menu is loaded and sound is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartUnlocksTheFirstDifficultyRecordsItsFirstDayAndOpensTheMenu()
        {
            Play.Boot();

            gameProgress progress = Play.Controller.gameProgress;
            Assert.Equal(new[] { "ez" }, progress.getUnlockDiff());
            Assert.Equal(1, progress.countHeart);
            var first = new levelsBd.lvlKey("ez", "day", 1);
            Assert.False(progress.firstTimeAtTheLevel(first));
            Assert.False(progress.thisLvlIsFinish(first));
            // The saved progress JSON must list ez under the key exactly as spelled here.
            Assert.Contains("\"nameUnlickDiff\":[\"ez\"]", PlayerPrefs.GetString(AppSettings.namePrefProgress));
            // Only the last requested scene is checked, and it is compared case-insensitively.
            Assert.Equal("difficultymenu", Host.RequestedScenes.Last().ToLower());
            Assert.Equal(1, PlayerPrefs.GetInt("soundMode"));
        }
    }
}
