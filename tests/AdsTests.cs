/*
 * Drives the program through Play and Host to check its promo pictures, ad networks and analytics.
 * Boot resets PlayerPrefs, backdates firstStartData and starts the program, and the tests then
 * play scripted taps and waits. They check the logged lines, the active objects and the Game.Show
 * output. PromoServer, held in a using block, makes a loopback HttpListener the default HttpClient
 * proxy, so each request reaches it and gets the same plist; Dispose puts the earlier proxy back.
 * ReopenMenu gives the order in which ad networks were queried, and one test clears
 * kickstarterController's own-ad properties by reflection.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The promo server, our banner and interstitial, Unity Ads and AdMob, and analytics.</summary>
    public class AdsTests
    {
        /// <summary>
        /// A fresh start whose first start was days ago; with the promo server, waits until its
        /// plist is read.
        /// </summary>
        private static void Boot(int days, bool promo)
        {
            // PlayerPrefs is static and kept in a file, so without this an earlier test's NoAd or
            // firstStartData would carry into this one.
            PlayerPrefs.DeleteAll();
            // The date is written in the current culture's format; days 2 gives a first start two
            // days before now, and 0 gives now.
            PlayerPrefs.SetString("firstStartData", DateTime.Now.AddDays(-days).ToString());
            Play.Boot(false);
            // Polls at most 250 times, 20 ms apart (about five seconds), stepping a frame each
            // time until the plist is loaded. With promo false the condition fails at once, so
            // isLoaded is never called and only the final frame runs.
            for (int i = 0; promo && i < 250 && !kickstarterController.instance().isLoaded(); i++)
            {
                Thread.Sleep(20);
                Host.Frame();
            }
            Host.Frame();
        }

        /// <summary>Opens the difficulty menu again; the ad networks asked meanwhile, in order.</summary>
        private static string[] ReopenMenu()
        {
            // Opening easy and going back reopens the menu. Only the Unity Ads and AdMob ready
            // checks are kept, in the order they were logged.
            return Play.Logged("tap easy", "wait 1", "tap back", "wait 0.5")
                .Where(l => l.StartsWith("Advertisement.IsReady") || l.StartsWith("InterstitialAd.IsLoaded")).ToArray();
        }

        [Fact]
        public void ThePromoServerGivesThePromoPictureAndOurBannerWithTheirLinks()
        {
            using (new PromoServer())
            {
                Boot(2, promo: true);
                // The size comes from the header that Png(400, 300) wrote and Texture2D.LoadImage
                // read back.
                Assert.Equal(new Vector2(400, 300), Play.Active("promo").GetComponent<Image>().overrideSprite.rect.size);
                // The plist's ImageInterstitialFrequency of 1 shows up here as 60.
                Assert.Equal(60, GlobalController.current.delayBetweenInterstitialAd);
                Assert.Contains("OpenURL: https://promo.example/big", Play.Logged("tap promo"));

                Play.Do("tap easy", "wait 1");
                Assert.Contains("gui: texture 320x50", Game.Show());
                Assert.Contains("OpenURL: https://promo.example/small", Play.Logged("tap \"\""));
                Play.Do("tap day 1", "wait 1");
                Assert.DoesNotContain("gui: texture", Game.Show());
                Play.Do("tap paper", "wait 1");
                Assert.Contains("gui: texture 320x50", Game.Show());

                // NoAd is set while inside a level; the banner is expected to be gone only after
                // returning to gameMenu.
                PlayerPrefs.SetInt("NoAd", 1);
                Play.Do("tap exit", "wait 0.5", "tap menu", "wait 1");
                Assert.Equal("gameMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.DoesNotContain("gui: texture", Game.Show());
            }
        }

        [Fact]
        public void OurInterstitialComesBeforeUnityAdsAfterTheDelayClosesAfterItsWaitAndNotAgainWithinTheDelay()
        {
            using (new PromoServer())
            {
                Boot(2, promo: true);
                Assert.Null(Play.Active("interstitial"));
                // Waiting out the 60-second delay lets our interstitial take the next menu
                // opening, so ReopenMenu finds no network queried.
                Play.Do("wait 60");
                Assert.Empty(ReopenMenu());
                // 540 is the width written into the imageInterstitial header by Png(540, 960).
                Assert.Equal(540, Play.Active("picture").GetComponent<Image>().sprite.rect.width);
                Assert.Null(Play.Active("close"));
                // The close button is expected only after this further 3-second wait.
                Play.Do("wait 3");
                Assert.NotNull(Play.Active("close"));
                Assert.Contains("OpenURL: https://promo.example/interstitial", Play.Logged("tap picture"));

                Play.Do("tap close");
                Assert.Null(Play.Active("interstitial"));
                // This reopening falls within the 60-second delay, so no second interstitial is
                // expected.
                ReopenMenu();
                Assert.Null(Play.Active("interstitial"));
            }
        }

        [Fact]
        public void WithoutOurAdsUnityAdsIsAskedBeforeAdMobButNoneInTheFirstMinutesNorWithNoAd()
        {
            // Nulls these four static properties by reflection, so the program has no banner,
            // interstitial or links of its own to show.
            foreach (string given in new[] { "ourBanner", "ourBanerUrl", "ourInterstitial", "ourinterstitialUrl" })
            {
                typeof(kickstarterController).GetProperty(given).SetValue(null, null);
            }
            // First start today and no promo server: after 181 seconds no network has been asked
            // yet.
            Boot(0, promo: false);
            Play.Do("wait 181");
            Assert.Empty(ReopenMenu());

            // Backdating the first start by two days, without booting again, is enough for the
            // next menu opening to ask Unity Ads first and AdMob second.
            PlayerPrefs.SetString("firstStartData", DateTime.Now.AddDays(-2).ToString());
            string[] asked = ReopenMenu();
            Assert.Equal(2, asked.Length);
            Assert.StartsWith("Advertisement.IsReady", asked[0]);
            Assert.StartsWith("InterstitialAd.IsLoaded", asked[1]);

            // With NoAd set, neither network is asked, even after another 181 seconds.
            PlayerPrefs.SetInt("NoAd", 1);
            Play.Do("wait 181");
            Assert.Empty(ReopenMenu());
        }

        [Fact]
        public void WinLeaveShareAndClicksGoToBothAnalytics()
        {
            Play.Boot();
            var log = Play.Logged("wait 1", "tap promo");
            Play.OpenDay("easy", 1);
            log.AddRange(Play.Logged("tap paper", "wait 0.5", "tap exit", "wait 0.5", "tap share", "tap menu", "wait 1", "tap day 1", "wait 1"));
            Play.BuildHouse();
            Play.Do("wait 3");
            Play.BuildHouse();
            log.AddRange(Play.Logged("wait 2", "tap share"));
            string sent = string.Join("\n", log);
            // Each pair is a Unity Analytics event prefix and the Google Analytics line expected
            // for the same action. Both must appear somewhere in the joined log, in any order.
            foreach (var (unity, google) in new[] { ("kickStarterClick", "Click, action kickStarter"), ("LeavLvl", "gamePlay, action leavLvl"),
                ("share", "share, action share, label share:lose Window"), ("gamePlay {win", "gamePlay, action win"), ("share", "share, action share, label share:win window") })
            {
                Assert.Contains("Analytics.CustomEvent: " + unity, sent);
                Assert.Contains("GoogleAnalyticsV4.LogEvent: category " + google, sent);
            }
        }

        /// <summary>
        /// The promo server on loopback, reached as the HTTP proxy, so the address in src/ stays as
        /// written: every GET gets the plist (pictures of 400x300, 320x50 and 540x960, links, a
        /// frequency of one minute).
        /// </summary>
        private sealed class PromoServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Read when the server is created, so Dispose can restore whatever proxy was in place
            /// before.
            /// </summary>
            private readonly IWebProxy saved = HttpClient.DefaultProxy;

            public PromoServer()
            {
                // Binding port 0 on loopback lets the system pick a free port, which is read and
                // released for the HttpListener to take.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add("http://*:" + port + "/");
                listener.Start();
                // HttpClient instances that use the default proxy now send their requests to this
                // listener, whatever host their URL names.
                HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                // Each value becomes a key and string pair of the plist dict; the pictures are
                // base64 PNG headers.
                string values = string.Concat(new Dictionary<string, string>
                {
                    ["image"] = Png(400, 300),
                    ["actionUrl"] = "https://promo.example/big",
                    ["imageSmall"] = Png(320, 50),
                    ["actionUrlSmall"] = "https://promo.example/small",
                    ["imageInterstitial"] = Png(540, 960),
                    ["actionUrlInterstitial"] = "https://promo.example/interstitial",
                }.Select(pair => "<key>" + pair.Key + "</key><string>" + pair.Value + "</string>"));
                byte[] plist = Encoding.UTF8.GetBytes("<plist version=\"1.0\"><dict>" + values
                    + "<key>ImageInterstitialFrequency</key><integer>1</integer></dict></plist>");
                // Answers one request at a time with the same bytes until Dispose stops the
                // listener.
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    context.Response.OutputStream.Write(plist);
                    context.Response.Close();
                }
            }

            /// <summary>A PNG's signature and header (IHDR) in base64: what gives its size.</summary>
            private static string Png(int width, int height)
            {
                // Width and height start as zero and are written at offsets 16 and 20, where
                // Texture2D.LoadImage reads them; no pixel data follows.
                byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
                BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
                BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
                return Convert.ToBase64String(png);
            }

            public void Dispose()
            {
                HttpClient.DefaultProxy = saved;
                listener.Stop();
            }
        }
    }
}
