/*
 * Loads the reporting component once, by reflection in the static constructor, and exposes the
 * single created instance through two static accessors, one per interface.
 */
using System;
using ReportingComponentInterfaces;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    public class ReportingComponentResolver
    {
        private static readonly IIMPAXFunctionalityV64 IMPAX_FUNCTIONALITY;
        private static readonly iReport BASIC_REPORTING;
        private static readonly ILog LOG;

        static ReportingComponentResolver()
        {
            LOG = LogManager.GetLogger(typeof(ReportingComponentResolver));

            // With throwOnError false, a missing type or assembly yields null; the
            // DllNotFoundException thrown then surfaces as a TypeInitializationException on first
            // use of this class, which stays unusable afterwards.
            Type type = Type.GetType("Reporting.ClsReport, ImpaxReportingComponent", false);

            if (type == null)
            {
                LOG.Error("Failed to load reporting component dll. Make sure the assembly 'Reporting Component' of the correct version is in the private bin path.");
                throw new System.DllNotFoundException("Failed to load reporting component dll. Make sure the assembly 'Reporting Component' of the correct version is in the private bin path.");
            }

            object component = Activator.CreateInstance(type);

            // The same object is stored under each interface it implements; an interface it lacks
            // leaves that accessor returning null.
            if (component is IIMPAXFunctionalityV64)
            {
                IMPAX_FUNCTIONALITY = (IIMPAXFunctionalityV64)component;
            }

            if (component is iReport)
            {
                BASIC_REPORTING = (iReport)component;
            }
        }

        public static IIMPAXFunctionalityV64 ImpaxSpecific
        {
            get
            {
                return IMPAX_FUNCTIONALITY;
            }
        }

        public static iReport BasicReporting
        {
            get
            {
                return BASIC_REPORTING;
            }
        }
    }
}
