using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Diagnostics;

namespace ZenlaDex
{
    /// <summary>
    /// This class provides a high resolution timer for benchmarking.
    /// 
    /// The API is similar to Stopwatch, however there are some small
    /// differences.
    /// </summary>
    /// <remarks>
    /// [PInvoke Calls]
    /// QueryPerformanceCounter() and
    /// QueryPerformanceFrequency() are used to make native
    /// calls to the high performance timer.
    /// </remarks>
    [Serializable]
    public class StopWatch
    {
        [Serializable]
        public class Statistics
        {
            private double n;
            private double sumOfX;
            private double sumOfXSquared;

            public Statistics()
            {
                Clear();
            }

            /// <summary>
            /// Record the "sample" aka "duration" or "latency" in "ticks"
            /// and the number of iterations "iterations" the duration was
            /// recorded across.
            /// </summary>
            public void Record(Double x, Double iterations)
            {
                // n counts iterations, not calls, so one Record over 10 inner loops adds 10 to n.
                n += iterations;
                sumOfX += x;
                var mean = x / iterations;
                // Each call stores the per-iteration mean squared, weighted by the iteration
                // count. For example, x = 100 over 4 iterations adds 4 * 25 * 25 = 2500. Spread
                // inside one batch is therefore not captured.
                sumOfXSquared += iterations * mean * mean;
            }

            /// <summary>
            /// Clears statistics recorded by the analyzing stopwatch
            /// </summary>
            public void Clear()
            {
                n = 0;
                sumOfX = 0;
                sumOfXSquared = 0;
            }

            /// <summary>
            /// Returns the number of recorded iterations
            /// </summary>
            [XmlAttribute("n")]
            public Int64 N
            {
                // Truncates toward zero, and the setter stores the whole value back into the
                // double.
                get { return (Int64) n; }
                set { n = value; }
            }

            /// <summary>
            /// returns the sum of all x
            /// </summary>
            [XmlAttribute("sumOfX")]
            public Double SumOfX
            {
                get { return sumOfX; }
                set { sumOfX = value; }
            }


            /// <summary>
            /// Returns the sum of all x squared
            /// </summary>
            [XmlAttribute("sumOfXSquared")]
            public Double SumOfXSquared
            {
                get { return sumOfXSquared; }
                set { sumOfXSquared = value; }
            }


            /// <summary>
            /// Returns the average
            /// </summary>
            [XmlAttribute("average")]
            public Double Average
            {
                // With no recorded iterations n is zero, so this divides by zero and yields NaN
                // rather than throwing.
                get { return sumOfX / n; }
                // Derived from the sums, so it is ignored on deserialization and only carried for
                // XML output.
                set
                {
                    //nada
                }
            }

            /// <summary>
            /// Returns the sample variance
            /// </summary>
            [XmlIgnore]
            public Double Variance
            {
                get
                {
                    if (n > 1)
                        return (sumOfXSquared + (-sumOfX * sumOfX / n))/(n - 1);
                    
                    //variance of one or no values is 0 - no spread around the mean
                    return 0;
                }
                set { }
            }

    

            /// <summary>
            /// Returns the standard deviation
            /// </summary>
            [XmlAttribute("standardDeviation")]
            public Double StandardDeviation
            {
                get
                {
                    var standardDeviation = 0.0;
                    // Guards the square root only for empty stats, since Variance already returns
                    // 0 for n <= 1.
                    if(n>0)
                        standardDeviation = Math.Sqrt(Variance);
                    return standardDeviation;
                }
                set
                {
                    //nada.
                }
            }

            public static Statistics operator +(Statistics stats1, Statistics stats2)
            {
                // Sums are additive, so merging totals gives the same result as recording every
                // sample into one instance.
                return new Statistics()
                           {
                               n= stats1.n + stats2.n,
                               sumOfX = stats1.sumOfX + stats2.sumOfX,
                               sumOfXSquared = stats1.sumOfXSquared + stats2.sumOfXSquared
                           };
            }
        }

