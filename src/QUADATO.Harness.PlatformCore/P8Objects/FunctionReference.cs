/*
 * Wraps a Function as a serializable reference; the implicit conversion lets a Function be passed
 * wherever a FunctionReference is expected and builds a new wrapper on each conversion.
 */
using QUADATO.Harness.Common.Persistence;
using Quadato.EplApi.DataModel;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
  [SerializedClass("FuncRef")]
  public class FunctionReference : SerializableReference<Function>
  {
    //~Construction

    public FunctionReference() { }

    public FunctionReference(Function reference) : base(reference) { }

    //~API

    public static implicit operator FunctionReference(Function reference) {
      return new FunctionReference(reference);
    }

  }
}
