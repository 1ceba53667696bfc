/*
 * Builds a harness merged connection from a platform API merged connection. Each of the API
 * object's merged members is wrapped through P8FunctionFactory and added to a new harness
 * container.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    public class P8ApiMergedConnection : P8ApiMergedObject<Connection, MergedConnection>
    {
        public P8ApiMergedConnection(Quadato.EplApi.DataModel.MergedConnection p8MergedConnection) : base(p8MergedConnection)
        {
        }

        /// <summary>
        /// Views the storable object held by the base class as the API merged connection type.
        /// </summary>
        protected Quadato.EplApi.DataModel.MergedConnection MergedConnection => _p8StorableObject as Quadato.EplApi.DataModel.MergedConnection;

        public override MergedConnection GetMergedObjects()
        {
            var hpdMergedConnection = new MergedConnection();

            // A null MergedObjects list leaves the result empty instead of throwing; elements are
            // wrapped without any type filter.
            MergedConnection.MergedObjects?.ForEach(mergedConn => hpdMergedConnection.AddP8Object(P8FunctionFactory.GetWrapper(mergedConn)));

            return hpdMergedConnection;
        }
    }
}
