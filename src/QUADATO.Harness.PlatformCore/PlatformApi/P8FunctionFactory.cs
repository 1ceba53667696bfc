/*
 * Picks a wrapper class for platform API functions and connections from the category of their
 * function definition, then uses it to fill the harness's own Function and Connection objects. The
 * generic GetWrapper routes a storable object by its runtime type to the matching typed overload,
 * and both FillObject methods and GetNewFilledDevice build a wrapper before calling
 * FillProperties.
 */
using Quadato.EplApi.DataModel;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.P8Objects;
using Function = Quadato.EplApi.DataModel.Function;
using Connection = Quadato.EplApi.DataModel.Connection;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public static class P8FunctionFactory
	{
		public static P8StorableObject<T> GetWrapper<T>(StorableObject storableObject) where T : P8ObjectBase
		{
			// Functions and connections go to their typed overloads. The as-cast returns null when
			// the chosen wrapper is not a P8StorableObject<T>, and any other kind of storable
			// object also yields null.
			return new TypeSwitchReturn<P8StorableObject<T>>()
				.CaseIs<Function>(function => GetWrapper(function) as P8StorableObject<T>)
				.CaseIs<Connection>(connection => GetWrapper(connection) as P8StorableObject<T>)
				.Default(value => null)
				.Evaluate(storableObject);
		}

		public static P8ApiFunctionBase GetWrapper(Quadato.EplApi.DataModel.Function function)
		{
			var category = function?.FunctionDefinition?.Category;

			// A null function or function definition leaves the category null. Casting to a
			// nullable int lets that null share the switch with the enum cases, where it matches
			// none and falls to the default branch.
			switch ((int?)category)
			{
				// Jack and plug share one wrapper, so both build their pin ids the same way.
				case ((int)Function.Enums.Category.Jack):
				case ((int)Function.Enums.Category.Plug):
					return new P8ApiPlugFunction(function);

				case ((int)Function.Enums.Category.Terminal):
					return new P8ApiTerminalFunction(function);

				case ((int)Function.Enums.Category.PLC): 
				case ((int)Function.Enums.Category.IoBox):
					return new P8ApiPlcFunction(function);

				case ((int)Function.Enums.Category.Other):
				case ((int)Function.Enums.Category.ChemicalComponent):
				case ((int)Function.Enums.Category.Connector):
				case ((int)Function.Enums.Category.Device):
				case ((int)Function.Enums.Category.Diode):
				case ((int)Function.Enums.Category.ElectronicConnector):
				case ((int)Function.Enums.Category.FuseProxy):
				case ((int)Function.Enums.Category.Generic):
				case ((int)Function.Enums.Category.HarnessGroup):
				case ((int)Function.Enums.Category.HarnessWire):
				case ((int)Function.Enums.Category.InitElectronic):
				case ((int)Function.Enums.Category.InitElectronicCon):
				case ((int)Function.Enums.Category.InitHarness):
				case ((int)Function.Enums.Category.InitPipeTube):
				case ((int)Function.Enums.Category.InitSignal):
				case ((int)Function.Enums.Category.Pipe):
				case ((int)Function.Enums.Category.Poti):
				case ((int)Function.Enums.Category.RessourceInterface):
				case ((int)Function.Enums.Category.SmallSignal):
				case ((int)Function.Enums.Category.TerminalStrip):
				case ((int)Function.Enums.Category.TubeStack):
					return new P8ApiConnectableFunction(function);

				case ((int)Function.Enums.Category.KeyContact):
				case ((int)Function.Enums.Category.RelayContactor):
				case ((int)Function.Enums.Category.RelayContactorMain):
				case ((int)Function.Enums.Category.RelayContactorMainOpener):
				case ((int)Function.Enums.Category.RelayContactorMainSwitch):
					return new P8ApiRelayContactorFunction(function);

				// Any category not listed above, and a null category, gets the plain base wrapper.
				default:
					return new P8ApiFunctionBase(function);
			}
		}

		public static P8ApiConnectionBase GetWrapper(Connection connection)
		{
			// Connection categories are matched against the function category enum. As above, a
			// null connection or definition falls to the default base wrapper.
			var category = connection?.FunctionDefinition?.Category;

			switch ((int?)category)
			{
				case ((int)Function.Enums.Category.HarnessWire):
					return new P8ApiWire(connection);

				case ((int)Function.Enums.Category.Cable):
					return new P8ApiCable(connection);

				default:
					return new P8ApiConnectionBase(connection);
			}
		}

		/// <summary>
		/// Creates an empty harness Function, fills it through the category-specific wrapper, and
		/// returns that wrapper through the out parameter so the caller can keep using it.
		/// </summary>
		public static P8Objects.Function GetNewFilledDevice(Quadato.EplApi.DataModel.Function function, out P8ApiFunctionBase functionBase)
		{
			var outFunc = new P8Objects.Function();
			functionBase = GetWrapper(function);
			functionBase.FillProperties(outFunc);

			return outFunc;
		}

		public static void FillObject(Quadato.EplApi.DataModel.Function function, P8Objects.Function p8Object)
		{
			GetWrapper(function).FillProperties(p8Object);
		}

		/// <summary>
		/// The function dictionary keyed by FullObjectId is passed straight through to the
		/// connection wrapper's FillProperties.
		/// </summary>
		public static void FillObject(Connection connection, P8Objects.Connection p8Object, System.Collections.Generic.Dictionary<P8Objects.FullObjectId, P8Objects.Function> functionsDict)
		{
			GetWrapper(connection).FillProperties(p8Object, functionsDict);
		}
	}
}