        [Serializable]
        public class ConfidenceInterval
        {
            private Int32 percentile;
            private Double low;
            private Double high;

            public ConfidenceInterval()
            {
                percentile = default(Int32);
                low = default(Double);
                high = default(Double);
            }

            /// <summary>
            /// Percentile of confidence interval
            /// </summary>
            [XmlAttribute("percentile")]
            public Int32 Percentile
            {
                get { return percentile; }
                set { percentile = value; }
            }


            /// <summary>
            /// Lower bound of confidence interval
            /// </summary>
            [XmlAttribute("low")]
            public Double Low
            {
                get { return low; }
                set { low = value; }
            }

            /// <summary>
            /// Upper bound of confidence interval
            /// </summary>
            [XmlAttribute("high")]
            public Double High
            {
                get { return high; }
                set { high = value; }
            }

        }

        long last;              // last reading
        long duration;          // total time elapsed between Start()-Stop()
        long frequency;         // CPU ticks per second
        Statistics stats;       // records the duration - standard deviation, variance, etc...
        long innerLoopCount;     // adjusts the statistics based on the inner loop

        /// <summary>
        /// Obtains the current value of the performance counter.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        /// <summary>
        /// Obtains the performance timer frequency (CPU ticks per second).
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

       
        /// <summary>
        /// StopWatch constructor.
        /// </summary>
        /// <remarks>
        /// Call Start() to begin timing.
        /// </remarks>
        public StopWatch()
        {
            
            stats = new Statistics();
            // Defaults to one iteration per sample until InnerLoopCount is set.
            innerLoopCount = 1;

            // A failed frequency query would leave frequency at zero, and CurrentTicks would
            // divide by it.
            if (!QueryPerformanceFrequency(out frequency))
                throw new Win32Exception();

            Reset();
        }

        /// <summary>
        /// This function starts timing.  The system counter is read and the
        /// last reading is recorded in clockticks.  To reset the reading to
        /// zero after each Start(), call the Reset() or construct the object
        /// a second time and call Start(),
        /// </summary>
        public void Start()
        {
            last = CurrentTicks;

        }
             
        /// <summary>
        /// This functions stops timing.  Stop() reads the system counter and 
        /// computes the duration in clockticks that has
        /// elapsed since the system was last read by a Start() or Stop()
        /// call.
        /// </summary>
        public void Stop()
        {
            long temp = CurrentTicks;

            // Adds to duration instead of replacing it, so several Start/Stop pairs between
            // Iterate calls add up to one sample.
            duration += temp - last;
            last = temp;
        }

        #region Public Functions

        /// <summary>
        /// Resets the stopwatch to zero
        /// </summary>
        public void Reset()
        {
            // innerLoopCount and frequency are kept across Reset, so only the timing state and
            // statistics restart.
            last = 0;
            duration = 0;
            stats.Clear();
        }

