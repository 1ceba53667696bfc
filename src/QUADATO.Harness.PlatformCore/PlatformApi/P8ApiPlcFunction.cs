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
			var terminalPinDesignation = IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_PLCPLUG_DESIGNATION_MANUAL)
				? Function.Properties.FUNC_PLCPLUG_DESIGNATION_MANUAL.ToString()
				: string.Empty;
			var plugDesignation = string.Empty;
			var connPointDesignations = AllConnectionPointDesignations;
			return P8ImportParser.AssembleListOfPinIds(plugDesignation, terminalPinDesignation, string.Empty, string.Empty, connPointDesignations);
		}
	}
}
