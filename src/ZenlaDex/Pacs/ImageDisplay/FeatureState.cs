using System;
using System.Collections;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Holds the description and the per-screen states of a feature.
    /// </summary>
    public class FeatureState
    {
        private int m_featureId; // feature ID
        private string m_featureName; // feature name
        private int m_numberOfScreens; // total number of screens to use this feature
        private int m_numberOfStates; // total number of states supported by this feature
        private string m_shortText; // the string short label (identifier)
        private int m_featureGroupFlags; // flags that can be used when testing if a feature belongs to is included in groups

        private string m_accessFunction; // the name of the function that the Client calls to access this features, if this feauture is not for internal use
        private FeatureAccessMode m_accessMode; // USER if feature associated with user, STUDY is feature associated with study

        private ScreenFeatureState[] m_screenStates; // the state objects for each screen
        private FeatureStateInfo[] m_stateInfo; // state description objects

        private Hashtable m_customAttributes; // map of custom features

        //
        // Constructor and destructor
        //

        public FeatureState(int featureId, int numberOfScreens, int numberOfStates, string shortText,
                            int featureGroupFlags, string accessFunction, FeatureAccessMode accessMode,
                            string featureName)
        {
            m_featureId = featureId;
            m_featureName = featureName;
            m_numberOfScreens = numberOfScreens;
            m_numberOfStates = numberOfStates;
            m_shortText = shortText;
            m_featureGroupFlags = featureGroupFlags;
            
            m_accessFunction = accessFunction;
            m_accessMode = accessMode;

            // One state object per screen, each given its zero-based screen number. A screen count
            // of zero produces an empty array.
            m_screenStates = new ScreenFeatureState[m_numberOfScreens];
            for (int ii = 0; ii < m_numberOfScreens; ii++)
            {
                m_screenStates[ii] = new ScreenFeatureState(m_featureId, m_numberOfStates, ii);
            }

            // Descriptions start as null for every state and must be filled in through SetInfo
            // before GetInfo is called for that state.
            m_stateInfo = new FeatureStateInfo[m_numberOfStates];

            m_customAttributes = new Hashtable();
        }

        /// <summary>
        /// Returns the number of states supported by this feature.
        /// </summary>
        /// <value>Number of states</value>
        public int NumberOfStates
        {
            get
            {
                return m_numberOfStates;
            }
        }

        public int NumberOfScreens
        {
            get
            {
                return m_numberOfScreens;
            }
        }

        public string ShortText
        {
            get
            {
                return m_shortText;
            }
        }

        public int FeatureId
        {
            get
            {
                return m_featureId;
            }
        }

        public string FeatureName
        {
            get
            {
                return m_featureName;
            }
        }

        public int FeatureGroupFlags
        {
            get
            {
                return m_featureGroupFlags;
            }
        }

        public FeatureStateInfo GetInfo(int state)
        {
            // Only the upper bound is checked; a negative index throws the array's own
            // IndexOutOfRangeException.
            if (m_numberOfStates <= state)
            {
                throw new IndexOutOfRangeException(typeof(FeatureState).ToString());
            }
            FeatureStateInfo[] stateInfo = m_stateInfo;
            // A state with no description throws InvalidOperationException instead of returning
            // null.
            if (stateInfo[state] == null)
            {
                throw new InvalidOperationException(typeof(FeatureState).ToString());
            }
            return stateInfo[state];
        }

        public void SetInfo(int state, FeatureStateInfo info)
        {
            if (m_numberOfStates <= state)
            {
                throw new IndexOutOfRangeException(typeof(FeatureState).ToString());
            }
            m_stateInfo[state] = info;
        }

        public ScreenFeatureState GetStateForScreen(int screen)
        {
            // Negative screen numbers reach the array and fail there.
            if (m_numberOfScreens <= screen)
            {
                throw new IndexOutOfRangeException(typeof(FeatureState).ToString());
            }
            return m_screenStates[screen];
        }

        public void SetAttribute(string attrName, object attrValue)
        {
            // Hashtable.Add throws if the name is already present, so each attribute can be set
            // only once. Null names are rejected by Hashtable.
            m_customAttributes.Add(attrName, attrValue);
        }

        public object GetAttribute(string attrName)
        {
            // An unknown name returns null rather than throwing.
            return m_customAttributes[attrName];
        }

        public string AccessFunction
        {
            get { return m_accessFunction; }
        }

        public FeatureAccessMode AccessMode
        {
            get { return m_accessMode; }
        }
    }
}
