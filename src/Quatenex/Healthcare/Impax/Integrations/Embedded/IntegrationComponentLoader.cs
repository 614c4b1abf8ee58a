using System;
using System.Runtime.InteropServices;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// This class loads the Integrated Viewer as an ActiveX .dll
    /// </summary>
    public class IntegrationComponentLoader
    {
        /// <summary>
        /// Private constructor keeps this a static-only loader.
        /// </summary>
        private IntegrationComponentLoader() { }

        /// <summary>
        /// Loads the viewer
        /// </summary>
        /// <returns>The viewer instance</returns>
        public static IEmbeddedViewer LoadViewer()
        {
            IEmbeddedViewer viewer = null;

            try
            {
                // The class is located by CLSID, so the component must be registered.
                viewer = (IEmbeddedViewer)Activator.CreateInstance(System.Type.GetTypeFromCLSID(new Guid(CLSIDS.INTEGRATED_VIEWER_GUID)));
            }
            catch (Exception ex)
            {
                // Every activation failure, including an unregistered class, surfaces as
                // InvalidComObjectException with the original as inner exception, so callers catch
                // one type.
                throw new InvalidComObjectException("impax-client-integrated-viewer.dll not loaded", ex);
            }
            return viewer;
        }

    }
}
