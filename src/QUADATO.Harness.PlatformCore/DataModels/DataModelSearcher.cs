namespace QUADATO.Harness.PlatformCore.DataModels;

using System.Collections.Generic;
using System.Linq;
using Core.Extensions;
using P8Objects;

/// <summary>
///     Searches data model tree for data models of specific types and data object types.
/// </summary>
public static class DataModelSearcher
{
	/// <summary>
	///     Searches line of type <see cref="T" /> by matching data object full object Ids.
	///     Returns null if none is found
	/// </summary>
	/// <param name="lines"></param>
	/// <param name="dataObject"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static T TryGetLine<T>(this List<BaseLine> lines, P8ObjectBase dataObject)
		where T : ObjectLine
	{
		// A null data object returns null before its persistent Id is read.
		if (dataObject == null)
		{
			return null;
		}

		// Lines without a data object are skipped. When several lines share the persistent Id, the
		// first one in list order wins.
		return lines.OfType<T>()
			.FirstOrDefault(l => l.GetDataObject() is { } datum && datum.PersistentId == dataObject.PersistentId);
	}

	/// <summary>
	///     Searches line of type <see cref="T" /> by matching persistent Ids to a child of the data object of the line..
	///     Returns null if none is found
	/// </summary>
	/// <param name="lines"></param>
	/// <param name="dataObject"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static T TryGetLineByChild<T>(this List<BaseLine> lines, P8ObjectBase dataObject)
		where T : ObjectLine
	{
		if (dataObject == null)
		{
			return null;
		}

		// Only lines whose data object is a Function are checked. A line matches when any child of
		// that function has the given persistent Id.
		return lines.OfType<T>().FirstOrDefault(l =>
			l.GetDataObject() is Function function &&
			function.Children.Any(child => child.PersistentId == dataObject.PersistentId));
	}

	/// <summary>
	///     Searches line of type <see cref="T" /> by matching keys (persistent Ids) in the given dictionary to persistent Id
	///     of the given data object. Returns null if none is found.
	/// </summary>
	/// <param name="lines"></param>
	/// <param name="dataObject"></param>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static T TryGetLineByChild<T>(this Dictionary<string, T> lines, P8ObjectBase dataObject) where T : ObjectLine
	{
		if (dataObject == null)
		{
			return null;
		}

		// This is a direct key lookup, so the dictionary must be keyed by persistent Id.
		return lines.GetValueRef(dataObject.PersistentId);
	}
}
