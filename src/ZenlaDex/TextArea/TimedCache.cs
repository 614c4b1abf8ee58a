/*
 * Event-argument types for loaded patient, order and study data and for changed data, followed by
 * a string-keyed cache whose entries expire a fixed time after they were stored. Each write stamps
 * the entry with the current time plus the given span. A read after that time drops the entry and
 * returns null. Expired entries are removed lazily on read, or explicitly through Remove and
 * Clear.
 */
using System;
using System.Collections;

namespace ZenlaDex.TextArea
{
    #region Data Changed Event Args
    public class OrderLoadedEventArgs : EventArgs
    {
        public ZenlaDex.Clinical.Data.OrderInfo OrderInfo;

        public OrderLoadedEventArgs(ZenlaDex.Clinical.Data.OrderInfo orderInfo)
        {
            OrderInfo = orderInfo;
        }
    }

    public class PatientLoadedEventArgs : EventArgs
    {
        public ZenlaDex.Clinical.Data.Patient Patient;

        public PatientLoadedEventArgs(ZenlaDex.Clinical.Data.Patient patient)
        {
            Patient = patient;
        }
    }

    public class RelevantStudiesLoadedEventArgs : EventArgs
    {
        public ZenlaDex.Clinical.Data.StudyInfo[] RelevantStudies;

        public RelevantStudiesLoadedEventArgs(ZenlaDex.Clinical.Data.StudyInfo[] relevantStudies)
        {
            RelevantStudies = relevantStudies;
        }
    }

    public class StudyInfoLoadedEventArgs : EventArgs
    {
        public ZenlaDex.Clinical.Data.StudyInfo StudyInfo;

        public StudyInfoLoadedEventArgs(ZenlaDex.Clinical.Data.StudyInfo studyInfo)
        {
            StudyInfo = studyInfo;
        }
    }

    public class StudyInfoLoadFailedEventArgs : EventArgs
    {
        public string StudyUID;

        public StudyInfoLoadFailedEventArgs(string studyUID)
        {
            StudyUID = studyUID;
        }
    }

    public class StudiesForPatientLoadedEventArgs : EventArgs
    {
        public System.Collections.Generic.List<ZenlaDex.Ris.Framework.StudyListItem> StudiesForPatient;

        public StudiesForPatientLoadedEventArgs(System.Collections.Generic.List<ZenlaDex.Ris.Framework.StudyListItem> studiesForPatient)
        {
            StudiesForPatient = studiesForPatient;
        }
    }

    public class DataChangedEventArgs : EventArgs
    {
        public object DataObject;

        public DataChangedEventArgs(object dataObject)
        {
            DataObject = dataObject;
        }
    }
    #endregion

    public class TimedCache
    {
        private class Entry
        {
            public readonly DateTime ExpirationTime;
            public readonly object Data;

            public Entry(object data, DateTime expirationTime)
            {
                Data = data;
                ExpirationTime = expirationTime;
            }
        }

        /// <summary>
        /// Added to DateTime.Now on every write; reads do not push the expiration further out.
        /// </summary>
        private readonly TimeSpan _slidingExpiration;
        /// <summary>
        /// Non-generic Hashtable holding Entry objects; looking up a missing key yields null, which
        /// the indexer relies on.
        /// </summary>
        private readonly Hashtable _cache = new Hashtable();

        public TimedCache(TimeSpan slidingExpiration)
        {
            _slidingExpiration = slidingExpiration;
        }

        public object this[string key]
        {
            get
            {
                // A missing key and an expired entry both return null, so a stored null value
                // looks the same as an absent one.
                var entry = (Entry)_cache[key];
                if (entry != null)
                {
                    // Expiry uses local time; with a 5-minute span, a value stored at 10:00 is
                    // returned until just after 10:05 and is then removed on the next read.
                    if (DateTime.Now > entry.ExpirationTime)
                        _cache.Remove(key);
                    else
                        return entry.Data;
                }
                return null;
            }
            set
            {
                // Writing to an existing key replaces its entry and restarts its expiration.
                _cache[key] = new Entry(value, DateTime.Now + _slidingExpiration);
            }
        }

        public bool Contains(string key)
        {
            // Checks presence only, so an expired entry that has not been read yet still counts as
            // contained.
            return _cache.ContainsKey(key);
        }

        public void Remove(string key)
        {
            _cache.Remove(key);
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
