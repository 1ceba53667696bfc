/*
 * Marks data-model lines that an import filter excludes by setting IncludedInFilter to false.
 * Nothing here sets the flag back to true, so lines keep their earlier value unless excluded.
 * SetupFilterFlag must run before FilterDataModelsByFilterFlag for the result to reflect the
 * filter. Lines are kept by the name of their root harness, optionally with lines outside any
 * harness and lines placed in chosen layout spaces. Then cables without wires, connections without
 * a cable definition and, when disabled, direct connections are removed from that kept set.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.Collections;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;

namespace QUADATO.Harness.PlatformCore.DataModels
{
  public static class DataFilter
  {
    public static void SetupFilterFlag(List<BaseLine> dataModelLines, ProjectImportFilter filter)
    {
      if (filter == null || dataModelLines == null)
      {
        return;
      }
      // Lines missing from the harness and layout selection are excluded first. The later steps
      // only narrow the lines that survive.
      var filteredLines = FilterObjectsByHarnessName(dataModelLines, filter.Harnesses, filter.LayoutSpaces, filter.IncludeObjectsNotInHarness, filter.ProPanelImportSettings.ImportConnectableObjects).ToList();
      FilterOutModelLines(dataModelLines.Except(filteredLines));

      FilterOutModelLines(FilterCablesAndConnections(filteredLines));

      if (!filter.IncludeDirectConnections)
      {
        FilterOutModelLines(FilterDirectConnectionsWithChildren(filteredLines));
      }
    }

    public static IEnumerable<BaseLine> FilterDataModelsByFilterFlag(IEnumerable<BaseLine> dataModelLines)
    {
      return dataModelLines.EmptyIfNull().Where(line => line.IncludedInFilter);
    }

    private static void FilterOutModelLines(IEnumerable<BaseLine> dataModels)
    {
      dataModels.EmptyIfNull().ForEach(line=>line.IncludedInFilter = false);
    }

    /// <summary>
    /// Metoda filtrující pevná spojení a jejich děcka v případě, že právě nejsou povolena v nastavení.
    /// </summary>
    /// <param name="dataModels">filtrovaný výsledek</param>
    /// <returns>Filtrované data modely</returns>
    private static IEnumerable<BaseLine> FilterDirectConnectionsWithChildren(IEnumerable<BaseLine> dataModels)
    {
      // A direct connection is an object line of Wire import type whose P8 data object has
      // FunctionId 10. Its lines from GetChildrenLines are excluded along with it.
      return dataModels.EmptyIfNull().OfType<ObjectLine>()
        .Where(line => line.ImportType == ImportType.Wire && (((line.GetDataObject() as P8ObjectBase)?.FunctionId) == 10))
        .SelectMany(dc => dc.GetChildrenLines().Prepend<BaseLine>(dc));
    }

    /// <summary>
    /// Metoda filtrující kabely a spojení z fitrovaných výsledků, pokud doposud nebyly zfiltrovány 
    /// (protože nepocházejí z Enclosure a ani nejsou obsaženy v harness).
    /// Pevná spojení mohou být filtrována dále v metodě <see cref="FilterDirectConnectionsWithChildren"/> pokud je to potřeba.
    /// </summary>
    /// <param name="dataModels">filtrovaný výsledek</param>
    /// <returns>Filtrované data modely</returns>
    private static IEnumerable<BaseLine> FilterCablesAndConnections(IEnumerable<BaseLine> dataModels)
    {
      // A matched line is excluded together with all its recursive descendants.
      return dataModels.EmptyIfNull().Where(dm => 
              (dm is ConnectionLine cl && cl.GetDataObject() is CableConnection cableConnection && cableConnection.CableDefinition == null)
            || (dm is CableLine c && !c.ChildrenWires.Any()))
                           .SelectMany(dm => dm.GetChildrenLinesRecursive().Prepend(dm));
    }

    private static IEnumerable<BaseLine> FilterObjectsByHarnessName(IEnumerable<BaseLine> dataModelLines, List<string> harnessNames, List<string> layoutSpaceNames,
      bool includeObjectsNotInHarness, bool importObjectsInLayoutSpace)
    {
      // Buckets every line under the name of the harness at the root of its parent chain. Lines
      // whose root is not a HarnessLine go under the empty string.
      var linesByHarnessParentName = new DictionaryKeyList<string, BaseLine>();
      var savedHarnessParents = new Dictionary<BaseLine, BaseLine>();

      foreach (var dataModelLine in dataModelLines.EmptyIfNull())
      {
        var relatedHarness = GetRelatedHarness(dataModelLine, savedHarnessParents);
        linesByHarnessParentName.Add(relatedHarness == null ? string.Empty : relatedHarness.GetName(), dataModelLine);
      }

      var addedLines = importObjectsInLayoutSpace ? GetLinesToAddDueToLayoutSpaces(dataModelLines, layoutSpaceNames) : new List<BaseLine>();
      // The empty-string bucket is requested only when objects outside harnesses are wanted.
      var includedHarnessNames = includeObjectsNotInHarness ? new List<string>{ string.Empty} : new List<string>();
      // TryGet gives null for names with no lines, which WhereNotNull drops. Distinct removes
      // lines reached both by harness and by layout space.
      return harnessNames.Concat(includedHarnessNames).Select(harnessName => linesByHarnessParentName.TryGet(harnessName)).WhereNotNull().SelectMany(l=>l).Concat(addedLines).Distinct();
    }

    private static List<BaseLine> GetLinesToAddDueToLayoutSpaces(IEnumerable<BaseLine> dataModelLines, List<string> layoutSpaces)
    {
      var addedLines = dataModelLines.Where(line => CanBeAdded(line, layoutSpaces)).ToList();
      var notHarnessParents = new HashSet<BaseLine>();

      // The loop walks backwards over the original entries, and parents are appended past index i,
      // so appended parents are never walked again. Example: an accessory under device D under
      // harness H adds D, then stops at H.
      for (int i = addedLines.Count - 1; i >= 0; i--)
      {
        var parentLine = addedLines[i].GetParentLine();
        while (parentLine != null)
        {
          // Stops at a harness or at a parent already walked. A parent that qualified on its own
          // can still appear twice, which Distinct later removes.
          if (notHarnessParents.Contains(parentLine) || parentLine is HarnessLine)
          {
            break;
          }

          notHarnessParents.Add(parentLine);
          addedLines.Add(parentLine);
          parentLine = parentLine.GetParentLine();
        }
      }
      
      return addedLines;
    }

    private static bool CanBeAdded(BaseLine line, List<string> layoutSpaceNames)
    {
      var function = line.GetDataObjectFunction();
      // A terminal strip qualifies only through its non-accessory children, checked recursively.
      if (line.ImportType == ImportType.TerminalStrip)
      {
        return line.GetChildrenLines().WhereNot(l => l is AccessoryLine).Any(l => CanBeAdded(l, layoutSpaceNames));
      }
      if (line is AccessoryLine && CanBeAdded(line.GetParentLine(), layoutSpaceNames))
      {
        return true;
      }
      // Other lines qualify when their 3D function refers to an enclosure item whose layout space
      // visible name is in the list.
      if (function?.Function3D?.GetReference() is HpDEnclosureItem layoutObject)
      {
        if (layoutSpaceNames.Contains(layoutObject.LayoutSpace?.GetReference()?.VisibleName))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Recursively climbs to the root line and returns it only if it is a HarnessLine, otherwise
    /// null. Results are cached for non-root lines. Example: wire W under connector C under harness
    /// H returns H and caches C→H and W→H.
    /// </summary>
    private static BaseLine GetRelatedHarness(BaseLine dataModelLine, Dictionary<BaseLine, BaseLine> savedHarnessParents)
    {
      if (savedHarnessParents.TryGetValue(dataModelLine, out var line))
      {
        return line;
      }

      if (dataModelLine.GetParentLine() == null)
      {
        return dataModelLine as HarnessLine;
      }

      var related = GetRelatedHarness(dataModelLine.GetParentLine(), savedHarnessParents);
      savedHarnessParents.Add(dataModelLine, related);
      return related;
    }
    
  }
}
