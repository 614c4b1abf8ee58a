using System;
using System.Threading;
using System.Windows.Forms;
using ZenlaDex.Framework;
using Xunit;

namespace Client.Tests.Framework
{
    [Collection("Login session")]
    public class ExceptionLoggerTests
    {
        /// <summary>
        /// A dialog's exception logger, made over the program's own handler and cleaned up when the dialog closes, hands
        /// the thread exceptions back to that handler: each later one reaches it once.
        /// </summary>
        [Fact]
        public void AfterADialogsLoggerIsCleanedUpEachThreadExceptionReachesTheProgramsHandlerOnce()
        {
            int heard = 0;
            ThreadExceptionEventHandler program = (sender, e) => heard++;
            Application.ThreadException += program;
            ExceptionLogger.CurrentThreadExceptionHandler = program;
            try
            {
                using (var dialog = new Form())
                    new ExceptionLogger(dialog).Cleanup();

                Application.OnThreadException(new InvalidOperationException("after the dialog"));

                Assert.Equal(1, heard);
            }
            finally
            {
                Application.ThreadException -= program;
                Application.ThreadException -= program;
                ExceptionLogger.CurrentThreadExceptionHandler = null;
            }
        }
    }
}
