/*
 * Drives the game through scripted taps and waits to check the settings screen, the shop, the
 * rating prompt, language switching, sharing and the message and unlock windows. Each test boots
 * the game, steers it with text commands and then reads visible labels, sprites, saved prefs and
 * the log of outside calls such as opened addresses. Store approval and the language are shared
 * state across tests, so Dispose puts both back after each test. Host reachability is pinned
 * before a shop opens because the shop checks the network first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Settings, shop, rating prompt, languages, sharing and message windows.</summary>
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            // xUnit disposes each test's instance after it runs, so this restores declined
            // purchases and English for the next test.
            UnityPurchasing.ApprovePurchasesForTest(false);
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
        }

        /// <summary>The addresses Application.OpenURL was given in the log.</summary>
        private static IEnumerable<string> Urls(List<string> log) => log.Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9));

        /// <summary>
        /// Reads the name of the sprite on the named active object's Image, which is how owned and
        /// on/off states are told apart.
        /// </summary>
        private static string SpriteOf(string name) => Play.Active(name).GetComponent<Image>().sprite.name;

        /// <summary>Answers the sum puzzle: its right sum, or 0, which is never right; gives the log.</summary>
        private static List<string> Answer(bool right)
        {
            // Every run of digits in the puzzle text is parsed, but only the first two are added.
            // For example, "12 + 7" gives terms 12 and 7, so the right answer is "19".
            int[] terms = Regex.Matches(Play.TextOf("calculat", "sum"), @"\d+").Select(m => int.Parse(m.Value)).ToArray();
            string answer = right ? (terms[0] + terms[1]).ToString() : "0";
            // Each character of the answer becomes its own digit tap, then check, so "19" becomes
            // "tap 1", "tap 9", "tap check".
            return Play.Logged(answer.Select(digit => "tap " + digit).Append("tap check").ToArray());
        }

        [Fact]
        public void SoundStaysOffAcrossStartsAndOnlyTheRightSumOpensTheStorePage()
        {
            Play.Boot();
            Play.Do("tap settings", "tap sound");
            // The second boot passes clearSaves: false, so the sound-off choice must survive into
            // the new start for the next assertion to hold.
            Play.Boot(clearSaves: false);
            Play.Do("tap settings");
            Assert.Equal("soundOff", SpriteOf("sound"));
            Play.Do("tap sound");
            Assert.Equal("soundOn", SpriteOf("sound"));

            Play.Do("tap rate", "wait 0.5");
            List<string> wrong = Answer(right: false);
            // A wrong sum must leave the puzzle open, empty its answer field and open no address.
            Assert.NotNull(Play.Active("calculat"));
            Assert.Equal(string.Empty, Play.TextOf("calculat", "answer"));
            Assert.Empty(Urls(wrong));
            List<string> right = Answer(right: true);
            // The short wait gives the puzzle window time to close before its absence is checked.
            Play.Do("wait 0.1");
            Assert.Null(Play.Active("calculat"));
            Assert.Equal(new[] { GlobalController.current.androidGameLink }, Urls(right));
        }

        /// <summary>Starts with a network, medium not owned, and opens the shop from the settings.</summary>
        private static void OpenShopWithMediumNotOwned()
        {
            Play.Boot();
            // The shop only opens with a network, so reachability is pinned and medium ownership
            // is removed to get an unowned, buyable button.
            Host.PinnedReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.DeleteKey("medium");
            Play.Do("tap settings", "tap shop");
        }

        [Fact]
        public void TheShopShowsPricesAndADeclinedPurchaseLeavesTheButtonUsable()
        {
            OpenShopWithMediumNotOwned();
            // The prices are read in the order all, medium, hard and must match the store
            // listing's price texts.
            Assert.Equal(new[] { "$4.99", "$1.99", "$2.99" }, new[] { "buy all", "buy medium", "buy hard" }.Select(b => Play.TextOf(b, "price")));
            Assert.True(Play.Active("buy medium").GetComponent<Button>().enabled);
            // Purchases are declined here because Dispose reset approval, so the button must stay
            // usable and no ownership key may be written.
            Play.Do("tap buy medium");
            Assert.True(Play.Active("buy medium").GetComponent<Button>().interactable);
            Assert.False(PlayerPrefs.HasKey("medium"));
        }

        [Fact]
        public void AnApprovedPurchaseUnlocksItsDifficultyQueuesItsAnimationAndPremiumBoth()
        {
            OpenShopWithMediumNotOwned();
            UnityPurchasing.ApprovePurchasesForTest(true);
            Play.Do("tap buy medium");
            Assert.Equal(1, PlayerPrefs.GetInt("medium"));
            Assert.True(Play.Controller.gameProgress.isExistNeedAnimDiff("medium"));
            Assert.Equal("mediumOwned", SpriteOf("buy medium"));
            Assert.False(Play.Active("buy medium").GetComponent<Button>().enabled);

            // The window is closed, and both ownership keys and the queued medium animation are
            // removed, so that only the all purchase can bring them back.
            Play.Do("tap close", "wait 0.5");
            PlayerPrefs.DeleteKey("medium");
            PlayerPrefs.DeleteKey("hard");
            Play.Controller.gameProgress.delNeedAnimDiff("medium");
            Play.Do("tap settings", "tap shop", "tap buy all");
            Assert.Equal(1, PlayerPrefs.GetInt("premium"));
            Assert.True(Play.Controller.gameProgress.isExistNeedAnimDiff("medium") && Play.Controller.gameProgress.isExistNeedAnimDiff("hard"));
            Assert.Equal(new[] { "allOwned", "mediumOwned", "hardOwned" }, new[] { "buy all", "buy medium", "buy hard" }.Select(SpriteOf));
        }

        [Fact]
        public void NoShopWithoutANetworkOrAPrice()
        {
            Play.Boot();
            PlayerPrefs.DeleteKey("medium");
            Host.PinnedReachability = NetworkReachability.NotReachable;
            Play.Do("tap settings", "tap shop");
            Assert.Null(Play.Active("shopWindow"));
            Assert.Equal(localizationController.instance().GetText("internetNotFound")._text, Play.TextOf("message", "text"));
            Play.Do("tap ok");
            Assert.Null(Play.Active("message"));

            // The listing is overwritten with premium alone and restored in finally, so later
            // tests still read the full price list.
            string listing = Path.Combine(AppContext.BaseDirectory, "StoreListing.json");
            string prices = File.ReadAllText(listing);
            try
            {
                // With only premium priced, medium has no price, and the shop must refuse to open
                // and show a message even though the network is reachable.
                File.WriteAllText(listing, "[{ \"id\": \"premium\", \"price\": 4.99, \"priceText\": \"$4.99\" }]");
                Play.Boot();
                Host.PinnedReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                PlayerPrefs.DeleteKey("medium");
                Play.Do("tap settings", "tap shop");
                Assert.Null(Play.Active("shopWindow"));
                Assert.NotNull(Play.Active("message"));
            }
            finally
            {
                File.WriteAllText(listing, prices);
            }
        }

        /// <summary>Wins the first easy day with the first start set days back, and taps next.</summary>
        private static void WinFirstDayAndTapNext(int daysSinceFirstStart)
        {
            Play.Boot();
            // The first start day is moved back, and the reboot keeps saves so the game reads the
            // shifted day.
            PlayerPrefs.SetInt("firstStartDay", PlayerPrefs.GetInt("firstStartDay") - daysSinceFirstStart);
            Play.Boot(clearSaves: false);
            Play.OpenDay("easy", 1);
            // Houses are built one at a time, with up to five, each followed by a three-second
            // wait, and the loop stops as soon as the win window appears.
            for (int house = 0; house < 5 && Play.Active("win") == null; house++)
            {
                Play.BuildHouse();
                Play.Do("wait 3");
            }
            Play.Do("tap next", "wait 0.5");
        }

        [Fact]
        public void AfterADayTheRatingPromptComesFiveStarsOpenTheStoreStopItAndTheNextDayOpens()
        {
            WinFirstDayAndTapNext(daysSinceFirstStart: 2);
            Assert.Equal("Do you like the game?", Play.TextOf("rateWindow", "header"));
            List<string> log = Play.Logged("tap star 5", "wait 0.5");
            Assert.Null(Play.Active("rateWindow"));
            // Five stars open a store address and close the prompt, and play then moves on to day
            // 2.
            Assert.Contains(Urls(log), url => url.Contains("Constructor"));
            Assert.Equal(new levelsBd.lvlKey("ez", "day", 2), Play.Controller.choiceLvl);
            // After a five-star rating the prompt must not offer itself again.
            Assert.False(rateAlarmController.instance().ShowIfCan(Play.Active("windows").transform));
        }

        [Fact]
        public void FewerThanFourStarsOnlyCloseAndThePromptWaitsForADayTriesAndNoRefusal()
        {
            WinFirstDayAndTapNext(daysSinceFirstStart: 2);
            List<string> log = Play.Logged("tap star 3", "wait 0.5");
            Assert.Null(Play.Active("rateWindow"));
            // Three stars only close the prompt: they add one to countTry, open no address and set
            // no refusal key.
            Assert.Equal(1, PlayerPrefs.GetInt("countTry"));
            Assert.Empty(Urls(log));
            Assert.False(PlayerPrefs.HasKey("dontShowAgain"));
            Assert.Equal(new levelsBd.lvlKey("ez", "day", 2), Play.Controller.choiceLvl);

            // A clean boot has a fresh first start day, so the prompt stays hidden.
            Play.Boot();
            Assert.False(rateAlarmController.instance().ShowIfCan(null));
            PlayerPrefs.SetInt("firstStartDay", PlayerPrefs.GetInt("firstStartDay") - 2);
            Play.Boot(clearSaves: false);
            // The refusal key blocks the prompt whatever its value, even 0.
            PlayerPrefs.SetInt("dontShowAgain", 0);
            Assert.False(rateAlarmController.instance().ShowIfCan(null));
            PlayerPrefs.DeleteKey("dontShowAgain");
            // With enough days elapsed, countTry 0 still blocks the prompt, while countTry 1 lets
            // it show.
            PlayerPrefs.SetInt("countTry", 0);
            Assert.False(rateAlarmController.instance().ShowIfCan(null));
            PlayerPrefs.SetInt("countTry", 1);
            Assert.True(rateAlarmController.instance().ShowIfCan(null));
        }

        [Fact]
        public void LanguageButtonsAndTheDropdownSwitchTheTerms()
        {
            Play.Boot();
            Play.Do("tap settings", "tap Russian");
            Assert.Equal("Легко", Play.TextOf("easy", "label"));
            Assert.Equal("Звук", Play.TextOf("sound", "label"));
            Play.Do("pick language 3");
            Assert.Equal("Leicht", Play.TextOf("easy", "label"));
            // The settings label must equal the localized text for the language now current,
            // whatever that text is.
            Assert.Equal(localizationController.instance().GetText("settings")._text, Play.TextOf("settings", "label"));
        }

        [Fact]
        public void SharingWritesTheImageBesideTheSavesAndHandsOnTextAndLink()
        {
            Play.Boot();
            string image = Path.Combine(Application.persistentDataPath, "ico.png");
            // The image is deleted first, so its existence afterwards proves that sharing wrote
            // it.
            File.Delete(image);
            List<string> log = Play.Logged("tap settings", "tap share");
            Assert.True(File.Exists(image));
            // The shared text is the localized win line, a newline and the game link, passed as an
            // intent extra.
            string text = I2.Loc.ScriptLocalization.Get("shareWinLvl") + "\n" + GlobalController.current.androidGameLink;
            Assert.Contains(log, l => l.EndsWith("putExtra(null, " + text + ")"));
            // There must be exactly one startActivity call, and it must wrap a chooser.
            Assert.EndsWith("Call startActivity(android.content.Intent.createChooser(android.content.Intent, ))", log.Single(l => l.Contains("Call startActivity(")));
        }

        [Fact]
        public void TheUnlockPromptOffersTheShopOrTheNoConnectionMessageAndWindowsAreCounted()
        {
            Play.Boot();
            Play.Do("wait 0.5", "tap easy");
            // Queuing the medium unlock animation makes tapping medium, after going back, bring up
            // the unlock prompt.
            Play.Controller.gameProgress.addNeedAnimDiff("medium");
            Play.Do("tap back", "wait 0.5", "tap medium");
            // The unlock prompt itself is not counted as an open window, while the shop opened
            // from it counts as one.
            Assert.Equal(0, Window.CountOpen);
            Host.PinnedReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Play.Do("tap shop");
            Assert.Null(Play.Active("unlockWindow"));
            Assert.NotNull(Play.Active("shopWindow"));
            Assert.Equal(1, Window.CountOpen);
            Play.Do("tap close");
            Assert.Equal(0, Window.CountOpen);

            // Offline, the same shop button shows the no-connection message instead.
            Play.Do("tap medium");
            Host.PinnedReachability = NetworkReachability.NotReachable;
            Play.Do("tap shop");
            messageOkWindow message = Play.Active("message").GetComponent<messageOkWindow>();
            int oks = 0;
            // The OK handler is replaced with a counter to prove that tapping OK calls it exactly
            // once and closes the message.
            message.onOkClick = () => oks++;
            Play.Do("tap ok");
            Assert.Equal(1, oks);
            Assert.Null(Play.Active("message"));
            Play.Do("tap medium", "tap close");
            Assert.Null(Play.Active("unlockWindow"));
        }
    }
}
