/*
 * Measures elapsed wall-clock time as milliseconds since midnight. Start records the current time
 * of day and clears the stop time, Stop records the end time, and GetTime returns the difference
 * in seconds as text. A stop time of 0 means the watch is still running, so GetTime then measures
 * up to the present. For example, starting at 10:00:00.250 and reading at 10:00:02.000 gives
 * "1.75".
 */
using System;

namespace Reporting
{
    public class StopWatch
    {
        #region Instance Variables
        private int _StartTime;
        private int _StopTime;
        #endregion

        #region Properties
        private int StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        private int StopTime
        {
            get
            {
                return _StopTime;
            }
            set
            {
                _StopTime = value;
            }
        }
        #endregion

        #region Constructors
        public StopWatch()
        {
            StartTime = 0;
            StopTime = 0;
        }
        #endregion

        #region Methods

        public void Start()
        {
            DateTime now = DateTime.Now;
            // For example, 01:02:03.004 becomes 3,600,000 + 120,000 + 3,000 + 4 = 3,723,004.
            StartTime = now.Hour * 60 * 60 * 1000 + now.Minute * 60 * 1000 + now.Second * 1000 + now.Millisecond;
            StopTime = 0;
        }


        public void Stop()
        {
            DateTime now = DateTime.Now;
            StopTime = now.Hour * 60 * 60 * 1000 + now.Minute * 60 * 1000 + now.Second * 1000 + now.Millisecond;
        }


        public void Reset()
        {
            StartTime = DateTime.Now.Millisecond;
            StopTime = DateTime.Now.Millisecond;
        }


        public string GetTime()
        {
            int iTimer;
            float iTemp;

            if (StopTime == 0)
            {
                DateTime now = DateTime.Now;
                iTimer = now.Hour * 60 * 60 * 1000 + now.Minute * 60 * 1000 + now.Second * 1000 + now.Millisecond;
                iTemp = (iTimer - StartTime) / 1000f;
            }
            else
            {
                iTemp = (StopTime - StartTime) / 1000f;
            }

            // float.ToString uses the current culture, so the decimal separator depends on
            // regional settings.
            return iTemp.ToString();
        }
        #endregion
    }
}
