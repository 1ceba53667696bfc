using QUADATO.Harness.Common.Persistence;
using Quadato.EplApi.DataModel.E3D;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
  public abstract class HpDLayoutSpaceItem : HpDFunction3D
  {
    [Serialized("lsid")]
    protected string _layoutSpaceID;

    /// <summary>
    /// Reference to the <see cref="HpDLayoutSpace"/> instance containing this <see cref="HpDEnclosureItem"/> instance.
    /// </summary>
    [Serialized("layoutspace")]
    protected HpDFunction3DReference _layoutSpace;

    //~Construction

    protected HpDLayoutSpaceItem()
    {
      InitializeFields();
    }

    protected HpDLayoutSpaceItem(Function3D source) : base(source)
    {
      InitializeFields();
      // With no top-level parent or no extractable id, the field falls back to empty, never null.
      _layoutSpaceID = ExtractId(source.TopLevelParent?.ToStringIdentifier()) ?? string.Empty;
    }

    private void InitializeFields()
    {
      _layoutSpaceID = string.Empty;
      // Starts as an empty reference rather than null; the setter can still replace it.
      _layoutSpace = new HpDFunction3DReference();
    }

    public override void InitializeToEmpty()
    {
      base.InitializeToEmpty();
      // The base resets first, then this class's fields, so a reused instance drops its old layout
      // space link.
      InitializeFields();
    }

    //~Properties

    public string LayoutSpaceId => _layoutSpaceID;

    /// <summary>
    /// Reference to the <see cref="HpDLayoutSpace"/> instance containing this <see cref="HpDEnclosureItem"/> instance.
    /// </summary>
    public HpDFunction3DReference LayoutSpace
    {
      get => _layoutSpace;
      set => _layoutSpace = value;
    }
  }
}
