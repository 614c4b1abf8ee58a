using System;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// The identifiers of the components
    /// </summary>
    public struct CLSIDS
    {
        /// <summary>
        /// The COM visible object of the integrated viewer
        /// </summary>
        public const String INTEGRATED_VIEWER_GUID = "DD79A70C-2A95-4753-AF41-C81BC20B7934";

        /// <summary>
        /// The interface of the integrated viewer.  Used for event proxying
        /// </summary>
        public const String DINTEGRATED_VIEWER_GUID = "918D3B56-4F68-4742-AF50-13A001B9FA98";

        /// <summary>
        /// The dual interface of the integrated viewer
        /// </summary>
        public const String IINTEGRATED_VIEWER_GUID = "50A65B95-6219-4444-A5D8-ED818C97CE3A";

        /// <summary>
        /// The unique identifer of the assembly.
        /// </summary>
        public const String INTEGRATED_VIEWER_ASM_GUID = "EE00C1FA-4E5E-4151-A870-0D07521ED878";
    }
}
