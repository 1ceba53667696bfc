/*
 * Links connection lines to the function lines they join, in both directions. It first maps the
 * persistent Id of each child of every function line's Function to that line, then, for each
 * connection line that has a data object, looks up the function lines owning its source and target
 * and stores them on the connection. Each connection is then added to those function lines'
 * LinkedConnections.
 */
namespace QUADATO.Harness.PlatformCore.DataModels;

using System.Collections.Generic;
using System.Linq;
using Common.Extensions;
using Core.Extensions;
using P8Objects;

/// <summary>
///     Builds a relational tree (extend relations) of <see cref="BaseLine" />s.
///     Tree structure is bidirectional.
/// </summary>
public static class DataModelRelationExtender
{
	/// <summary>
	///     Extends relations for the given list of <see cref="BaseLine" />.
	/// </summary>
	/// <param name="lines"></param>
	public static void ExtendRelations(List<BaseLine> lines)
	{
		var funcLinesWithPersistentId = new Dictionary<string, FunctionLine>();
		foreach (var functionLine in lines.OfType<FunctionLine>())
		{
			if (functionLine.GetDataObject() is Function function)
			{
				foreach (var child in function.Children)
				{
					// If two functions share a child persistent Id, the later function line
					// overwrites the earlier one.
					funcLinesWithPersistentId[child.PersistentId] = functionLine;
				}
			}
		}

		foreach (var connectionLine in
				 lines.EmptyIfNull().OfType<ConnectionLine>().Where(co => co.GetDataObject() != null))
		{
			// Must run before the next call, which reads the source and target lines set here.
			AssignSourceAndTargetLinesToConnectionLine(funcLinesWithPersistentId, connectionLine);
			AssignConnectionLineToConnectableLines(connectionLine, connectionLine.SourceParentLine,
				connectionLine.TargetParentLine);
		}
	}

	private static void AssignSourceAndTargetLinesToConnectionLine(Dictionary<string, FunctionLine> funcLinesWithPersistentId,
		ConnectionLine connectionLine)
	{
		connectionLine.SourceParentLine = funcLinesWithPersistentId.TryGetLineByChild(connectionLine.GetSource()
			?.Function);
		connectionLine.TargetParentLine = funcLinesWithPersistentId.TryGetLineByChild(connectionLine.GetTarget()
			?.Function);
	}

	private static void AssignConnectionLineToConnectableLines(ConnectionLine connectionLine, FunctionLine sourceLine,
		FunctionLine targetLine)
	{
		sourceLine?.LinkedConnections.Add(connectionLine);
		
		// A connection whose source and target are on the same function line is added to that line
		// only once.
		if (targetLine != null && sourceLine != targetLine)
		{
			targetLine.LinkedConnections.Add(connectionLine);
		}
	}
}
