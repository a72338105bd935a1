using Galrono.CHelperUtilities;
using Galrono.Core.Geometry;
using Xunit;

namespace Galrono.Tests.CHelperUtilitiesTests
{
    public class CUtilitiesTests
    {
        // The exporters report a native failure as GetError(code): SynelinUtilities codes are
        // positive, RGBUtilities codes negative.
        [Fact]
        public void NativeErrorCodesOfBothLibrariesGiveTheirMessages()
        {
            Assert.Equal("Error: Can't read synelin file", CUtilities.GetError(30));
            Assert.Equal("Error: Can't write TAB file", CUtilities.GetError(43));
            Assert.Equal("Reprojecting Error.", CUtilities.GetError(32));
            // Codes 32 and 44 share one message.
            Assert.Equal(CUtilities.GetError(32), CUtilities.GetError(44));
            Assert.Equal("Export Scale needs to be greater than 0 and less than or equal to 100%", CUtilities.GetError(-1));
            Assert.Equal("Incorrectly registered image detected, please rectify image registration to export.", CUtilities.GetError(-19));
            Assert.Equal("Failed to [de]compress image", CUtilities.GetError(-8));
            // Zero, and a code neither table knows such as -3, give an empty message.
            Assert.Equal(string.Empty, CUtilities.GetError(0));
            Assert.Equal(string.Empty, CUtilities.GetError(-3));
        }

        [Fact]
        public void TheEnglishErrorTextsCoverOnlyTheirOwnLibrary()
        {
            Assert.Equal("Error. Can't read grid file", CUtilities.getSynelinUtilitiesError(40));
            // Each lookup answers only its own sign, and zero gives an empty string from both.
            Assert.Equal("", CUtilities.getSynelinUtilitiesError(-2));
            Assert.Equal("Failed to recognize input image format", CUtilities.getRGBUtilitiesError(-2));
            Assert.Equal("", CUtilities.getRGBUtilitiesError(40));
            Assert.Equal("", CUtilities.getRGBUtilitiesError(0));
        }

        // Without a source or target system nothing is sent to SynelinUtilities.dll.
        [Fact]
        public void AReprojectionWithoutACoordinateSystemGivesNoRectangle()
        {
            DRect rect = new DRect(100, 200, 150, 230);
            // A null on either side gives null, whatever the last flag is.
            Assert.Null(CUtilities.ReprojectRectangle(rect, null, "CoordSys Earth Projection 1, 104", false));
            Assert.Null(CUtilities.ReprojectRectangle(rect, "CoordSys Earth Projection 1, 104", null, true));
        }
    }
}
