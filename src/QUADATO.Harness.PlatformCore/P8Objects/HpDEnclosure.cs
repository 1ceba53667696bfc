using QUADATO.Harness.Common.Persistence;
using Quadato.EplApi.DataModel.E3D;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
  /// <summary>
  /// The data representation of an <see cref="Quadato.EplApi.DataModel.E3D.Cabinet"/>.
  /// </summary>
  [SerializedClass("hpdenclosure")]
  public class HpDEnclosure : HpDLayoutSpaceItem
  {
    //~Construction
    public HpDEnclosure() { }

    /// <summary>
    /// The base constructor derives the layout space id from the cabinet's top-level parent.
    /// </summary>
    public HpDEnclosure(Cabinet source) : base(source) { }
  }
}
