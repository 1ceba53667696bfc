/*
 * Concrete merged Function; its constructor starts with an empty object list, so AddP8Object can
 * be called straight away.
 */
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.PlatformCore.PlatformApi;
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class MergedFunction : MergedP8Object<Function>
    {
        //~Construction
        public MergedFunction()
        {
            P8Objects = new List<P8StorableObject<Function>>();
        }
    }
}
