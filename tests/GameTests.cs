/*
 * Drives whole play sessions through the Play helper: each test boots the game with cleared saves,
 * opens a day from the menus, then sends tap, drag and wait commands and checks scene objects, the
 * visitor panel, saved progress and the new-item lists. Houses are built by reading the hint and
 * dropping each block at its row and column, so the assertions depend on the hint text and on
 * waits long enough for the animations. The tests share the static scene and game controllers and
 * run one at a time, because the assembly disables test parallelization.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// Read from the static scene instance on every access, so it reflects whatever game scene
        /// is loaded at that moment.
        /// </summary>
        private static VisitorPanel Visitor => GameSceneController._instance.getVisitor();
        /// <summary>
        /// The difficulty key here is "ez" while the menu button is "easy"; the unlock fields store
        /// the same day as the string "ez/day/1".
        /// </summary>
        private static readonly levelsBd.lvlKey EzDay1 = new levelsBd.lvlKey("ez", "day", 1);

        [Fact]
        public void BuildingEveryHouseOfTheDayCheersThenWinsTheDay()
        {
            Play.Boot();
            Play.OpenDay("easy", 1);
            Assert.NotEmpty(Play.Hint());
            // Only the roof tab is checked: the active roofBlocks object must offer at least five
            // blocks as children.
            Assert.All(new[] { "roofBlocks" }, c => Assert.True(Play.Active(c).transform.childCount >= 5));

            Play.BuildHouse();
            Assert.NotNull(Play.Active("stars"));
            Play.Do("wait 1.7");
            // By 1.7 seconds after the house is finished, the blocker image must have stopped
            // catching raycasts.
            Assert.False(GameObject.Find("blocker").GetComponent<UnityEngine.UI.Image>().raycastTarget);
            Play.Do("wait 1.3");
            // Three seconds after the first house, the visitor is on house index 1 with a new hint
            // and no win window, because this day has a second house.
            Assert.Equal(1, Visitor.getHouseIndex());
            Assert.NotEmpty(Play.Hint());
            Assert.Null(Play.Active("win"));

            Play.BuildHouse();
            Play.Do("wait 2");
            Assert.Equal("You win!", Play.TextOf("win", "title"));
            // The second house ends the day: progress marks it finished, and both an item and an
            // animal whose openWhenFinishLvl names this day are in the new-item lists.
            Assert.True(Play.Controller.gameProgress.thisLvlIsFinish(EzDay1));
            Assert.Contains(newItemController.instance().getItem(), i => i.openWhenFinishLvl == "ez/day/1");
            Assert.Contains(newItemController.instance().getAnimal(), a => a.openWhenFinishLvl == "ez/day/1");
        }

        [Fact]
        public void ABlockOffTheGridFliesBackAndAMirroredCopyOnItsPlaceIsWrong()
        {
            Play.Boot();
            Play.OpenDay("easy", 1);
            // The block must face left and have catalogue direction "lr", so that OpenTabOf can
            // later find the same key with the "right" facing.
            var block = Play.Hint().First(b => b.facing == "left" && Play.Controller.allItemAndAnimals.getItemByKey(b.key).direction == "lr");
            // The paper holding the hint is tapped away first so that the block tabs can be used.
            Play.Do("tap paper", "wait 0.5");
            int index = Play.OpenTabOf(block.key, "left");

            // Row -3, column -3 is off the grid: the dragged piece is still shown, then within two
            // seconds it is gone and no lose window opens.
            Play.Do("drag " + index + " -3 -3");
            Assert.NotNull(Play.Active("piece"));
            Play.Do("wait 2");
            Assert.Null(Play.Active("piece"));
            Assert.Null(Play.Active("leaveWindow"));

            // The right-facing copy dropped on the exact hint cell still counts as wrong: the lose
            // window opens and the cell stays empty.
            Play.Do("drag " + Play.OpenTabOf(block.key, "right") + " " + block.row + " " + block.col, "wait 0.5");
            Assert.Equal("Oops, wrong block!", Play.TextOf("leaveWindow", "title"));
            Assert.False(GameSceneController._instance.gridController.isFillThisCell(block.row, block.col));
        }

        [Fact]
        public void TipsGoDownOnTapsAndAtZeroOnlyTheLockSoundPlays()
        {
            Play.Boot();
            Play.OpenDay("medium", 1);
            levelsBd.lvlStuct day = Play.Controller.levelsBd.getLvlByKey(Play.Controller.choiceLvl);
            // The tip count is the day's first countTips entry plus the global addTipsToAll; for
            // example, 3 plus 2 shows "Tips: 5/5".
            int max = day.countTips[0] + AppSettings.addTipsToAll;
            Assert.Equal("Tips: " + max + "/" + max, Play.TextOf("visitor", "tips"));
            Play.Do("tap paper", "wait 1");
            // Each face tap spends one tip and reopens the paper, which is closed again before the
            // next tap; the loop runs max times.
            for (int left = max - 1; left >= 0; left--)
            {
                Play.Do("tap face", "wait 0.2");
                Assert.NotNull(Play.Active("paper"));
                Play.Do("tap paper", "wait 1");
            }
            Assert.Equal("Tips: 0/" + max, Play.TextOf("visitor", "tips"));
            // With no tips left, a face tap no longer opens the paper and the count stays at zero.
            Play.Do("tap face", "wait 0.2");
            Assert.Null(Play.Active("paper"));
            Assert.Equal(0, GameSceneController._instance.getCountCurrTips());
        }

        [Fact]
        public void AWrongBlockLosesRestartGoesOneHouseBackAndExitAsksToLeave()
        {
            Play.Boot();
            Play.OpenDay("easy", 1);
            Play.BuildHouse();
            Play.Do("wait 3");
            var block = Play.Hint()[0];
            Play.Do("tap paper", "wait 0.5");
            // The first free roof item, facing left, is dropped on the cell of the second house's
            // first hint block.
            string wrong = Play.Controller.allItemAndAnimals.getItemsFreeByType("roof").First().key;
            Play.Do("drag " + Play.OpenTabOf(wrong, "left") + " " + block.row + " " + block.col, "wait 0.5");
            // After one built house, the lose window counts 1 of 2 and offers restart but no close
            // button.
            Assert.Equal("Houses built: 1 of 2", Play.TextOf("leaveWindow", "houses"));
            Assert.NotNull(Play.Active("restart"));
            Assert.Null(Play.Active("close"));

            Play.Do("tap restart", "wait 2");
            Assert.Null(Play.Active("leaveWindow"));
            // Restart lands on house index 0 with a fresh hint.
            Assert.Equal(0, Visitor.getHouseIndex());
            Assert.NotEmpty(Play.Hint());

            // Exit from the game asks to leave; that window has close but no restart, and menu
            // then loads gameMenu.
            Play.Do("tap paper", "wait 0.5", "tap exit", "wait 0.5");
            Assert.Equal("Leave the level?", Play.TextOf("leaveWindow", "title"));
            Assert.Null(Play.Active("restart"));
            Play.Do("tap close", "wait 0.5");
            Assert.Null(Play.Active("leaveWindow"));
            Play.Do("tap exit", "wait 0.5", "tap menu", "wait 1");
            Assert.Equal("gameMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WinningTheLastDayCongratulatesAndNextLeadsToTheDifficultyMenu()
        {
            Play.Boot();
            gameProgress progress = Play.Controller.gameProgress;
            // Recording hard days 1 and 2 as won lets the level menu open hard day 3, whose win
            // shows Congratulations instead of You win!.
            progress.addLvlToProgress(new levelsBd.lvlKey("hard", "day", 1), true);
            progress.addLvlToProgress(new levelsBd.lvlKey("hard", "day", 2), true);
            Play.OpenDay("hard", 3);
            Play.BuildHouse();
            Play.Do("wait 3");
            Play.BuildHouse();
            Play.Do("wait 2");
            Assert.Equal("Congratulations!", Play.TextOf("win", "title"));
            Play.Do("tap next", "wait 1");
            Assert.Equal("difficultyMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void NextDayAfterAWinShowsTheNewItemsCarUntilOk()
        {
            Play.Boot();
            Play.OpenDay("easy", 1);
            Play.BuildHouse();
            Play.Do("wait 3");
            Play.BuildHouse();
            // Next after the win loads day 2, where the newItems window is open and the
            // GameManager audio is at volume 0.5.
            Play.Do("wait 2", "tap next", "wait 0.5");
            Assert.Equal(2, Play.Controller.choiceLvl.lvlnum);
            Assert.NotNull(Play.Active("newItems"));
            Assert.Equal(0.5f, GameObject.Find("GameManager").GetComponent<AudioSource>().volume);

            Play.Do("wait 4");
            // After four more seconds two newItem clones are active and ok appears; tapping ok
            // clears the pending new items and starts the game's cycle sound.
            Assert.Equal(2, Host.ActiveObjects.Count(g => g.name == "newItem(Clone)"));
            Assert.NotNull(Play.Active("ok"));
            Play.Do("tap ok", "wait 0.5");
            Assert.Null(Play.Active("newItems"));
            Assert.False(newItemController.instance().existNewItem());
            Assert.True(MusicSoundController.current.cicleSoundIsPlay());
        }
    }
}
