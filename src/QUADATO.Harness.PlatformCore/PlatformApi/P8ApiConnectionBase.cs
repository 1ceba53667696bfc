/*
 * Wraps a data-model connection and copies its data into a harness connection: its two ends, their
 * pin designations and stripping lengths, plus the wire number, designation and cable flag.
 * FillProperties needs a dictionary of already-converted functions keyed by FullObjectId. When a
 * function is found there, the harness connection points at that same instance instead of building
 * a new one. The merged view starts from ReferencedMergedObjects, lets the data model form merged
 * connections from them, converts each with P8ApiMergedConnection and groups the results in
 * GroupedMergedConnections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.Common;
using QUADATO.Harness.PlatformCore.P8Objects;
using Function = QUADATO.Harness.PlatformCore.P8Objects.Function;
using QUADATO.Harness.PlatformCore.Extensions;
using Page = Quadato.EplApi.DataModel.Page;
using Connection = Quadato.EplApi.DataModel.Connection;
using MergedConnection = Quadato.EplApi.DataModel.MergedConnection;
using ArticleReference = Quadato.EplApi.DataModel.ArticleReference;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
	public class P8ApiConnectionBase : P8StorableObject<P8Objects.Connection>
	{
		/// <summary>
		/// Holds whatever the ReferencedMergedObjects setter received; while it is null, only the
		/// wrapped connection takes part in merging.
		/// </summary>
		private Connection[] _referencedConnections;

		public P8ApiConnectionBase(Connection connection) : base(connection)
		{
		}

		/// <summary>
		/// The stored object cast back to a connection; it is null when the base holds something
		/// else, and the members below that dereference it would then throw.
		/// </summary>
		private Connection Connection => _p8StorableObject as Connection;

		public void FillProperties(P8Objects.Connection hpdConnection, IDictionary<FullObjectId, Function> functionsDict)
		{
			base.FillProperties(hpdConnection);

			// An end that is not a Function yields null from the cast, and that end of
			// hpdConnection is left untouched, stripping length included.
			var endFunction = Connection.EndSymbolReference as Quadato.EplApi.DataModel.Function;
			var startFunction = Connection.StartSymbolReference as Quadato.EplApi.DataModel.Function;
			// Pins are ignored for 3D connections, so their ends get a function but no connection
			// point designation.
			var startPin = Connection is Connection3D ? null : Connection?.StartPin;
			var endPin = Connection is Connection3D ? null : Connection?.EndPin;

			if (startFunction != null)
			{
				hpdConnection.SourceConnectionEnd.Function = GetEndFunction(startFunction, functionsDict);
				hpdConnection.SourceConnectionEnd.StrippingLength = SourceStrippingLength;
				if (startPin != null)
				{
					hpdConnection.SourceConnectionEnd.ConnectionPointDesignation = GetEndPinName(startPin);
				}
			}

			if (endFunction != null)
			{
				hpdConnection.TargetConnectionEnd.Function = GetEndFunction(endFunction, functionsDict);
				hpdConnection.TargetConnectionEnd.StrippingLength = TargetStrippingLength;
				if (endPin != null)
				{
					hpdConnection.TargetConnectionEnd.ConnectionPointDesignation = GetEndPinName(endPin);
				}
			}

			// These three values are copied whether or not either end was resolved.
			hpdConnection.ConnectionNumber = ConnectionNumber;
			hpdConnection.ConnectionDesignation = ConnectionDesignation;
			hpdConnection.IsCableConnection = IsCableConnection;
		}

		public string ConnectionNumber => GetP8ApiValue(Connection.Properties.CONNECTION_WIRENUMBER);
		public string ConnectionDesignation => GetP8ApiValue(Connection.Properties.CONNECTION_DESIGNATION);
		public string SourceStrippingLength => GetP8ApiValue(Connection.Properties.CONNECTION_STRIPPINGLENGTH_SOURCE);
		public string TargetStrippingLength => GetP8ApiValue(Connection.Properties.CONNECTION_STRIPPINGLENGTH_DESIGNATION);
		/// <summary>
		/// Only the value 1 counts as a cable connection; any other value gives false.
		/// </summary>
		public bool IsCableConnection => Connection.GetPropertyValue(Quadato.EplApi.DataModel.Properties.Connection.CONNECTION_ISCABLECONNECTION) == 1;

		public Connection[] ReferencedMergedObjects
		{
			// With nothing set, a new one-element array is returned on each read, so changing that
			// array's contents has no lasting effect.
			get => _referencedConnections ?? new Connection[]{ Connection };
			set => _referencedConnections = value;
		}

		protected override IEnumerable<MergedP8Object<P8Objects.Connection>> GetMergedP8Objects()
		{
			return MergedConnection
				.CreateMergedConnections(ReferencedMergedObjects)
				.Select(
					mergedConnection => new P8ApiMergedConnection(mergedConnection).GetMergedObjects()
				);
		}

		public override GroupedMergedP8Objects<MergedP8Object<P8Objects.Connection>, P8Objects.Connection> GetGroupedMergedP8Objects()
		{
			return new GroupedMergedConnections(GetMergedP8Objects());
		}

		protected override FunctionDefinition FunctionDefinition => Connection.FunctionDefinition;
		protected override IEnumerable<ArticleReference> ArticleReferences => Connection.ArticleReferences;
		/// <summary>
		/// A connection without a page reports page type 0.
		/// </summary>
		protected override int P8PageType => (int)(Connection.Page?.PageType??0);

		public override string VisibleDeviceTag
		{
			get
			{
				var visName = string.Empty;

				// Only the first definition point is read; with no points, or a missing or empty
				// visible tag property, the result is an empty string.
				var connectionDefinitionPoint = Connection.ConnectionDefPoints.FirstOrDefault();
				if (connectionDefinitionPoint?.Properties.Exists(Quadato.EplApi.DataModel.Properties.FunctionBase.FUNC_VIS_DEVICETAG) == true
					&& !connectionDefinitionPoint.Properties[Quadato.EplApi.DataModel.Properties.FunctionBase.FUNC_VIS_DEVICETAG].IsEmpty)
				{
					visName = connectionDefinitionPoint.Properties[Quadato.EplApi.DataModel.Properties.FunctionBase.FUNC_VIS_DEVICETAG];
				}

				return visName;
			}
		}

		protected Function GetEndFunction(Quadato.EplApi.DataModel.Function inputFunction, IDictionary<FullObjectId, Function> functionsDict)
		{
			// The lookup key combines type and object identifier, so both must match an existing
			// entry to reuse it.
			var functionIdentifier = new FullObjectId(inputFunction.TypeIdentifier, inputFunction.ObjectIdentifier);
			if (functionsDict.TryGetValue(functionIdentifier, out var foundFunctionMatch)) return foundFunctionMatch;

			// A function built on a miss is not added to the dictionary, so two connections to the
			// same unlisted function get separate instances.
			var retFunc = new Function();
			P8FunctionFactory.FillObject(inputFunction, retFunc);
			return retFunc;
		}

		private string GetEndPinName(Pin pin)
		{
			var retPinName = string.Empty;
			if (pin != null)
			{
				// Reading a pin's name can throw; the exception is logged at information level and
				// the designation stays empty instead of aborting the fill.
				try
				{
					retPinName = pin.Name;
				}
				catch (Exception exc)
				{
					Log.Write("Pin designation is empty:\n" + exc.Message, Log.VerbosityLevel.Information);
				}
			}

			return retPinName;
		}
	}
}
