/*
 * Wraps relay, contactor and key-contact functions. Their pin-id list carries the coil index in
 * the third slot, while the terminal and plug designations are passed as empty strings.
 */
using QUADATO.Harness.Common;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.ImportParser;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiRelayContactorFunction : P8ApiConnectableFunction
	{
		public P8ApiRelayContactorFunction(Quadato.EplApi.DataModel.Function function) : base(function)
		{
		}

		protected override PinIdList GetPinIdList()
		{
			var terminalPinDesignation = string.Empty;
			var plugDesignation = string.Empty;
			var connPointDesignations = AllConnectionPointDesignations;
			// This differs from the plug wrapper in which slot holds data: here the coil index
			// fills the third argument instead of a terminal pin designation.
			return P8ImportParser.AssembleListOfPinIds(terminalPinDesignation, plugDesignation, ContactCoilIndex, string.Empty, connPointDesignations);
		}

		/// <summary>
		/// The coil index is read only when IsApiPropertyValid accepts the property; otherwise an
		/// empty string is passed on.
		/// </summary>
		protected string ContactCoilIndex => IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_COILINDEX)
			? Function.Properties.FUNC_COILINDEX.ToString()
			: string.Empty;
	}
}
