using ZenlaDex.CDDlg;
using Xunit;

namespace Client.Tests.Export
{
    public class VolumeCapacityTests
    {
        [Theory]
        // A CD holds 700000 KB, a DVD 4800000 KB; 1000 KB stay free on every disc and a disc with the viewer
        // gives it 120000 KB, so the server splits a job into volumes of at most these sizes.
        [InlineData(true, false, 699000)]
        [InlineData(true, true, 579000)]
        [InlineData(false, false, 4799000)]
        [InlineData(false, true, 4679000)]
        public void AVolumeHoldsTheMediasCapacityLessTheSafetySpaceAndTheViewer(bool cd, bool viewer, int capacityKb)
        {
            Assert.Equal(capacityKb, NodeUtil.GetMediaCapacity(cd, viewer));
        }
    }
}
