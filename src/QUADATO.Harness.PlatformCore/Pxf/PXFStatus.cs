using System.Windows.Media.Media3D;
using System.Linq;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.XmlElements;
using QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated;
using QUADATO.Harness.Common;

#pragma warning disable

namespace QUADATO.Harness.PlatformCore.Pxf
{
    /// <summary>
    /// PXF-Status
    /// </summary>
    internal enum PXFStatus
    {
        /// <summary>
        /// maximal size value lesser than 1048576 (1024 * 1024)
        /// </summary>
        MaxSizeValueTooSmall = -3,

        /// <summary>
        /// Maximum size exeeded -> converting function abort
        /// </summary>
        MaxSizeTooSmall = -2,

        /// <summary>
        /// Init() was not called
        /// </summary>
        InitNotCalled = -1,

        /// <summary>
        /// PXF-file is valid and needs no conversion
        /// </summary>
        Ok = 0,

        /// <summary>
        /// PXF-file was converted from MBB to PXF
        /// </summary>
        OkConversionDone = 1
    }
}
