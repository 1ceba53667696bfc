/*
 * Keeps static lookup tables that say which FuncDefId values belong to each FuncDefCategory, and
 * picks one table for a given CategoryType. Small private id lists are built first and then shared
 * by reference among the public dictionaries, so one list instance can sit under several keys and
 * in several tables. One broad table covers the pin-like and device categories, and narrower
 * tables each hold a subset for one kind of object. GetCorrespondingFunctionTemplates returns one
 * of these shared tables itself, or null for a category it has no case for.
 */
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.Enums;
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore
{
	public static class FuncTemplateRowTypes
	{
		/// <summary>
		/// Wire is the only category given two ids. This same list instance sits in both
		/// FuncTemplateWireShield and FuncTemplateWire, so adding to it through either table
		/// changes both.
		/// </summary>
		private static readonly List<FuncDefId> _wireDefIds = new List<FuncDefId>
		{ FuncDefId.ConductorWire, FuncDefId.ConnectionGeneral };

		/// <summary>
		/// The cable and shield lists hold the same single id but are separate instances, so
		/// editing one leaves the other unchanged.
		/// </summary>
		private static readonly List<FuncDefId> _cableDefIds = new List<FuncDefId>
		{ FuncDefId.ConnectionGeneral };

		private static readonly List<FuncDefId> _shieldDefIds = new List<FuncDefId>
		{ FuncDefId.ConnectionGeneral };

		/// <summary>
		/// Most of the remaining lists hold only FuncDefId.All. Each category still gets its own
		/// instance, so a change to one category's ids stays with that category, except where a
		/// list is reused under two keys, as _pinDefIds is.
		/// </summary>
		private static readonly List<FuncDefId> _splicePinDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _pinDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _terminalDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _plcDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _motorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _lightDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _capacitorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _resistorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _fuseDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		/// <summary>
		/// Keeps these three ids in this order. Only FuncTemplateConnectorDefinition uses this
		/// list.
		/// </summary>
		private static readonly List<FuncDefId> _connectorDefIds = new List<FuncDefId>
		{ FuncDefId.PlugForFemalePins, FuncDefId.ConnectionGeneral, FuncDefId.PlugForMalePins };

		private static readonly List<FuncDefId> _deviceConnectionPointDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _analogSensorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _digitalSensorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _levelDetectorDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _lightBarrierDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _limitSwitchDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _proximitySwitchDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _switchPushButtonDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _coilDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _contactNCDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _contactNODefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _changeOverDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _protectiveCircuitDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _signalLampDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _signalDeviceAcousticDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _measuringInstrumentDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _dataRecorderDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		private static readonly List<FuncDefId> _displayDeviceDefIds = new List<FuncDefId>
		{ FuncDefId.All };

		/// <summary>
		/// Every private list above must stay declared before the dictionaries that use it. Static
		/// field initializers run in textual order, so a dictionary placed earlier would store null
		/// for a list that is not built yet. This table has 28 keys, which are exactly the keys of
		/// FuncTemplateConnector, ConnectableObject, SensorSwitchPushbutton, RelayContactor,
		/// SignalDevice, Terminal, Plc, Motor, Light, Capacitor, Resistor, Fuse and Splice
		/// combined. A category added to one of those tables is not added here by itself. The
		/// initializer calls Add, so a repeated key throws during type initialization and the whole
		/// class becomes unusable.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplatePinBaseEntity = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Pin, _pinDefIds},
			{ FuncDefCategory.FemaleReceptacle, _pinDefIds},
			{ FuncDefCategory.Terminal, _terminalDefIds},
			{ FuncDefCategory.SplicePin, _splicePinDefIds},
			{ FuncDefCategory.Light, _lightDefIds},
			{ FuncDefCategory.Capacitor, _capacitorDefIds},
			{ FuncDefCategory.Resistor, _resistorDefIds},
			{ FuncDefCategory.SafetyFuse, _fuseDefIds },
			{ FuncDefCategory.Motor, _motorDefIds },
			{ FuncDefCategory.PlcConnectionPoint, _plcDefIds},
			{ FuncDefCategory.DeviceConnectionPoint, _deviceConnectionPointDefIds},
			{ FuncDefCategory.AnalogSensor, _analogSensorDefIds},
			{ FuncDefCategory.DigitalSensor, _digitalSensorDefIds},
			{ FuncDefCategory.LevelDetector, _levelDetectorDefIds},
			{ FuncDefCategory.LightBarrier, _lightBarrierDefIds},
			{ FuncDefCategory.LimitSwitch, _limitSwitchDefIds},
			{ FuncDefCategory.ProximitySwitch, _proximitySwitchDefIds},
			{ FuncDefCategory.SwitchPushButton, _switchPushButtonDefIds},
			{ FuncDefCategory.Coil, _coilDefIds},
			{ FuncDefCategory.ContactNC, _contactNCDefIds},
			{ FuncDefCategory.ContactNO, _contactNODefIds},
			{ FuncDefCategory.ChangeOverContact, _changeOverDefIds},
			{ FuncDefCategory.ProtectiveCircuit, _protectiveCircuitDefIds},
			{ FuncDefCategory.SignalLamp, _signalLampDefIds},
			{ FuncDefCategory.SignalDeviceAcoustic, _signalDeviceAcousticDefIds},
			{ FuncDefCategory.MeasuringInstrument, _measuringInstrumentDefIds},
			{ FuncDefCategory.DataRecorder, _dataRecorderDefIds},
			{ FuncDefCategory.DisplayDevice, _displayDeviceDefIds },
		};

		/// <summary>
		/// For Wire this yields ConductorWire and then ConnectionGeneral; for Shield it yields only
		/// ConnectionGeneral.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateWireShield = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Wire, _wireDefIds },
			{ FuncDefCategory.Shield, _shieldDefIds },
		};

		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateCable = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Cable, _cableDefIds },
		};

		/// <summary>
		/// Holds the same Wire entry as FuncTemplateWireShield, but without Shield.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateWire = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Wire, _wireDefIds },
		};

		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateSplice = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.SplicePin, _splicePinDefIds },
		};

		/// <summary>
		/// Pin and FemaleReceptacle share one list, so their id sets cannot differ unless one of
		/// the two keys is given its own list.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateConnector = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Pin, _pinDefIds },
			{ FuncDefCategory.FemaleReceptacle, _pinDefIds},
		};

		/// <summary>
		/// Pin is listed both here and in FuncTemplateConnector, while FemaleReceptacle is listed
		/// only in FuncTemplateConnector.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateConnectableObject = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Pin, _pinDefIds },
			{ FuncDefCategory.Motor, _motorDefIds },
			{ FuncDefCategory.PlcConnectionPoint, _plcDefIds },
			{ FuncDefCategory.DeviceConnectionPoint, _deviceConnectionPointDefIds},
		};
		
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateSensorSwitchPushbutton = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.AnalogSensor, _analogSensorDefIds},
			{ FuncDefCategory.DigitalSensor, _digitalSensorDefIds},
			{ FuncDefCategory.LevelDetector, _levelDetectorDefIds},
			{ FuncDefCategory.LightBarrier, _lightBarrierDefIds},
			{ FuncDefCategory.LimitSwitch, _limitSwitchDefIds},
			{ FuncDefCategory.ProximitySwitch, _proximitySwitchDefIds},
			{ FuncDefCategory.SwitchPushButton, _switchPushButtonDefIds},
		};

		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateRelayContactor = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Coil, _coilDefIds},
			{ FuncDefCategory.ContactNC, _contactNCDefIds},
			{ FuncDefCategory.ContactNO, _contactNODefIds},
			{ FuncDefCategory.ChangeOverContact, _changeOverDefIds},
			{ FuncDefCategory.ProtectiveCircuit, _protectiveCircuitDefIds},
		};

		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateSignalDevice = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.SignalLamp, _signalLampDefIds},
			{ FuncDefCategory.SignalDeviceAcoustic, _signalDeviceAcousticDefIds},
			{ FuncDefCategory.MeasuringInstrument, _measuringInstrumentDefIds},
			{ FuncDefCategory.DataRecorder, _dataRecorderDefIds},
			{ FuncDefCategory.DisplayDevice, _displayDeviceDefIds },
		};

		/// <summary>
		/// This is the only table keyed by Connector, and Connector is absent from
		/// FuncTemplatePinBaseEntity.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateConnectorDefinition = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Connector, _connectorDefIds },
		};
		/// <summary>
		/// Each single-key table from here down reuses the same list instance that its key has in
		/// FuncTemplatePinBaseEntity.
		/// </summary>
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateTerminal = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Terminal, _terminalDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplatePlc = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.PlcConnectionPoint, _plcDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateMotor = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Motor, _motorDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateLight = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Light, _lightDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateCapacitor = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Capacitor, _capacitorDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateResistor = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.Resistor, _resistorDefIds },
		};
		public static readonly Dictionary<FuncDefCategory, List<FuncDefId>> FuncTemplateFuse = new Dictionary<FuncDefCategory, List<FuncDefId>>
		{
			{ FuncDefCategory.SafetyFuse, _fuseDefIds },
		};

		/// <summary>
		/// Returns the static dictionary itself rather than a copy, so a caller that adds or
		/// removes entries changes it for every later caller and for every other table that shares
		/// those lists. Only five CategoryType values have a case. Any other value gets null, so
		/// callers must check the result before reading from it.
		/// </summary>
		public static Dictionary<FuncDefCategory, List<FuncDefId>> GetCorrespondingFunctionTemplates(CategoryType category)
		{
			switch (category)
			{
				// For example, CategoryType.Lamp returns FuncTemplateLight, whose single key is
				// Light and whose list is _lightDefIds.
				case CategoryType.Lamp:
					return FuncTemplateLight;
				case CategoryType.Fuse:
					return FuncTemplateFuse;
				// Condensator maps to the table keyed by FuncDefCategory.Capacitor; the names
				// differ between the two enums.
				case CategoryType.Condensator:
					return FuncTemplateCapacitor;
				case CategoryType.Resistor:
					return FuncTemplateResistor;
				// Contactpin yields the splice table, whose only key is SplicePin.
				case CategoryType.Contactpin:
					return FuncTemplateSplice;
				// Every CategoryType value without a case above falls through to here, including
				// values added to the enum later.
				default:
					return null;
			}
		}
	}
}
