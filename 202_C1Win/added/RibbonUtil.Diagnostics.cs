// Members of RibbonUtil that no file of the part holds, written from their callers: the hooks the ribbon calls around
// its shared lock (RibbonLock) and around timed work, each with the number of its call site.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.Win.C1Ribbon
{
    internal static partial class RibbonUtil
    {
        /// <summary>The DPI setting the form compares with the current one (the unscaled setting).</summary>
        internal static class DpiOptionValues
        {
            internal const DpiMode Default = DpiMode.Default;
        }

        /// <summary>What the hooks recorded at one call site.</summary>
        internal sealed class SiteRecord
        {
            /// <summary>Times the site asked for the lock, got it, and left it.</summary>
            public int Requests, Entries, Exits;
            /// <summary>Longest wait for the lock, and time spent in timed work, in stopwatch ticks.</summary>
            public long LongestWait, TimedTicks;
            /// <summary>Times a timed section ran, and times the site gave up waiting or cleared its pending work.</summary>
            public int TimedRuns, Timeouts, Clears;
            internal long WaitStart, TimedStart;
        }

        private static readonly Dictionary<int, SiteRecord> _sites = new Dictionary<int, SiteRecord>();
        private static readonly object _sitesLock = new object();

        /// <summary>Gets what was recorded for a call site (an empty record when nothing was).</summary>
        internal static SiteRecord GetSiteRecord(int site)
        {
            lock (_sitesLock)
            {
                SiteRecord r;
                if (!_sites.TryGetValue(site, out r))
                    _sites[site] = r = new SiteRecord();
                return r;
            }
        }

        private static void Record(int site, Action<SiteRecord> update)
        {
            SiteRecord r = GetSiteRecord(site);
            lock (_sitesLock)
                update(r);
        }

        // The ribbon lock: asked for, got, left.
        internal static void BeforeLock(int site) => Record(site, r => { r.Requests++; r.WaitStart = Stopwatch.GetTimestamp(); });
        internal static void LockEntered(int site) => Record(site, r => { r.Entries++; r.LongestWait = Math.Max(r.LongestWait, Stopwatch.GetTimestamp() - r.WaitStart); });
        internal static void AfterLock(int site) => Record(site, r => r.Exits++);

        // The same hooks under the names other call sites use.
        internal static void DebugLockRequest(int site) => BeforeLock(site);
        internal static void DebugLockAcquired(int site) => LockEntered(site);
        internal static void DebugLockReleased(int site) => AfterLock(site);
        internal static void EnterGlobalLockEx(int site) => BeforeLock(site);
        internal static void GlobalLockEntered(int site) => LockEntered(site);
        internal static void ExitGlobalLock(int site) => AfterLock(site);
        internal static void HandleCLR1019(int site) => BeforeLock(site);

        /// <summary>The site gave up waiting (its pending work stays for later).</summary>
        internal static void HandleCETimeout(int site) => Record(site, r => r.Timeouts++);

        /// <summary>The site cleared its pending work.</summary>
        internal static void ClearCE(int site) => Record(site, r => r.Clears++);

        // Timed work: started, a time taken so far, ended.
        internal static void PerfEnter(int site) => Record(site, r => r.TimedStart = Stopwatch.GetTimestamp());
        internal static void PerfTick(int site) => Record(site, r => { long now = Stopwatch.GetTimestamp(); r.TimedTicks += now - r.TimedStart; r.TimedStart = now; });
        internal static void PerfLeave(int site) => Record(site, r => { r.TimedTicks += Stopwatch.GetTimestamp() - r.TimedStart; r.TimedRuns++; });
        internal static void BenchmarkInclusive(int site) => PerfEnter(site);
        internal static void BenchmarkExclusive(int site) => PerfTick(site);
        internal static void BenchmarkExit(int site) => PerfLeave(site);
    }
}
