// Stand-in for UnityEngine.CrashReport: the reports are the files in the folder "crashes" beside the
// program (time = the file's time, text = its content); Remove deletes the file. The engine writes
// one there when the program ends with an unhandled exception.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class CrashReport
    {
        private readonly string path;

        public readonly DateTime time;

        private CrashReport(string path)
        {
            this.path = path;
            time = File.GetLastWriteTime(path);
        }

        private static string Folder => Path.Combine(AppContext.BaseDirectory, "crashes");

        public string text => File.ReadAllText(path);

        public static CrashReport[] reports
        {
            get
            {
                return Directory.Exists(Folder) ? Directory.GetFiles(Folder).Select(f => new CrashReport(f)).OrderBy(r => r.time).ToArray() : new CrashReport[0];
            }
        }

        public void Remove()
        {
            File.Delete(path);
        }

        /// <summary>Engine: from now on an unhandled exception that ends the program is written as a report.</summary>
        internal static void Watch()
        {
            AppDomain.CurrentDomain.UnhandledException -= Write;
            AppDomain.CurrentDomain.UnhandledException += Write;
        }

        private static void Write(object sender, UnhandledExceptionEventArgs e)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt"), e.ExceptionObject.ToString());
        }
    }
}
