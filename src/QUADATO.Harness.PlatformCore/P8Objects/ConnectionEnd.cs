/*
 * Describes one end of a connection as a function reference plus a connection point designation,
 * and derives a pin ID, a display name and a match test from the referenced function. Each derived
 * member resolves Function through GetReference and yields null, an empty string or false when
 * nothing resolves.
 */
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.Settings;
using System;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
	[SerializedClass("connend")]
	public class ConnectionEnd
	{
		[Serialized("cefunc")]
		public FunctionReference Function { get; set; }

		[Serialized("cestriplng")]
		public string StrippingLength { get; set; }

		[Serialized("cecpd")]
		public string ConnectionPointDesignation { get; set; }

		public ConnectionEnd()
		{
			StrippingLength = String.Empty;
		}

		public PinID PinId
		{
			get
			{
				// The plug, level, contact index and terminal designation come from the resolved
				// function, while the connection point designation comes from this end.
				if (Function?.GetReference() != null)
				{
					var function = Function.GetReference();
					return new PinID(function.TerminalPinDesignation, function.PlugDT, function.ContactCoilIndex, function.Level, ConnectionPointDesignation);
				}
				else
				{
					return null;
				}
			}
		}

		public string ComposeFullName(string separatorBetweenDeviceAndPin = null, string fullPinNameSeparator = null)
		{
			var function = Function?.GetReference();
			if (function != null)
			{
				var devicePart = function.IdentifyingDt;

				// A null argument falls back to the configured default, but an empty string is
				// kept. For example, device -X1, separator : and pin part 3 give -X1:3.
				string pinSeparator = separatorBetweenDeviceAndPin ?? Settings.Common.SeparatorBetweenDeviceAndPin;
				string pinPart = PinInfo.ComposePlatformLikePinName(function.PlugDT, function.TerminalPinDesignation, ConnectionPointDesignation, fullPinNameSeparator);
				return devicePart + pinSeparator + pinPart;
			}
			else
			{
				return string.Empty;
			}
		}

		public bool Match(ConnectionEnd other)
		{
			var function = Function?.GetReference();
			if (function != null && other != null && function.Match(other.Function))
			{
				// Both ends must have the same FullDt and equal pin IDs. PinId is non-null here
				// because this function resolved.
				return function.FullDt == other.Function.GetReference()?.FullDt
						&& PinId.Equals(other.PinId, true);
			}
			return false;
		}
	}
}
