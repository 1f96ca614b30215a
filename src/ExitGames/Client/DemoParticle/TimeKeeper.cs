/*
 * Paces periodic work. ShouldExecute is true while IsEnabled holds and either Interval
 * milliseconds have passed since the last Reset or it was forced true by its setter. Reset clears
 * the forced flag and restarts the wait.
 */
using System;

namespace ExitGames.Client.DemoParticle
{
    public class TimeKeeper
    {
        public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            get { return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval); }
            set { this.shouldExecute = value; }
        }

        private bool shouldExecute;
        private int lastExecutionTime = Environment.TickCount;

        public TimeKeeper(int interval)
        {
            IsEnabled = true;
            this.Interval = interval;
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
