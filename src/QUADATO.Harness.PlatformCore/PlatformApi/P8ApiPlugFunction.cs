/*
 * Wraps plug and jack functions. Their pin-id list is built from the terminal pin designation and
 * the connection-point designations, and the other three inputs are left empty.
 */
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.ImportParser;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiPlugFunction : P8ApiConnectableFunction
	{
		public P8ApiPlugFunction(Quadato.EplApi.DataModel.Function function) : base(function)
		{
		}

		protected override PinIdList GetPinIdList()
		{
			return P8ImportParser.AssembleListOfPinIds(TerminalPinDesignation, string.Empty,
				string.Empty, string.Empty, AllConnectionPointDesignations);
		}
	}
}
