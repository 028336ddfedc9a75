using System;


namespace ExitGames.Client.DemoParticle
{
    /// <summary>
    /// Gives you support to execute something regularly - after a time interval passed.
    /// </summary>
    /// <remarks>
    /// An interval of 0 will result in a constant execution
    /// ShouldExecute must be checked in regular intervals to work.
    /// </remarks>
    public class TimeKeeper
    {
        private bool shouldExecute = false;
        /// <summary>
        /// Timing starts at construction, so the first execution is due one Interval after
        /// creation.
        /// </summary>
        private int lastExecutionTime = Environment.TickCount;

        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            this.Interval = interval;
        }

        /// <summary>After each interval in milliseconds, the ShouldExecute value gets true.</summary>
        public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>When Interval has passed, this value gets true. It stays true until Reset().</summary>
        public bool ShouldExecute
        {
            get
            {
                // A disabled keeper is never due. For example, with Interval 100 and the last
                // reset at tick 1000, it is due from tick 1101. An Interval of 0 is due once a
                // millisecond has passed.
                return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval);
            }
            set
            {
                // Setting true forces execution until Reset. Setting false does not cancel an
                // elapsed interval.
                this.shouldExecute = value;
            }
        }

        /// <summary>Resets the due-time to Interval-amount from now.</summary>
        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }

}
