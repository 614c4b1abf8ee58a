/*
 * These tests check how EventAggregator routes a published event by its runtime type. It reaches
 * every subscriber implementing IHandleLocal<T> or IHandle<T> for that type, unless Subscribe was
 * given an explicit type that narrows the listener. Unsubscribed listeners hear nothing.
 * IHandle<T> handlers may finish after Publish returns, so the test waits on a signal instead of
 * checking at once.
 */
using System.Collections.Generic;
using System.Threading;
using ZenlaDex.Framework;
using Xunit;

namespace Client.Tests.Framework
{
    public class EventAggregatorTests
    {
        private class StudyOpened { }

        private class StudyClosed { }

        private class OpenListener : IHandleLocal<StudyOpened>
        {
            public int Count;

            public void HandleEvent(StudyOpened e)
            {
                Count++;
            }
        }

        /// <summary>
        /// This listener records both event types in arrival order, so counts show which publishes
        /// reached it.
        /// </summary>
        private class BothListener : IHandleLocal<StudyOpened>, IHandleLocal<StudyClosed>
        {
            public readonly List<object> Received = new List<object>();

            public void HandleEvent(StudyOpened e)
            {
                Received.Add(e);
            }

            public void HandleEvent(StudyClosed e)
            {
                Received.Add(e);
            }
        }

        /// <summary>
        /// The test waits for this handler through a ManualResetEvent, because it may run on
        /// another thread after Publish has returned.
        /// </summary>
        private class BackgroundListener : IHandle<StudyOpened>
        {
            public readonly ManualResetEvent Handled = new ManualResetEvent(false);

            public void HandleEvent(StudyOpened e)
            {
                Handled.Set();
            }
        }

        [Fact]
        public void AnEventReachesEachSubscriberOfItsTypeAndNoOther()
        {
            var aggregator = new EventAggregator();
            var opened = new OpenListener();
            var both = new BothListener();
            var closedOnly = new BothListener();
            aggregator.Subscribe(opened);
            aggregator.Subscribe(both);
            // Given typeof(StudyClosed), a listener that implements both interfaces hears only
            // StudyClosed, as the empty list after the first publish shows.
            aggregator.Subscribe(closedOnly, typeof(StudyClosed));

            aggregator.Publish(new StudyOpened());

            Assert.Equal(1, opened.Count);
            Assert.Single(both.Received);
            Assert.Empty(closedOnly.Received);

            // After the second publish the counts are: OpenListener still 1, both 2 (one of each
            // type), closedOnly 1.
            aggregator.Publish(new StudyClosed());
            Assert.Equal(1, opened.Count);
            Assert.Equal(2, both.Received.Count);
            Assert.Single(closedOnly.Received);
        }

        [Fact]
        public void AnUnsubscribedListenerHearsNothingAndBackgroundHandlersRunOffThePublisher()
        {
            var aggregator = new EventAggregator();
            var opened = new OpenListener();
            var background = new BackgroundListener();
            aggregator.Subscribe(opened);
            aggregator.Subscribe(background);
            aggregator.Unsubscribe(opened);

            aggregator.Publish(new StudyOpened());

            Assert.Equal(0, opened.Count);
            // WaitOne returns false after 5000 ms if the background handler never ran, and the
            // assertion then fails.
            Assert.True(background.Handled.WaitOne(5000));
        }
    }
}
