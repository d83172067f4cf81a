/*
 * Named stopwatches: StartTiming starts one, EndTiming stops it and returns the span, or
 * TimeSpan.MinValue when no timer of that name runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PrideRia.Core.Helpers
{
    public static class TimingHelper
    {
        private static readonly Dictionary<string, Stopwatch> _timers = new Dictionary<string, Stopwatch>();

        public static void StartTiming(string name)
        {
            lock (_timers)
            {
                _timers[name] = Stopwatch.StartNew();
            }
        }

        public static TimeSpan EndTiming(string name)
        {
            lock (_timers)
            {
                if (name == null || !_timers.TryGetValue(name, out var timer)) return TimeSpan.MinValue;
                _timers.Remove(name);
                timer.Stop();
                return timer.Elapsed;
            }
        }
    }
}
