using IMAPI2.Interop;

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Singleton created in the static constructor. Each Get method returns a new IMAPI2 COM object
    /// every time it is called.
    /// </summary>
    public class ImapiProvider : IImapiProvider
    {
        static ImapiProvider()
        {
            ImapiProvider.Instance = new ImapiProvider();
        }

        public static IImapiProvider Instance
        {
            get;
            private set; 
        }

        private ImapiProvider() { }

        public MsftDiscFormat2Data GetDiscFormat2Data()
        {
            return (MsftDiscFormat2Data)new MsftDiscFormat2DataClass();
        }

        /// <summary>
        /// Create a new disc recorder.
        /// </summary>
        /// <returns>Returns the new created recorder as MsftDiscRecorder2.</returns>
        public MsftDiscRecorder2 GetDiscRecorder()
        {
            return (MsftDiscRecorder2)new MsftDiscRecorder2Class();
        }

        /// <summary>
        /// Create a new DiscMaster.
        /// </summary>
        /// <returns>Returns the new created master as IDiscMaster2.</returns>
        public IDiscMaster2 GetDiscMaster()
        {
            return (MsftDiscMaster2)new MsftDiscMaster2Class();
        }
    }
}
