/*
 * Drives the difficulty and level menus through tap and wait commands. It checks the active scene,
 * the chosen difficulty and level, the windows that open and close, the decorations' non-public
 * animation states and the music controller. Progress, PlayerPrefs and network reachability are
 * set directly before the taps that should react to them. State reads a component's non-public
 * instance field by reflection and turns it into a string, so animation states are compared by
 * name.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The difficulty menu, the level menu, the scene loader, the decorations and the menu music.</summary>
    public class MenuTests
    {
        /// <summary>
        /// The level menu's first easy day, recorded as won before the menu opens.
        /// </summary>
        private static readonly levelsBd.lvlKey Day1 = new levelsBd.lvlKey("ez", "day", 1);

        /// <summary>
        /// Read on each access, so it reflects scene loads made by earlier commands.
        /// </summary>
        private static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// GameObject.Find returns only active objects, so null means absent or inactive.
        /// </summary>
        private static GameObject Find(string name) => GameObject.Find(name);

        /// <summary>A script's serialized field, as the inspector shows it.</summary>
        private static string State<T>(string name, string field) where T : Component
        {
            // The field must be a non-public instance field declared on T, and the named object
            // must carry T; otherwise the chained calls throw.
            return typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find(name).GetComponent<T>()).ToString();
        }

        [Fact]
        public void EasyMediumAndHardOpenTheLevelMenuWithTheirDifficultyAndBackReturns()
        {
            Play.Boot();
            // Each button maps to a difficulty key: easy becomes "ez", while medium and hard keep
            // their names.
            foreach (var (button, key) in new[] { ("easy", "ez"), ("medium", "medium"), ("hard", "hard") })
            {
                Play.Do("wait 0.5", "tap " + button);
                Assert.Equal("gameMenu", Scene);
                Assert.Equal(key, Play.Controller.choiceDifficulty.key);
                Play.Do("wait 0.5", "tap back");
                Assert.Equal("difficultyMenu", Scene);
            }
        }

        [Fact]
        public void SettingsOpenAndThePurchaseButtonShowsOnlyWhileALevelIsNotOwned()
        {
            Play.Boot();
            // A fresh boot shows no shop button. With the medium PlayerPrefs key deleted and
            // reachability pinned to a local network, it appears after a trip to the easy level
            // menu and back.
            Assert.Null(Find("shop"));
            Play.Do("tap settings");
            Assert.NotNull(Find("settingsWindow(Clone)"));
            Play.Do("tap close");
            Assert.Null(Find("settingsWindow(Clone)"));

            PlayerPrefs.DeleteKey("medium");
            Host.PinnedReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Play.Do("tap easy", "wait 0.5", "tap back", "wait 0.5", "tap shop");
            Assert.NotNull(Find("shopWindow(Clone)"));
            Play.Do("tap close");
            Assert.Null(Find("shopWindow(Clone)"));
        }

        [Fact]
        public void AWaitingDifficultyPlaysItsUnlockStillLockedThenOffersSharing()
        {
            Play.Boot();
            Play.Do("wait 0.5", "tap easy");
            // Queuing medium's unlock while in the level menu makes the difficulty menu show the
            // block panel on return, and a tap on medium then opens the unlock window instead of
            // loading a scene.
            Play.Controller.gameProgress.addNeedAnimDiff("medium");
            Play.Do("tap back", "wait 0.5");
            Assert.NotNull(Find("blockPanel"));
            Play.Do("tap medium");
            Assert.Equal("difficultyMenu", Scene);
            Assert.NotNull(Find("unlockWindow(Clone)"));

            // Closing it plays the unlock, empties the queue and removes the panel, then a share
            // window shows the localized shareLvl2Sett text.
            Play.Do("tap close", "wait 1.5");
            Assert.Null(Find("blockPanel"));
            Assert.True(Play.Controller.gameProgress.needAnimDiffIsEmpty());
            Text offer = Find("shareWindow(Clone)").transform.Find("text").GetComponent<Text>();
            Assert.Equal(I2.Loc.ScriptLocalization.Get("shareLvl2Sett"), offer.text);
            Play.Do("tap close", "tap medium");
            Assert.Equal("gameMenu", Scene);

            // Medium's unlock plays on the medium button alone, not on hard's too.
            Play.Do("tap back", "wait 0.5");
            Play.Controller.gameProgress.addNeedAnimDiff("medium");
            Play.Do("wait 2");
            // Exactly one share window may be active after the second unlock.
            Assert.Equal(1, Host.ActiveObjects.Count(g => g.name == "shareWindow(Clone)"));
        }

        [Fact]
        public void LevelMenuShowsWonNextAndLockedDaysAndALockedOneStays()
        {
            Play.Boot();
            Play.Controller.gameProgress.addLvlToProgress(Day1, true);
            Play.Do("tap easy", "wait 0.1");
            menuCell[] cells = Find("days").GetComponentsInChildren<menuCell>();
            // With day 1 won, day 1 shows the won sprite without a number, day 2 the open sprite
            // and day 3 the locked one, both numbered.
            Assert.Equal(new[] { "won", "open", "locked" }, cells.Select(c => c.GetComponent<Image>().sprite.name));
            Assert.Equal(new[] { false, true, true }, cells.Select(c => c.GetComponentInChildren<Text>().enabled));
            Assert.Equal(new[] { "2", "3" }, cells.Skip(1).Select(c => c.GetComponentInChildren<Text>().text));

            // A tap on the locked day must request no scene load, so the host's requested-scene
            // count stays the same.
            int loads = Host.RequestedScenes.Count;
            Play.Do("tap day 3");
            Assert.Equal("gameMenu", Scene);
            Assert.Equal(loads, Host.RequestedScenes.Count);
            Play.Do("tap day 2");
            Assert.Equal("gameScene", Scene);
            Assert.Equal(new levelsBd.lvlKey("ez", "day", 2), Play.Controller.choiceLvl);
        }

        [Fact]
        public void TheLoaderShowsWhileAWonDayLoads()
        {
            Play.Boot();
            Play.Controller.gameProgress.addLvlToProgress(Day1, true);
            Play.Do("tap easy", "wait 0.1");
            GameObject loader = Find("loader");
            // The loader is idle before the tap and both catches raycasts and animates once a won
            // day is chosen.
            Assert.False(loader.GetComponent<Image>().raycastTarget || loader.GetComponent<Animator>().enabled);
            Play.Do("tap day 1");
            Assert.True(loader.GetComponent<Image>().raycastTarget && loader.GetComponent<Animator>().enabled);
            Assert.Equal("gameScene", Scene);
            Assert.Equal(Day1, Play.Controller.choiceLvl);
        }

        [Fact]
        public void TheSnailFailsTheSquirrelRunsTheRabbitHopsAndTheGamesPictureCycles()
        {
            Play.Boot();
            Vector3 squirrel = Find("squirrel").transform.localPosition;
            Vector3 rabbit = Find("rabbit").transform.localPosition;
            Play.Do("wait 1", "tap squirrel", "tap rabbit", "wait 1.1");
            // Tapped after one second, the squirrel moves 100 and the rabbit 150 units along x;
            // the comparison keeps 3 decimal places.
            Assert.Equal(squirrel.x + 100, Find("squirrel").transform.localPosition.x, 3);
            Assert.Equal(rabbit.x + 150, Find("rabbit").transform.localPosition.x, 3);

            // A tap while the snail is in moveUp switches its stateSnail field to waitBot within
            // 1.1 seconds.
            Assert.Equal("moveUp", State<snialAnim>("snail", "stateSnail"));
            Play.Do("tap snail", "wait 1.1");
            Assert.Equal("waitBot", State<snialAnim>("snail", "stateSnail"));

            Image games = Find("moreGames").GetComponent<Image>();
            // The more-games image cycles its override sprite: game2 after three seconds, then
            // game1 again six seconds later.
            Assert.Equal("game1", games.overrideSprite.name);
            Play.Do("wait 3");
            Assert.Equal("game2", games.overrideSprite.name);
            Play.Do("wait 6");
            Assert.Equal("game1", games.overrideSprite.name);
        }

        [Fact]
        public void TheSnailIgnoresTapsWhileWaitingAndTheSquirrelWhileRunning()
        {
            Play.Boot();
            float squirrel = Find("squirrel").transform.localPosition.x;
            // The second squirrel tap lands while it is running, so the squirrel moves 100 in all,
            // not 200.
            Play.Do("tap snail", "tap squirrel", "wait 0.5", "tap squirrel", "wait 1");
            Assert.Equal(squirrel + 100, Find("squirrel").transform.localPosition.x, 3);
            Assert.Equal("move", State<squirrelAnim>("squirrel", "squirrelState"));
            Play.Do("wait 4");
            // The snail, tapped while waiting, reaches waitTop 5.5 seconds later.
            Assert.Equal("waitTop", State<snialAnim>("snail", "stateSnail"));
        }

        [Fact]
        public void MenuMusicInMenusTheCycleInTheGameAndEffectsOnlyWhileSoundIsOn()
        {
            Play.Boot();
            MusicSoundController music = MusicSoundController.current;
            AudioSource source = music.GetComponent<AudioSource>();
            // bdMenu plays in both menus. Muting through settings makes PlaySound return 0 for a
            // click, unmuting makes it positive, and a game day switches to the cycle sound with
            // GameSceneSound1.
            Assert.True(music.playNow(music.bdMenu) && source.isPlaying);
            Play.Do("tap settings", "tap sound");
            Assert.True(source.mute);
            Assert.Equal(0f, music.PlaySound(music.clickBtn));
            Play.Do("tap sound", "tap close");
            Assert.True(music.PlaySound(music.clickBtn) > 0);

            Play.Do("tap easy", "wait 0.1");
            Assert.True(music.playNow(music.bdMenu) && source.isPlaying);
            Play.Do("tap day 1", "wait 0.5");
            Assert.True(music.cicleSoundIsPlay() && music.playNow(music.GameSceneSound1));
        }
    }
}
