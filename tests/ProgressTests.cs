/*
 * Checks that saved progress survives a restart and that the level, difficulty and item catalogues
 * answer lookups as the menus use them. The first test writes progress, boots again without
 * clearing PlayerPrefs, and reads the results back through the new GameController. The second only
 * queries the catalogue data.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class ProgressTests
    {
        private static readonly levelsBd.lvlKey Day1 = new levelsBd.lvlKey("ez", "day", 1);
        private static readonly levelsBd.lvlKey Day2 = new levelsBd.lvlKey("ez", "day", 2);
        private static readonly levelsBd.lvlKey Day3 = new levelsBd.lvlKey("ez", "day", 3);

        [Fact]
        public void WonDaysHeartsAndUnlocksComeBackAfterARestart()
        {
            Play.Boot();
            gameProgress progress = Play.Controller.gameProgress;
            progress.addLvlToProgress(Day1, true);
            // Day 2 is first recorded as a loss. Once the listener is attached, the win reaches it
            // complete, with 2 plays and 2 attempts.
            progress.addLvlToProgress(Day2, false);
            gameProgress.progresStruct told = default;
            progress.AddOnChangeProgress(p => told = p);
            progress.addLvlToProgress(Day2, true);
            Assert.True(told.complete);
            Assert.Equal((2, 2), (told.coundPlay, told.numberOfAttempts));

            // This boot keeps PlayerPrefs, so everything below is read back from saves.
            Play.Boot(clearSaves: false);
            GameController game = Play.Controller;
            progress = game.gameProgress;
            Assert.Equal(2, progress.countHeart);
            Assert.True(progress.thisLvlIsFinish(Day1) && progress.thisLvlIsFinish(Day2));
            Assert.False(progress.thisLvlIsFinish(Day3));
            // ez's last win is day 2; medium, with no wins, gives the default key.
            Assert.Equal(Day2, progress.getLastWinLevel("ez"));
            Assert.Equal(default(levelsBd.lvlKey), progress.getLastWinLevel("medium"));
            // The current level moves on to day 3, the first easy day not won.
            Assert.Equal(Day3, game.curresntLvl.lvlKey);
            // The next level after ez's last is the default struct, even though hard levels follow
            // in the data: getNextLvlBy does not cross into another difficulty.
            Assert.Equal(default(levelsBd.lvlStuct), game.levelsBd.getNextLvlBy(game.levelsBd.getLastLvl("ez").lvlKey));
            Assert.Equal("hard", game.levelsBd.getLastLvl().lvlKey.difficultyKey);

            // ez's unlocked blocks are exactly the items opened by days 1 and 2, compared sorted;
            // its visitors match day 1's animals in order.
            string[] opened = game.allItemAndAnimals.getItemsByLvl("ez/day/1").Concat(game.allItemAndAnimals.getItemsByLvl("ez/day/2")).Select(i => i.key).ToArray();
            Assert.Equal(opened.OrderBy(k => k), progress.getUnlockBlock("ez").OrderBy(k => k));
            Assert.Equal(game.allItemAndAnimals.getAnimalsByLvl("ez/day/1").Select(a => a.key), progress.getUnlockVisitors("ez"));
            // Medium is not unlocked yet, so what ez opened is all it sees too.
            Assert.Equal(new[] { "ez" }, game.difficulty.getUnlockDiffLower("hard"));
        }

        [Fact]
        public void CatalogueLookupsAndDifficultyOrder()
        {
            Play.Boot();
            GameController game = Play.Controller;
            // Difficulties are ordered ez, medium, hard; compare gives -1 or 1 by that order, and
            // the difficulty after hard has a null key.
            Assert.Equal(new[] { "ez", "medium", "hard" }, game.difficulty.diffArr.Select(d => d.key));
            Assert.Equal(0, game.difficulty.findByKey("ez").countHeartNeed);
            Assert.Equal("medium", game.difficulty.getNextDiff("ez").key);
            Assert.Null(game.difficulty.getNextDiff("hard").key);
            Assert.Equal(-1, game.difficulty.compare("ez", "hard"));
            Assert.Equal(1, game.difficulty.compare("hard", "medium"));
            // compareLvl orders by difficulty first: ez day 1 comes before medium day 1, and
            // within ez day 3 comes after day 2.
            Assert.True(game.levelsBd.compareLvl(Day1, new levelsBd.lvlKey("medium", "day", 1)) < 0);
            Assert.True(game.levelsBd.compareLvl(Day3, Day2) > 0);

            Assert.Equal(Day1, game.levelsBd.getFirstLvl().lvlKey);
            Assert.All(game.levelsBd.getLvlsBydifficultyKey("medium"), l => Assert.Equal("medium", l.lvlKey.difficultyKey));
            // An unknown difficulty gives an empty list and a default level.
            Assert.Empty(game.levelsBd.getLvlsBydifficultyKey("unknown"));
            Assert.Equal(default(levelsBd.lvlStuct), game.levelsBd.getLastLvl("unknown"));
            Assert.Equal(Day2, game.levelsBd.getNextLvlBy(Day1).lvlKey);

            allItemsAndAnimals items = game.allItemAndAnimals;
            // An unknown item key gives the default item struct.
            Assert.Equal(default(allItemsAndAnimals.items), items.getItemByKey("nothing"));
            Assert.All(items.getItemsFreeByType("roof"), i => Assert.Equal("roof", i.typeBlock));
            // The free roof items come in exactly three widths, 1, 2 and 3.
            Assert.Equal(new[] { 1, 2, 3 }, items.getItemsFreeByType("roof").Select(i => i.width).Distinct().OrderBy(w => w));
            foreach (difficulty.diffStruct diff in game.difficulty.diffArr)
            {
                // Every block key a difficulty adds must exist in the catalogue, and every animal
                // it adds must have a win sound path.
                Assert.All(diff.addBlockKey, k => Assert.Equal(k, items.getItemByKey(k).key));
                Assert.All(diff.addAnimalKey, k => Assert.NotEmpty(items.findAnimalByKey(k).pathSoundWin));
            }
        }
    }
}
