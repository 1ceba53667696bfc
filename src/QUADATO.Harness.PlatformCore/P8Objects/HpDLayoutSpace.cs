using QUADATO.Harness.Common.Persistence;
using Quadato.EplApi.DataModel.E3D;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
  /// <summary>
  /// The data representation of an <see cref="InstallationSpace"/>.
  /// </summary>
  [SerializedClass("hpdlayoutspace")]
  public class HpDLayoutSpace : HpDFunction3D
  {
    //~Construction

    public HpDLayoutSpace() { }

    /// <summary>
    /// Derives from HpDFunction3D directly, so a layout space carries no layout space id itself.
    /// </summary>
    public HpDLayoutSpace(InstallationSpace source) : base(source) { }
  }
}
