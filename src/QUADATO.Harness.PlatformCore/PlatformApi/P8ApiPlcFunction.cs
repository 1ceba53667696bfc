/*
 * Builds a PLC function's pin id list from its manually entered plug designation and all of its
 * connection point designations; the plug designation is empty when unset, and the terminal pin,
 * level and remaining slot are always empty.
 */
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.ImportParser;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiPlcFunction : P8ApiConnectableFunction
	{
		public P8ApiPlcFunction(Quadato.EplApi.DataModel.Function function) : base(function)
		{
		}

		protected override PinIdList GetPinIdList()
		{
			var plugDesignation = IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_PLCPLUG_DESIGNATION_MANUAL)
				? Function.Properties.FUNC_PLCPLUG_DESIGNATION_MANUAL.ToString()
				: string.Empty;
			var terminalPinDesignation = string.Empty;
			var connPointDesignations = AllConnectionPointDesignations;
			return P8ImportParser.AssembleListOfPinIds(terminalPinDesignation, plugDesignation, string.Empty, string.Empty, connPointDesignations);
		}
	}
}
