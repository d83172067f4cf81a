/*
 * A repeating timer on the main loop: after Start, the callback runs once every interval until Stop.
 */
using System;
using Xamarin.Forms;

namespace PrideRia.Core.Helpers
{
    public class RepeatingTimer
    {
        private readonly TimeSpan _interval;
        private readonly Action _callback;
        private bool _running;
        /// <summary>
        /// Counts Start calls; each scheduled callback keeps the count it began with.
        /// </summary>
        private int _generation;

        public RepeatingTimer(TimeSpan interval, Action callback)
        {
            _interval = interval;
            _callback = callback;
        }

        public void Start()
        {
            if (_running) return;
            _running = true;
            var generation = ++_generation;
            Device.StartTimer(_interval, () =>
            {
                // Returning false ends the Device timer. After Start, Stop, Start, the first timer
                // sees generation 2 instead of its own 1 and ends, so two timers never run
                // together.
                if (!_running || generation != _generation) return false;
                _callback();
                return true;
            });
        }

        public void Stop()
        {
            _running = false;
        }
    }
}
