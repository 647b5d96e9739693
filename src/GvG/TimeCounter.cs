/*
 * Counts down to an absolute target time in milliseconds, measured against
 * TimeManager.CurrentTime, and splits what is left into hours, minutes and seconds each time
 * Update is polled. When the target passes, Update fires the registered callbacks once, drops them
 * and stops recomputing, so the left_* fields are not reset to zero.
 */
using UnityEngine;
using System;

namespace GvG
{
    public class TimeCounter
    {
        public int left_hour;
        public int left_min;
        public int left_sec;
        long time_destination;
        bool time_reached;

        private event System.Action eventTimeReached;

        /// <summary>
        /// Unlike Update, this is not clamped, so it turns negative once the target has passed.
        /// </summary>
        public long TotalMillisec
        {
            get { return time_destination - TimeManager.CurrentTime; }
        }

        public int TotalSeconds
        {
            get { return (int)(TotalMillisec / 1000); }
        }

        public TimeCounter(long time_destination)
        {
            time_reached = false;
            this.time_destination = time_destination;
        }

        public void AddTimeReachEvent(System.Action callback)
        {
            eventTimeReached += callback;
        }


        public void Update()
        {
            if (time_reached)
            {
                return;
            }

            long diff = time_destination - TimeManager.CurrentTime;
            if (diff <= 0)
            {
                diff = 0;
                time_reached = true;

                if (eventTimeReached != null)
                {
                    eventTimeReached();
                    eventTimeReached = null;
                }
            }

            if (!time_reached)
            {
                // TimeSpan.Hours leaves out whole days, so 25 hours left shows as left_hour 1.
                TimeSpan left_time = TimeSpan.FromMilliseconds(diff);

                left_hour = left_time.Hours;
                left_min = left_time.Minutes;
                left_sec = left_time.Seconds;
            }
        }

    }
}
