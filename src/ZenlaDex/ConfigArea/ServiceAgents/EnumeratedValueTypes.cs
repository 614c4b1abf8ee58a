namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// A collection of classes defining the information required to access the several enumerated value
    /// lists supported by the web service tier and the accessor object for each value.
    /// </summary>
    public class EnumeratedValueTypes
    {
        /// <summary>
        /// Modality enumerated value accessor
        /// </summary>
        /// <returns>Singleton instance of Modality Enumerated value accessor</returns>
        public static IEnumeratedValueType Modality { get { return ModalityType.GetInstance(); } }

        /// <summary>
        /// Specialty enumerated value accessor
        /// </summary>
        /// <returns>Singleton instance of Specialty Enumerated value accessor</returns>
        public static IEnumeratedValueType Specialty { get { return SpecialtyType.GetInstance(); } }

        /// <summary>
        /// describes how to fetch a list of Modality
        /// </summary>
        class ModalityType : IEnumeratedValueType
        {
            /// <summary>
            /// Kept private with a private constructor so the Modality accessor always hands out
            /// this one shared object.
            /// </summary>
            private static ModalityType instance;
            private ModalityType()
            {
            }
            public static ModalityType GetInstance()
            {
                // The instance is created lazily on first access with no lock, so two threads
                // arriving together can each build one; this is harmless only because the type
                // holds no state.
                if (instance == null)
                {
                    instance = new ModalityType();
                }
                return instance;
            }

            #region IEnumeratedValueType Members

            public string AttributeClass
            {
                get { return "study"; }
            }

            public string AttributeName
            {
                get { return "modality"; }
            }

            public string CacheKey
            {
                // Cache key must stay distinct from every other list's key, otherwise two lists
                // would overwrite each other's cached values.
                get { return "Modality"; }
            }

            public bool AsynchronousFetch
            {
                get { return false; }
            }

            public int ExpireCacheInHours
            {
                // Only meaningful while Cacheable returns true; a cached modality list is kept for
                // 4 hours, so server-side changes can take that long to appear.
                get { return 4; }
            }

            public bool Cacheable
            {
                get { return true; }
            }

            #endregion
        }

        class SpecialtyType : IEnumeratedValueType
        {
            private static SpecialtyType instance;
            private SpecialtyType()
            {
            }
            public static SpecialtyType GetInstance()
            {
                // Same unlocked lazy creation as the modality accessor; concurrent first calls may
                // build two stateless instances.
                if (instance == null)
                {
                    instance = new SpecialtyType();
                }
                return instance;
            }
            #region IEnumeratedValueType Members

            public string AttributeClass
            {
                get { return "study"; }
            }

            public string AttributeName
            {
                get { return "specialty"; }
            }

            public string CacheKey
            {
                // Differs from the modality key only by value, so both lists can share one cache.
                get { return "Specialty"; }
            }

            public bool AsynchronousFetch
            {
                get { return false; }
            }

            public int ExpireCacheInHours
            {
                get { return 4; }
            }

            public bool Cacheable
            {
                get { return true; }
            }
            #endregion
        }
    }
}
