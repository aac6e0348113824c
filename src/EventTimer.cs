/*
 * Wraps System.Timers.Timer to count fixed-interval ticks and, in countdown mode, to stop and
 * report completion once a set duration has passed. Each Elapsed event goes to OnTick, which
 * advances the tick count and the derived durations, then raises Tick, or CountDownCompleted on
 * the last countdown tick. Start reapplies the interval and resumes without clearing counts, so
 * Pause followed by Continue carries on, while ReStart zeroes the counts first. Handlers run on a
 * thread-pool thread, not the UI thread. FormatDuration turns seconds into compact or spelled-out
 * text.
 */
using System;

namespace BelroDex
{
    public class EventTimer
    {
        public enum States { NotStarted = 0, Started, Stopped, Paused }
        public enum Modes { CountDown = 0, Tick }

        public delegate void TickHandler();
        public delegate void CountDownCompletedHandler();

        public event TickHandler Tick;
        public event CountDownCompletedHandler CountDownCompleted;

        States State;
        System.Timers.Timer Clock;

        public States Status { get { return State; } }
        public Modes Mode { get; private set; }

        public double TickIntervalInSeconds { get; set; } = 1; //1 second by default
        public double TickCount { get; private set; }
        public double TickDurationInSeconds { get; private set; }

        public long CountDownDurationInSeconds { get; set; } = 10; //10 second by default
        public long CountDownElapsedInSeconds { get; private set; }
        public long CountDownRemainingInSeconds { get; private set; }


        /// <summary>
        /// Mode is not set here, so it keeps the enum default, CountDown (value 0), with a 10 s
        /// duration and a 1 s interval.
        /// </summary>
        public EventTimer()
        {
            Clock = new System.Timers.Timer();
            Clock.Enabled = false;
            Clock.Interval = ToMilliseconds(TickIntervalInSeconds);
            Clock.Elapsed += OnTick;
        }
        public EventTimer(double TickIntervalInSeconds, bool StartTimerNow = false)
        {
            this.Mode = Modes.Tick;
            this.TickIntervalInSeconds = TickIntervalInSeconds;
            TickCount = 0;
            TickDurationInSeconds = 0;
            CountDownDurationInSeconds = 0;
            CountDownElapsedInSeconds = 0;
            CountDownRemainingInSeconds = 0;

            Clock = new System.Timers.Timer();
            Clock.Enabled = false;
            Clock.Interval = ToMilliseconds(TickIntervalInSeconds);
            Clock.Elapsed += OnTick;

            if (StartTimerNow) Start();
        }
        /// <summary>
        /// Overload taking a long duration: new EventTimer(30) binds here as a 30 s countdown,
        /// because int converts better to long than to double, while new EventTimer(30.0) binds to
        /// the tick constructor.
        /// </summary>
        public EventTimer(long CountDownDurationInSeconds, double TickIntervalInSeconds = 1, bool StartTimerNow = false)
        {
            this.Mode = Modes.CountDown;
            this.TickIntervalInSeconds = TickIntervalInSeconds;
            TickCount = 0;
            TickDurationInSeconds = 0;
            this.CountDownDurationInSeconds = CountDownDurationInSeconds;
            CountDownElapsedInSeconds = 0;
            CountDownRemainingInSeconds = 0;

            Clock = new System.Timers.Timer();
            Clock.Enabled = false;
            Clock.Interval = ToMilliseconds(TickIntervalInSeconds);
            Clock.Elapsed += OnTick;

            if (StartTimerNow) Start();
        }

        public EventTimer(Modes Mode, TickHandler Tick = null, double TickIntervalInSeconds = 1, CountDownCompletedHandler CountDownCompleted = null, long CountDownDurationInSeconds = 10, bool StartTimerNow = false)
        {
            this.Mode = Mode;
            this.TickIntervalInSeconds = TickIntervalInSeconds;
            TickCount = 0;
            TickDurationInSeconds = 0;
            this.CountDownDurationInSeconds = CountDownDurationInSeconds;
            CountDownElapsedInSeconds = 0;
            CountDownRemainingInSeconds = 0;

            this.Tick = Tick;
            this.CountDownCompleted = CountDownCompleted;

            Clock = new System.Timers.Timer();
            Clock.Enabled = false;
            Clock.Interval = ToMilliseconds(TickIntervalInSeconds);
            Clock.Elapsed += OnTick;

            if (StartTimerNow) Start();
        }

        /// <summary>
        /// Reads TickIntervalInSeconds again, so a changed interval applies from the next start;
        /// counts are kept.
        /// </summary>
        public void Start()
        {
            State = States.Started;

            Clock.Interval = ToMilliseconds(TickIntervalInSeconds);
            Clock.Enabled = true;
            Clock.Start();
        }

