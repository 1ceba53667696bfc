/*
 * Names a list of PinID items, adding no members of its own.
 */
using System.Collections.Generic;

namespace QUADATO.Harness.Core.LibEntities
{
    public class PinIdList : List<PinID>
    {
    }
}
