// Stand-in for UnityEngine.CrashReport: no crash is ever recorded on this machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CrashReport
    {
        private static readonly List<CrashReport> recorded = new List<CrashReport>();

        public readonly DateTime time;
        public readonly string text;

        private CrashReport()
        {
        }

        public static CrashReport[] reports
        {
            get { return recorded.ToArray(); }
        }

        public void Remove()
        {
            recorded.Remove(this);
        }
    }
}
