/*
 * Builds a harness merged function from a platform API merged function. Only the merged members
 * that are API functions are wrapped through P8FunctionFactory and added to a new harness
 * container.
 */
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    public class P8ApiMergedFunction : P8ApiMergedObject<Function, MergedFunction>
    {
        public P8ApiMergedFunction(Quadato.EplApi.DataModel.MergedFunction p8MergedFunction) : base(p8MergedFunction)
        {
        }

        /// <summary>
        /// Views the storable object held by the base class as the API merged function type.
        /// </summary>
        protected Quadato.EplApi.DataModel.MergedFunction MergedFunction => _p8StorableObject as Quadato.EplApi.DataModel.MergedFunction;

        public override MergedFunction GetMergedObjects()
        {
            var hpdMergedFunction = new MergedFunction();

            // OfType drops members that are not API functions, and it also drops null entries; a
            // null MergedObjects list yields an empty result.
            MergedFunction.MergedObjects?.OfType<Quadato.EplApi.DataModel.Function>().ForEach(mergedFunc => hpdMergedFunction.AddP8Object(P8FunctionFactory.GetWrapper(mergedFunc)));

            return hpdMergedFunction;
        }
    }
}
