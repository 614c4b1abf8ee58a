using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    /// <summary>
    /// A state made of several states active at the same time; equality and hashing rely on the
    /// sorted names of these parts.
    /// </summary>
    [DebuggerStepThrough]
    internal abstract class ConcurrentState : AbstractApplicationState
    {
        protected AbstractApplicationState[] concurrentStates;

        protected ConcurrentState(AbstractContext context, params AbstractApplicationState[] concurrentstates)
            : base(context)
        {
            // Null is rejected, but an empty list is allowed and makes Enter and Exit do nothing.
            ArgumentValidation.ThrowIfNull("concurrentstates", concurrentstates);

            concurrentStates = concurrentstates;
        }

        public AbstractApplicationState[] ConcurrentStates
        {
            get { return concurrentStates; }
        }

        public override void Enter()
        {
            // With no previous state, all parts are entered.
            AbstractApplicationState[] states = new AbstractApplicationState[0];

            // entering a concurrent state
            // we must accept arrival from states
            // - which are all of our parallel states e.g. PreviousState == BasicPatientIdentified
            // - which contains all our parallel states e.g. PreviousState == PatientIdentified|Reporting
            // - or one of parallel states e.g. PreviousState == PatientIndentifying

            if (PreviousState != null)
            {
                // Parts already active in the previous state are not entered again, so only newly
                // reached parts run Enter.
                if (PreviousState is ConcurrentState)
                {
                    // everything on the state machine is ok.
                    // PreviousState contains all our parallel states
                    states = ((ConcurrentState)PreviousState).ConcurrentStates;
                }
                else
                {
                    // one or more of the parallel states was arrived
                    // the others will arrive later
                    // we run only arrive of for those parallel states
                    // who have just arrived

                    states = new AbstractApplicationState[] { PreviousState };
                }
            }

            // Contains uses Equals, so parts match by their ToString for concurrent parts and by
            // the part's own Equals otherwise.
            ArrayList previousStatesCollection = ArrayList.Adapter(states);

            foreach (AbstractApplicationState state in ConcurrentStates)
            {
                if (!previousStatesCollection.Contains(state))
                    state.Enter();
            }
        }

        /// <summary>
        /// Mirror of Enter: parts that stay active in the next state are not exited.
        /// </summary>
        public override void Exit()
        {
            AbstractApplicationState[] states = new AbstractApplicationState[0];

            // Exiting a concurrent state.
            // we must accept exit to states
            // - all of our parallel states are exited e.g. NextState == BasicPatientIdentified
            // - something which contains all our parallel states is entered e.g. NextState == PatientIdentified|Reporting
            // - one of parallel states  e.g. PreviousState == PatientIndentifying

            // note if the current state contains inner parallel states (as in the previous use case) 
            // they have already been exited by their own rules.

            if (NextState != null)
            {
                if (NextState is ConcurrentState)
                {
                    // everything on the state machine is ok.
                    // NextState contains all our parallel states
                    states = ((ConcurrentState)NextState).ConcurrentStates;
                }
                else
                {
                    // one or more of the parallel states was exited
                    // the others will exit later
                    // we run only exit for those parallel states
                    // which are exiting

                    states = new AbstractApplicationState[] { NextState };
                }
            }

            ArrayList newStatesCollection = ArrayList.Adapter(states);

            foreach (AbstractApplicationState state in ConcurrentStates)
            {
                if (!newStatesCollection.Contains(state))
                {
                    state.Exit();
                }
            }
        }

        /// <summary>
        /// Two concurrent states are equal when they have the same parts in any order, even across
        /// different subclasses.
        /// </summary>
        public override bool Equals(object anObject)
        {
            if (anObject == null)
                return false;

            return anObject.ToString() == this.ToString();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// The parts are sorted, so the order in which they were passed does not change the name;
        /// for example B and A give "A|B".
        /// </summary>
        public override string ToString()
        {
            if (concurrentStates == null)
            {
                return this.GetType().ToString();
            }

            StringBuilder builder = new StringBuilder();

            AbstractApplicationState[] states = new AbstractApplicationState[concurrentStates.Length];

            ConcurrentStates.CopyTo(states, 0);

            // Array.Sort needs every part to implement IComparable, or it throws.
            Array.Sort(states);

            foreach (AbstractApplicationState state in states)
            {
                builder.AppendFormat("{0}{1}", state, '|');
            }

            // Trim removes the trailing separator left by the loop.
            return builder.ToString().Trim('|');
        }
    }
}
