/*
 * Serializable reference to an HpDFunction3D. The implicit conversion maps null to null and sets
 * the reference id to the target's persistent id, the value Function3DReferences compares and
 * stores as ReferenceId.
 */
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
  [SerializedClass("Func3DRef")]
  public class HpDFunction3DReference : SerializableReference<HpDFunction3D>
  {
    //~Construction

    public HpDFunction3DReference() { }

    public HpDFunction3DReference(HpDFunction3D reference) : base(reference) { }

    public static implicit operator HpDFunction3DReference(HpDFunction3D reference)
    {
      if (reference == null)
      {
        return null;
      }

      return new HpDFunction3DReference(reference)
        { _referenceId = reference.PersistentId };
    }
  }
}
