/*
 * Thread body that loads the image UIDs held in a shared field. Any failure goes into another
 * field, because an exception escaping a thread would end the process.
 */
using System;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    partial class VoxarSession
    {
        // Method for additional thread to load images into Voxar 3D
        private void ThreadLoadImages()
        {
            // Reset first so that a failure from an earlier run is not reported again.
            loadThreadException = null;

            try
            {
                pacsIntegration.LoadImages(loadThreadImageUids, true);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ThreadLoadImages() : UnexpectedError", true);
                loadThreadException = e;
            }
        }
    }
}