        public void ReStart()
        {
            TickCount = 0;
            TickDurationInSeconds = 0;
            CountDownElapsedInSeconds = 0;
            CountDownRemainingInSeconds = 0;

            Start();
        }

        /// <summary>
        /// Stop sets Stopped first, and the state is then overwritten with Paused; counts are kept
        /// for Continue.
        /// </summary>
        public void Pause()
        {
            Stop();
            State = States.Paused;
        }

        public void Continue()
        {
            Start();
        }

        public void Stop()
        {
            State = States.Stopped;

            Clock.Stop();
            Clock.Enabled = false;
        }

        public string RunningTime(bool Verbose = false, bool HideZeroHours = true)
        {
            return FormatDuration(TickDurationInSeconds, Verbose, HideZeroHours);
        }

        public string TimeLeft(bool Verbose = false, bool HideZeroHours = true)
        {
            // Before the first tick CountDownRemainingInSeconds is still 0, so the full duration
            // is shown: a 90 s countdown reads "01:30". In Tick mode the value is always 0, which
            // reads "00:00".
            return FormatDuration(Mode == Modes.CountDown ? (TickCount == 0 ? CountDownDurationInSeconds : CountDownRemainingInSeconds) : 0, Verbose, HideZeroHours);
        }


        /// <summary>
        /// Advances the counts on each Elapsed event, with elapsed time truncated to whole seconds.
        /// With a 0.5 s interval and a 2 s countdown, tick 1 gives 0.5 s, elapsed 0 and remaining
        /// 2. Tick 4 gives 2.0 s and remaining 0, so the timer stops and CountDownCompleted fires
        /// instead of Tick. Stop runs before the completion handler, so that handler can call
        /// ReStart.
        /// </summary>
        private void OnTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            TickCount += 1;
            TickDurationInSeconds = TickCount * TickIntervalInSeconds;

            if (Mode == Modes.CountDown)
            {
                CountDownElapsedInSeconds = (long)TickDurationInSeconds;
                CountDownRemainingInSeconds = CountDownDurationInSeconds - CountDownElapsedInSeconds;

                if (CountDownRemainingInSeconds <= 0)
                {
                    Stop();

                    CountDownElapsedInSeconds = CountDownDurationInSeconds;
                    CountDownRemainingInSeconds = 0;

                    if (CountDownCompleted != null) CountDownCompleted();
                }
                else
                {
                    if (Tick != null) Tick();
                }
            }
            else
            {
                if (Tick != null) Tick();
            }
        }

        //https://www.codeproject.com/Questions/292345/Best-Way-for-Convert-Seconds-to-Minutes-Hours-in-C
        public static string FormatDuration(double DurationInSeconds, bool Verbose = false, bool HideZeroHours = true)
        {
            // Truncates to whole seconds. TotalHours counts days too, so 90000 s gives 25 hours.
            TimeSpan t = new TimeSpan(0, 0, (int)DurationInSeconds);

            if (Verbose)
            {
                // Verbose form: 3660 gives "1 hour, 1 minute", 7200 gives "2 hours" and 0 gives "0
                // seconds". Seconds are dropped once minutes or hours are present.
                if ((int)t.TotalHours > 0)
                    return (int)t.TotalHours + ((int)t.TotalHours > 1 ? " hours" : " hour") + (t.Minutes == 0 ? "" : ", " + t.Minutes + (t.Minutes > 1 ? " minutes" : " minute"));
                else if (t.Minutes > 0)
                    return t.Minutes + (t.Minutes > 1 ? " minutes" : " minute");
                else
                    return t.Seconds + (t.Seconds == 1 ? " second" : " seconds");
            }
            else
            {
                // Compact form pads each part to two digits, so 3725 gives "01:02:05"; with
                // HideZeroHours, 125 gives "02:05".
                string HH = ((int)t.TotalHours < 10 ? "0" : "") + ((int)t.TotalHours).ToString();
                string mm = (t.Minutes < 10 ? "0" : "") + t.Minutes.ToString();
                string ss = (t.Seconds < 10 ? "0" : "") + t.Seconds.ToString();

                return (HideZeroHours && HH == "00" ? "" : HH + ":") + mm + ":" + ss;
            }
        }

        //http://www.metricconversion.us/time/covert_hour_to_minute.htm
        public static double ToMinutes(double Hours)
        {
            return Hours * 60.0;
        }

        //http://www.metricconversion.us/time/covert_minute_to_second.htm
        public static double ToSeconds(double Minutes)
        {
            return Minutes * 60.0;
        }

        //http://www.metricconversion.us/time/covert_second_to_millisecond.htm
        public static double ToMilliseconds(double Seconds)
        {
            // Used for Timer.Interval, which is in milliseconds: 1.5 s gives 1500.
            return Seconds * 1000.0;
        }
    }
}
