/*
 * Checks the crash-report overlay and the iOS copy helpers. A report file written into the crashes
 * folder beside the program must show as a dated label after boot, log its text on Log and be
 * deleted on Remove. iOSPostBuilder's private static helpers, called by reflection on a temporary
 * tree, must copy files and nested folders and overwrite the copies on a second run.
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>The crash-report overlay and the iOS build helpers.</summary>
    public class CrashTests
    {
        [Fact]
        public void TheOverlayListsAReportLogsItsTextAndRemovesIt()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "crashes");
            string report = Path.Combine(folder, "test.txt");
            Directory.CreateDirectory(folder);
            File.WriteAllText(report, "NullReferenceException in visitorPanel");
            Play.Boot();
            // The label shows the file's last write time in the current culture's format, so the
            // expected text is built the same way.
            Assert.Contains("gui: label \"Crash: " + File.GetLastWriteTime(report) + "\"", Game.Show());
            Assert.Contains("NullReferenceException in visitorPanel", Play.Logged("tap Log"));
            Play.Do("tap Remove", "wait 0.1");
            Assert.False(File.Exists(report));
            Assert.DoesNotContain("Crash: ", Game.Show());
        }

        [Fact]
        public void TheIOSHelpersCopyAFolderTreeAndAFile()
        {
            // A random folder under the temp path keeps runs apart; it is deleted at the end only
            // when every assertion has passed.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "from", "inner"));
            File.WriteAllText(Path.Combine(root, "from", "top.txt"), "top");
            File.WriteAllText(Path.Combine(root, "from", "inner", "deep.txt"), "deep");
            Copy("CopyAndReplaceDirectory", Path.Combine(root, "from"), Path.Combine(root, "to"));
            Copy("CopyAndReplaceFile", Path.Combine(root, "from", "top.txt"), Path.Combine(root, "copy.txt"));
            Assert.Equal("top", File.ReadAllText(Path.Combine(root, "to", "top.txt")));
            Assert.Equal("deep", File.ReadAllText(Path.Combine(root, "to", "inner", "deep.txt")));
            Assert.Equal("top", File.ReadAllText(Path.Combine(root, "copy.txt")));

            // A repeated build replaces what the first one copied.
            File.WriteAllText(Path.Combine(root, "from", "top.txt"), "top again");
            Copy("CopyAndReplaceDirectory", Path.Combine(root, "from"), Path.Combine(root, "to"));
            Copy("CopyAndReplaceFile", Path.Combine(root, "from", "top.txt"), Path.Combine(root, "copy.txt"));
            Assert.Equal("top again", File.ReadAllText(Path.Combine(root, "to", "top.txt")));
            Assert.Equal("top again", File.ReadAllText(Path.Combine(root, "copy.txt")));
            Directory.Delete(root, true);
        }

        private static void Copy(string helper, string from, string to)
        {
            // The helpers are non-public statics; an exception thrown inside one reaches the test
            // wrapped in a TargetInvocationException.
            typeof(iOSPostBuilder).GetMethod(helper, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { from, to });
        }
    }
}