        public void Iterate()
        {
            // Each Iterate records whatever accumulated since the last one, then starts the next
            // sample at zero.
            var x = duration;
            stats.Record(x, innerLoopCount);
            duration = 0;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Property access to elapsed time between Start() and Stop().
        /// </summary>
        [XmlIgnore]
        public TimeSpan AverageDuration
        {
            get
            {
                //there is no "mean" because none of the start/stop blocks were
                //recorded via the iterate function
                if (stats.N == 0)
                {
                    // With no recorded iteration, a zero duration is taken to mean Stop was never
                    // called, so the open Start is closed first. A Start with no Stop therefore
                    // reads the elapsed time up to this getter.
                    if(duration==0) //stop hasn't been called
                        Stop();       //if stop has been called, _duration wouldn't be zero
                    // Reading the property records the pending duration, which changes N and
                    // clears duration as a side effect.
                    Iterate();      
                }
                    
                return new TimeSpan((long)stats.Average);
            }
            set
            {
                
            }
        } // Duration

        [XmlAttribute("average")]
        public double AverageDurationSeconds
        {
            get
            {
                return AverageDuration.TotalSeconds;
            }
            set
            {
                //nada
            }
        }

        [XmlIgnore]
        public TimeSpan TotalDuration
        {
            get
            {
                //there is no "mean" because none of the start/stop blocks were
                //recorded via the iterate function
                if (stats.N == 0)
                {
                    if (duration == 0) //stop hasn't been called
                        Stop();       //if stop has been called, _duration wouldn't be zero
                    // Same lazy recording as AverageDuration, so reading either property first
                    // fixes the result for both.
                    Iterate();
                }

                // SumOfX is already in TimeSpan ticks because every recorded duration came from
                // CurrentTicks.
                return new TimeSpan((long)stats.SumOfX);
            }
            set
            {

            }
        }

        [XmlAttribute("totalDuration")]
        public double TotalDurationSeconds
        {
            get
            {
                return TotalDuration.TotalSeconds;
            }
            set
            {
                //nada
            }
        }

        [XmlAttribute("iterations")]
        public Int64 IterationCount
        {
            get
            {
                return stats.N;
            }
            set
            {
                //nada
            }
        }

        [XmlIgnore]
        public Int64 InnerLoopCount
        {
            get { return innerLoopCount; }
            set { innerLoopCount = value; }
        }
        

        [XmlIgnore]
        public Double SampleSum
        {
            get { return stats.SumOfX; }
            set
            {
                // nada
            }
        }
        
        [XmlIgnore]
        public Double SampleSumOfSquares
        {
            get { return stats.SumOfXSquared; }
            set
            {
                // nada
            }
        }
        

        [XmlIgnore]
        public Double SampleVariance
        {
            get { return stats.Variance; }
            set
            {
                // nada
            }
        }

        [XmlIgnore]
        public Double SampleStandardDeviation
        {
            get { return stats.StandardDeviation; }
            set
            {
                //nada
            }
        }

        [XmlIgnore]
        public TimeSpan[] Sample95ConfidenceInterval
        {
            get
            {
                // 1.96 standard deviations gives the two-sided 95% range under a normal
                // distribution. The value stays in TimeSpan ticks.
                var standardDeviation = new TimeSpan((long)(SampleStandardDeviation * 1.96));
                var durations = new[] {AverageDuration - standardDeviation, AverageDuration + standardDeviation};

                // A latency below zero is meaningless, so the lower bound is clamped.
                if (durations[0] < TimeSpan.Zero)
                    durations[0] = TimeSpan.Zero;

                return durations;
            }
            set
            {
                //nada
            }
        }

        public ConfidenceInterval Range95CI
        {
            get
            {
                // Unlike AverageDuration, this reads stats directly and never records a pending
                // duration. With no iterations it gives NaN bounds.
                var mean = stats.Average;
                // 1E7 TimeSpan ticks make one second, so the half-width here is in seconds.
                var standardDeviation = stats.StandardDeviation * 1.96 / 1E7;

                //convert the average to seconds
                mean = (mean / 1E7);

                //create an interval
                var interval = new ConfidenceInterval {Percentile = 95,
                                                       Low = mean - standardDeviation,
                                                       High = mean + standardDeviation};
                
                //make sure the low is at least 0
                //it doesn't really make sense to have latency <0
                if(interval.Low<0)
                    interval.Low=0;

                //return the range with respect to seconds
                return interval;
            }
            set
            {
                //nada
            }
        }
  
        [XmlIgnore]
        public Int64 CurrentTicks
        {
            get
            {
                var temp = 0L;
                QueryPerformanceCounter(out temp);

                //convert to measure in standard "DateTime - Ticks"
                temp = (temp / frequency) * 10000000L + (temp % frequency) * 10000000L / frequency;
                
                return temp;
            }
            set
            {
                //nada
            }
        }

        public Statistics Stats
        {
            get { return stats; }
            set
            {
                //nada
            }
        }

        #endregion

        public static StopWatch operator +(StopWatch time1, StopWatch time2)
        {
            // Only the statistics are combined. The result starts with innerLoopCount 1, a fresh
            // frequency and zero duration.
            return new StopWatch { stats = time1.stats + time2.stats};
        }

    } // class StopWatch
}// namespace
