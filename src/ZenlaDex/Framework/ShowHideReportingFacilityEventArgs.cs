/*
 * Data-free event arguments that only pass the ShowHideReportingFacility name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class ShowHideReportingFacilityEventArgs : ApplicationEventArgs
    {
        public ShowHideReportingFacilityEventArgs()
            : base("ShowHideReportingFacility")
        {
        }
    }
}
