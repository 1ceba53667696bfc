/*
 * Concrete merged Connection; its constructor starts with an empty object list, so AddP8Object can
 * be called straight away.
 */
using System.Collections.Generic;
using QUADATO.Harness.PlatformCore.PlatformApi;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class MergedConnection : MergedP8Object<Connection>
    {
        //~Construction
        public MergedConnection()
        {
            P8Objects = new List<P8StorableObject<Connection>>();
        }
    }
}
