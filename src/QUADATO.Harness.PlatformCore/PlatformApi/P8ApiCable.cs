/*
 * Wraps a platform cable connection and inherits all its behaviour from the shared connection
 * wrapper.
 */
using Quadato.EplApi.DataModel;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiCable : P8ApiConnectionBase
	{
		public P8ApiCable(Connection connection) : base(connection)
		{

		}
	}
}
