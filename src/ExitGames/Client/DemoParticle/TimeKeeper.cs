namespace ExitGames.Client.DemoParticle
{
    /// <summary>Simple time keeper for executing code in defined intervals only.</summary>
    public class TimeKeeper
    {
        /// <summary>The time when the last execution happened.</summary>
        private int lastExecutionTime = System.Environment.TickCount;

        /// <summary>External switch for ShouldExecute in case some situation must force execution.</summary>
        private bool shouldExecute;

        /// <summary>Time Keeper for executing actions at certain intervals.</summary>
        /// <param name="interval">Time (ms) between any executions.</param>
        public TimeKeeper(int interval)
        {
            this.IsEnabled = true;
            // Milliseconds; the field initializer stamps creation time, so the first true comes
            // Interval ms after construction.
            this.Interval = interval;
        }

        /// <summary>Milliseconds of delay between all executions.</summary>
        public int Interval { get; set; }

        /// <summary>Defines if this instance returns true or false for ShouldExecute. It is true by default.</summary>
        public bool IsEnabled { get; set; }

        /// <summary>Returns true after Interval ms have passed since the last execution.</summary>
        /// <remarks>Remember to call Reset() to indicate an executed action.</remarks>
        public bool ShouldExecute
        {
            get
            {
                // Strictly greater: exactly Interval ms still gives false. Example: Interval 100,
                // last 1000, now 1101 gives 101, true. Unchecked int subtraction keeps the
                // difference right across TickCount wraparound.
                return this.IsEnabled && (this.shouldExecute || (System.Environment.TickCount - this.lastExecutionTime) > this.Interval);
            }

            // you might want to force the "return true" until reset is called
            set
            {
                // Setting true forces true while enabled, until Reset clears it.
                this.shouldExecute = value;
            }
        }

        /// <summary>Resets this instance, which means it returns false for ShouldExecute until Interval ms pass again.</summary>
        public void Reset()
        {
            this.shouldExecute = false;
            // Clears any forced execution and restarts the interval from now.
            this.lastExecutionTime = System.Environment.TickCount;
        }
    }
}
