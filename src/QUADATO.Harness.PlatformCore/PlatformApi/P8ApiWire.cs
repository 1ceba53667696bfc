/*
 * Wraps a platform wire connection and inherits all its behaviour from the shared connection
 * wrapper.
 */
using Quadato.EplApi.DataModel;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiWire : P8ApiConnectionBase
	{
		public P8ApiWire(Connection connection) : base(connection)
		{

		}
	}
}
