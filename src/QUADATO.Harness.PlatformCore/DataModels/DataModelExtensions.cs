using System.Collections;
using QUADATO.Harness.Common.Extensions;

namespace QUADATO.Harness.PlatformCore.DataModels;

using System.Collections.Generic;
using System.Linq;
using Core.LibEntities;
using Enums;
using Harness.Core.Extensions;
using PlatformCore.Interfaces;
using P8Objects;

/// <summary>
///     Extension methods for Harness X Bridge data models (<see cref="BaseLine" />).
/// </summary>
public static class DataModelExtensions
{
	/// <summary>
	///     Extracts the main article line from the given <see cref="BaseLine" />.
	///     If applyFiltering flag is set to true, all potential main articles will be filtered by category types.
	/// </summary>
	/// <param name="model"></param>
	/// <param name="applyFiltering"></param>
	/// <returns></returns>
	public static MainArticleLine GetMainArticleLine(this BaseLine model, bool applyFiltering = true)
	{
		// A main article line is returned as it is.
		if (model is MainArticleLine line)
		{
			return line;
		}

		if (!applyFiltering)
		{
			return model.GetChildrenLines().OfType<MainArticleLine>().FirstOrDefault();
		}

		// Only children still included in the filter are considered.
		return model.GetChildrenInFilter().OfType<MainArticleLine>().FirstOrDefault();
	}

	/// <summary>
	///     Returns the related <see cref="CategoryType" /> for the given <see cref="IPlatformDatum" />s.
	/// </summary>
	/// <param name="platformObject"></param>
	/// <returns>Related category types</returns>
	public static CategoryType[] GetCategoryTypes(this IPlatformDatum platformObject)
	{
		// FlatCable lists the same types as Cable in reverse order; unknown import types get an
		// empty array.
		switch (platformObject.ImportType)
		{
			case ImportType.Connector:
			case ImportType.ConnectableObject:
			case ImportType.SensorSwitchPushbutton:
			case ImportType.RelayContactor:
			case ImportType.SignalDevice:
				return CategoryTypeExtension.GetTypes(ct => ct.IsInConnectorGroup()).ToArray();
			case ImportType.Terminal:
				return new[] {CategoryType.TerminalsNonSelector};
			case ImportType.Splice:
				return new[] {CategoryType.Splices};
			case ImportType.Capacitor:
				return new[] {CategoryType.Capacitors};
			case ImportType.Light:
				return new[] {CategoryType.Lightings};
			case ImportType.Resistor:
				return new[] {CategoryType.Resistors};
			case ImportType.SafetyFuse:
				return new[] {CategoryType.SafetyFusesUnknown};
			case ImportType.Assembly:
				return new[] {CategoryType.Inventory, CategoryType.Articles};
			case ImportType.Cable:
				return new[] {CategoryType.Cables, CategoryType.CablesUnknown};
			case ImportType.FlatCable:
				return new[] {CategoryType.CablesUnknown, CategoryType.Cables};
			case ImportType.Wire:
				return new[] {CategoryType.Lines};
			case ImportType.Accessory:
				return CategoryTypeExtension.GetAllNonGraphicalTypes().ToArray();
			default:
				return new CategoryType[] { };
		}
	}

	/// <summary>
	///     Extracts pin Id to full object Id mapping
	/// </summary>
	/// <param name="platformObject"></param>
	/// <returns></returns>
	public static Dictionary<PinIdList, FullObjectId> GetPins(this IPlatformDatum platformObject)
	{
		// Children without pins are skipped. Keys compare by reference, so equal pin lists of
		// different children give separate entries.
		var dictionary = new Dictionary<PinIdList, FullObjectId>();
		var function = platformObject.GetDataObjectFunction();
		if (function != null)
		{
			foreach (var child in function.Children)
			{
				var pinProperties = child.PinProperties;
				if (pinProperties.Count > 0)
				{
					dictionary.Add(pinProperties, child.FullObjectId);
				}
			}
		}

		return dictionary;
	}

	/// <summary>
	///     Extracts Data Object function from the given <see cref="IPlatformDatum" />.
	/// </summary>
	/// <param name="platformObject"></param>
	/// <returns></returns>
	public static Function GetDataObjectFunction(this IPlatformDatum platformObject)
	{
		// An article line takes the function of its parent line.
		return platformObject?.GetDataObject() as Function ??
			   (platformObject as ArticleLine)?.GetParentLine()?.GetDataObject() as Function;
	}
	
	/// <summary>
	/// Filters data models of type <see cref="TDataModel"/> by data models of type <see cref="TDatum"/>
	/// </summary>
	/// <param name="dataModels"></param>
	/// <param name="data"></param>
	/// <typeparam name="TDataModel">Type of data models to be filtered</typeparam>
	/// <typeparam name="TDatum">Type of the data to filter by</typeparam>
	/// <returns></returns>
	public static IEnumerable<TDataModel> FilterDataModelsByData<TDataModel, TDatum>(this IEnumerable<BaseLine> dataModels, IEnumerable<TDatum> data)
		where TDataModel : BaseLine
		where TDatum : P8Datum
	{
		// Keeps lines of TDataModel whose data object matches any datum; null data yields no
		// lines.
		return dataModels.EmptyIfNull().WhereNotNull().OfType<TDataModel>()
			.Where(dataModel => data.EmptyIfNull().Any(datum => datum.Match(dataModel.GetDataObject())));
	}
}
