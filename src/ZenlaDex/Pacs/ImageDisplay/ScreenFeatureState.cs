/*
 * Keeps one feature's enabled flag, visible flag and state index for one screen, and calls
 * FeatureStateChange when they change. Setters apply at once unless a batch is open.
 * BeginStateChange raises a static counter; while it is above zero, setters only write pending
 * copies and list the object in a static table. The EndStateChange that brings the counter back to
 * zero commits every listed object and calls its handler only if something differed. The counter
 * and table are static, so one batch spans every instance on every screen.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Handlers get no arguments, so they must read the new values from the instance they
    /// subscribed to.
    /// </summary>
    public delegate void FeatureStateChangeHandler();

    /// <summary>
    /// A ScreenFeatureState instance holds the state of a specific Feature on a specific screen.
    /// </summary>
    public class ScreenFeatureState
    {
        /// <summary>
        /// This is a public field, not an event, so = replaces all handlers. Handlers run
        /// synchronously, inside the setter or inside EndStateChange.
        /// </summary>
        public FeatureStateChangeHandler FeatureStateChange;

        private int m_featureId; // ID of the feature
        private int m_numberOfStates; // total number of states supported by this feature

        private int m_stateIndex; // index to the feature state information (zero-based index)
        private bool m_enabled; // access to this feature is enabled
        private int m_screenNumber; // screen number for this feature
        private bool m_visible; // feature visible on screen

        /// <summary>
        /// Outside a batch each applied change writes both the live and the pending copy, so at
        /// commit time a difference can come only from changes made inside the batch.
        /// </summary>
        private int m_pendingStateIndex; // the state index that will be committed if we are not in BeginStateChange / EndStateChange mode
        private bool m_pendingEnabled; // the enabled setting that will be committed if we are not in BeginStateChange / EndStateChange mode
        private bool m_pendingVisible; // the visible setting that will be committed if we are not in BeginStateChange / EndStateChange mode

        /// <summary>
        /// Nesting depth of open batches, kept between 0 and 2 by BeginStateChange and
        /// EndStateChange.
        /// </summary>
        private static int s_stateChangeInProgress = 0; // state change in progress flag
        /// <summary>
        /// Keyed by the instance itself; the class does not override Equals or GetHashCode, so keys
        /// compare by reference and each object is listed at most once per batch.
        /// </summary>
        private static Hashtable s_modifiedFeatures = new Hashtable(); // tracks all ScreenFeatureState objects that have been modified during BeginStateChange / EndStateChange mode

        //
        // Constructor and destructor
        //

        public ScreenFeatureState(int featureId, int numberOfStates, int screenNumber)
        {
            m_featureId      = featureId;
            m_numberOfStates = numberOfStates;
            m_stateIndex     = 0;
            // A new state starts disabled and visible, at index 0; the pending copies start equal
            // to these values.
            m_enabled        = false;
            m_screenNumber   = screenNumber;
            m_visible        = true;
            m_pendingVisible = true;
        }

        //
        // Accessor methods
        //

        public bool Enabled
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_enabled;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Inside a batch the value is stored even when it equals the current one, because
                // the commit compares it later.
                if (s_stateChangeInProgress != 0)
                {
                    m_pendingEnabled = value;
                    if (!s_modifiedFeatures.ContainsKey(this))
                    {
                        s_modifiedFeatures.Add(this, this);
                    }
                }
                else
                {
                    // Outside a batch only a real change fires the handler; assigning the current
                    // value does nothing.
                    if (m_enabled != value)
                    {
                        m_enabled        = value;
                        m_pendingEnabled = value;
                        // Reads the delegate once into a local, so the null check and the call use
                        // the same value.
                        FeatureStateChangeHandler eFeatureStateChange = this.FeatureStateChange;
                        if (eFeatureStateChange != null)
                        {
                            eFeatureStateChange();
                        }
                    }
                }
            }
        }

        public bool Visible
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_visible;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Follows the same batch and immediate rules as Enabled.
                if (s_stateChangeInProgress != 0)
                {
                    m_pendingVisible = value;
                    if (!s_modifiedFeatures.ContainsKey(this))
                    {
                        s_modifiedFeatures.Add(this, this);
                    }
                }
                else
                {
                    if (m_visible != value)
                    {
                        m_visible        = value;
                        m_pendingVisible = value;
                        FeatureStateChangeHandler eFeatureStateChange = this.FeatureStateChange;
                        if (eFeatureStateChange != null)
                        {
                            eFeatureStateChange();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the screen number that is associated with this state.
        /// </summary>
        /// <value>number of this screen</value>
        public int ScreenNumber
        {
            get
            {
                return m_screenNumber;
            }
        }


        public int StateIndex
        {
            get
            {
                return m_stateIndex;
            }
            set
            {
                // Values at or above the state count, and -1, are ignored without error. For
                // example, with 3 states, 3 is dropped and 2 is stored.
                if (value < m_numberOfStates && value != -1)
                {
                    if (s_stateChangeInProgress != 0)
                    {
                        m_pendingStateIndex = value;
                        if (!s_modifiedFeatures.ContainsKey(this))
                        {
                            s_modifiedFeatures.Add(this, this);
                        }
                    }
                    else
                    {
                        if (m_stateIndex != value)
                        {
                            m_stateIndex = value;
                            m_pendingStateIndex = value;
                            // Unlike the two flags, this path calls the handler through
                            // fireStateChange.
                            this.fireStateChange();
                        }
                    }
                }
            }
        }

        public int FeatureId
        {
            get
            {
                return m_featureId;
            }
        }

        /// <summary>
        /// Steps through the states and wraps: with 3 states, 0 goes to 1, then 2, then back to 0.
        /// It reads the live index, not the pending one, so two calls inside one batch both start
        /// from the committed value: from 0, both leave pending at 1.
        /// </summary>
        public void AdvanceState()
        {
            int nextState = m_stateIndex + 1;

            if (nextState < m_numberOfStates)
            {
                StateIndex = nextState;
            }
            else
            {
                // With zero states this 0 is also rejected by the StateIndex check, so nothing
                // changes.
                StateIndex = 0;
            }
        }

        /// <summary>
        /// The display's names: SetState is set_state; state sets the enabled flag alone.
        /// </summary>
        public void SetState(bool enabled, bool visible) { set_state(enabled, visible); }
        public bool state { set { Enabled = value; } }

        /// <summary>
        /// Sets both flags in one step, so a change to both gives one handler call instead of two.
        /// </summary>
        public void set_state([MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            if (s_stateChangeInProgress != 0)
            {
                m_pendingVisible = visible;
                m_pendingEnabled = enabled;
                if (!s_modifiedFeatures.ContainsKey(this))
                {
                    s_modifiedFeatures.Add(this, this);
                }
            }
            else
            {
                // One call fires if either flag differs; both flags are written either way.
                if (m_enabled != enabled || m_visible != visible)
                {
                    m_enabled        = enabled;
                    m_visible        = visible;
                    m_pendingEnabled = enabled;
                    m_pendingVisible = visible;
                    FeatureStateChangeHandler eFeatureStateChange = this.FeatureStateChange;
                    if (eFeatureStateChange != null)
                    {
                        eFeatureStateChange();
                    }
                }
            }
        }

        /// <summary>
        /// Depth is capped at 2. After three Begins the counter is still 2, so the second End, not
        /// the third, reaches zero and commits.
        /// </summary>
        public static void BeginStateChange()
        {
            s_stateChangeInProgress = s_stateChangeInProgress + 1;
            if (s_stateChangeInProgress > 2)
            {
                s_stateChangeInProgress = 2;
            }
        }

        public static void EndStateChange()
        {
            // An extra End is clamped to 0 and runs the commit again; outside a batch the table is
            // empty, so nothing fires.
            s_stateChangeInProgress = s_stateChangeInProgress - 1;
            if (s_stateChangeInProgress<0)
            {
                s_stateChangeInProgress=0;
            }
            if (s_stateChangeInProgress == 0)
            {
                // The table is copied and cleared before any handler runs. A handler that changes
                // a state then applies it at once, or starts a new batch with an empty table,
                // without altering the collection being enumerated, which Hashtable would reject
                // with an exception.
                Hashtable orig = (Hashtable) s_modifiedFeatures.Clone(); 
                s_modifiedFeatures.Clear();
                // Handlers run in hash table order, not in the order the objects were changed.
                IEnumerator featEnum = orig.Values.GetEnumerator();
                if (featEnum.MoveNext())
                {
                    do
                    {
                        ScreenFeatureState featureState = (ScreenFeatureState) featEnum.Current;
                        bool pendEnabled = featureState.m_pendingEnabled;
                        // An object changed and changed back within the batch, such as false to
                        // true to false, fires nothing.
                        if ((featureState.m_enabled != pendEnabled) || (featureState.m_visible != featureState.m_pendingVisible) || (featureState.m_stateIndex != featureState.m_pendingStateIndex))
                        {
                            featureState.m_enabled      = pendEnabled;
                            featureState.m_visible      = featureState.m_pendingVisible;
                            // All three values are committed together, and one handler call covers
                            // any number of changed values.
                            featureState.m_stateIndex   = featureState.m_pendingStateIndex;
                            FeatureStateChangeHandler eFeatureStateChange = featureState.FeatureStateChange;
                            if (eFeatureStateChange != null)
                            {
                                eFeatureStateChange();
                            }
                        }
                    } while (featEnum.MoveNext());
                }
                orig.Clear();
            }
        }

        //
        // Private methods
        //

        private void ApplyStateChanges()
        {
            bool pendEnabled = m_pendingEnabled;
            if ((m_enabled != pendEnabled) || (m_visible != m_pendingVisible) || (m_stateIndex != m_pendingStateIndex))
            {
                m_enabled    = pendEnabled;
                m_visible    = m_pendingVisible;
                m_stateIndex = m_pendingStateIndex;
                FeatureStateChangeHandler eFeatureStateChange = this.FeatureStateChange;
                if (eFeatureStateChange != null)
                {
                    eFeatureStateChange();
                }
            }
        }

        /// <summary>
        /// Used by the StateIndex setter; the Enabled, Visible and set_state paths inline the same
        /// steps.
        /// </summary>
        private void fireStateChange()
        {
            FeatureStateChangeHandler eFeatureStateChange = this.FeatureStateChange;
            if (eFeatureStateChange != null)
            {
                eFeatureStateChange();
            }
        }
    }
}
