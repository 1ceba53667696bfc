/*
 * A list of HpDFunction3DReference entries, registered for serialization as
 * Function3DReferenceList.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;


namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("Function3DReferenceList")]
    public class Function3DReferenceList : List<HpDFunction3DReference>
    {
    }
}
