/*
 * Extends the connectable-function wrapper for terminals. On fill it adds the terminal's device
 * position, its first pin's terminal designation and a device tag joined to that position. Pin ids
 * come from the terminal pin designation, a terminal level and the connection point designations.
 */
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.EObjects;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.P8Objects;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiTerminalFunction : P8ApiConnectableFunction
	{
		public P8ApiTerminalFunction(Quadato.EplApi.DataModel.Function function) : base(function)
		{
		}

		public override void FillProperties(P8Objects.Function function)
		{
			base.FillProperties(function);

			function.TerminalDevicePosition = TerminalDevicePosition;
			// First() throws if PinProperties is still empty at this point.
			function.TerminalPinDesignation = function.PinProperties.First().TerminalPinDesignation;
			function.FullDtWithDevicePosition = FullDtWithDevicePosition;
		}

		protected override PinIdList GetPinIdList()
		{
			// The direct cast throws when the stored object is not a Terminal.
			var terminal = (Terminal) _p8StorableObject;
			var terminalLevel = IsApiPropertyValid(Quadato.EplApi.DataModel.Properties.Function.FUNC_TERMINALLEVEL)
				? GetTerminalLevel(terminal.Properties.FUNC_TERMINALLEVEL.ToString())
				: string.Empty;
			var connectionPointDesignations = AllConnectionPointDesignations;
			return P8ImportParser.AssembleListOfPinIds(TerminalPinDesignation, string.Empty, string.Empty,
				terminalLevel, connectionPointDesignations);
		}

		private string GetTerminalLevel(string level)
		{
			// A level of "0" is dropped, so "0" gives an empty string, while "2" or any text that
			// fails to parse is kept as is.
			return int.TryParse(level, out int intLevel) && intLevel == 0 ? string.Empty : level;
		}

		public override string FullDeviceTag 
		{
			get
			{
				var pinId = GetPinIdList().FirstOrDefault();
				// The separator is appended even when there is no pin id, in which case the tag
				// simply ends with it.
				return base.FullDeviceTag + P8Separators.BetweenDeviceAndPin + pinId?.TerminalPinDesignation;
			}
		}

		public string FullDtWithDevicePosition
		{
			get
			{
				if (!TerminalDevicePosition.IsEmpty())
				{
					return base.FullDeviceTag + P8Separators.BetweenDeviceAndPin + TerminalDevicePosition;
				}
				else
				{
					return base.FullDeviceTag;
				}
			}
		}

		public override string GetMergedFunctionIdentifier()
		{
			// Joins full name, connection point designations and device position with "$$", so
			// terminals differing in any of the three get different identifiers.
			return FullName + "$$" + AllConnectionPointDesignations + "$$" + TerminalDevicePosition;
		}
	}
}
