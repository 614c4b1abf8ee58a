/*
 * Provides a base for tests: a subclass supplies Test, startTest runs it and passes the result to
 * the optional callback given at construction, and disposal clears the fields once.
 */
using System;

namespace ZenlaDex.TextArea.EmbeddedReporting.Diagnostics
{
    public abstract class AbstractTest : IDisposable
    {
        private TestResultDelegate testResultCallBack;
        public string testLabelName;
        public bool repeatable;
        private bool isDisposed;
        public AbstractTest(TestResultDelegate testResultCallBack)
        {
            this.testResultCallBack = testResultCallBack;
        }
        public abstract TestResult Test();

        public void startTest()
        {
            // Test runs synchronously. After Dispose the callback is null, so the test still runs
            // but reports nothing.
            TestResult result = this.Test();
            if (this.testResultCallBack != null)
            {
                this.testResultCallBack(result);
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (this.isDisposed == false)
            {
                // The finalizer passes false, which skips clearing the fields and only marks the
                // object disposed.
                if (disposing)
                {
                    this.testResultCallBack = null;
                    this.testLabelName = null;
                    this.repeatable = false;
                }
                this.isDisposed = true;
            }
        }
        ~AbstractTest()
        {
            this.Dispose(false);
        }
    }
}
