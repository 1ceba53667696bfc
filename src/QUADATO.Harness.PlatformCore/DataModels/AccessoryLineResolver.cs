/*
 * Works out, after matching old lines to new ones, which ceased accessory lines to drop and which
 * still-existing accessories to add again as outdated copies. Pairs whose old line is an accessory
 * or a ceased accessory are grouped first by the old parent line and then by accessory name. For
 * each name group, the old entries are compared with the number of same-named accessories under
 * the new parent. The surplus either removes the earliest ceased lines or brings back the last
 * matched accessories. Resolve returns the lines to remove and the groups to add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.DataModels
{
  public class AccessoryLineResolver
  {
    /// <summary>
    /// Caller-supplied lookup of an occurrence id for a line. For a ceased line, a null result
    /// sends it straight to removal, and a non-null result keeps it in the counting.
    /// </summary>
    private readonly Func<BaseLine, string> _findOccurrenceId;

    public AccessoryLineResolver(Func<BaseLine, string> findOccurrenceId)
    {
      _findOccurrenceId = findOccurrenceId;
    }


    /// <summary>
    /// The first tuple item holds old lines to remove and the second holds the accessory groups to
    /// add. Pairs of any other kind are ignored.
    /// </summary>
    public Tuple<List<BaseLine>, List<AccessoryGroup>> Resolve(List<MatchingDataPair> matchingPairs)
    {
      var ceasedLinesForRemove = new List<BaseLine>();
      var accessoryGroupForAdd = new List<AccessoryGroup>();
      // && binds tighter than ||, so the ImportType check applies only to ceased lines; any
      // AccessoryLine is always taken.
      var parentTree = matchingPairs.Where(pair => pair.OldLine is AccessoryLine || pair.OldLine is CeasedLine && pair.OldLine.ImportType == ImportType.Accessory)
                                    .GroupBy(pair => pair.OldLine.GetParentLine());
      foreach (var parentGroup in parentTree)
      {
        var partGroup = parentGroup.GroupBy(g => GetAccessoryPartName(g.OldLine));
        foreach (var group in partGroup)
        {
          var matchedOAL = group.Where(g => g.OldLine is AccessoryLine).ToList();
          var matchedOCL = group.Where(g => g.OldLine is CeasedLine).Select(old => new AccessoryGroup(_findOccurrenceId(old.OldLine), old.OldLine, old.NewLine)).ToList();
          matchedOCL.Where(ocl => ocl.Guid == null).ForEach(ocl => { ceasedLinesForRemove.Add(ocl.OldLine); });
          var unmatchedOCL = matchedOCL.Where(ocl => ocl.Guid != null).ToList();
          // Counts accessories with this name under the new parent of the first matched accessory
          // that has a new line. It is 0 when no such accessory exists, for example when the group
          // holds only ceased lines.
          var childrenAccessoriesNotInMatching = matchedOAL.FirstOrDefault(oal => oal.NewLine != null)?.NewLine.GetParentLine()?.GetChildrenLines().OfType<AccessoryLine>().Count(child => child.GetName() == group.Key) ?? 0;

          // When the new parent already holds at least as many same-named accessories as there are
          // old entries, nothing is outdated and every remaining ceased line is dropped.
          if (matchedOAL.Count + unmatchedOCL.Count <= childrenAccessoriesNotInMatching)
          {
            unmatchedOCL.ForEach(ocl => { ceasedLinesForRemove.Add(ocl.OldLine); });
            continue;
          }

          var accGroup = new List<AccessoryGroup>(unmatchedOCL);
          matchedOAL.ForEach(old => { accGroup.Add(new AccessoryGroup(_findOccurrenceId(old.OldLine), old.OldLine, old.NewLine)); });
          var outdatedCountOfAccessories = accGroup.Count(acc => !acc.Guid.IsNullOrEmpty()) - childrenAccessoriesNotInMatching;
          
          // K nejstarším Ceased lines budem přistupovat jako k odstraněným
          if (outdatedCountOfAccessories < unmatchedOCL.Count)
          {
            // Continuing that example, 1 < 2, so the first 2 - 1 = 1 ceased line is removed.
            unmatchedOCL.Take(unmatchedOCL.Count - outdatedCountOfAccessories).ForEach(ocl => { ceasedLinesForRemove.Add(ocl.OldLine); });
          }
          else
          {
            // ostatní nechám zahrát roli jako by existovaly a vezmu jich poslední outdatedCountOfAccessories - unmatchedOCL.Count
            accessoryGroupForAdd.AddRange(accGroup.Where(g => g.OldLine is AccessoryLine && g.Guid != null)
                                                  .GetLast(outdatedCountOfAccessories - unmatchedOCL.Count));
          }
        }
      }

      return Tuple.Create(ceasedLinesForRemove, accessoryGroupForAdd);
    }
    
    /// <summary>
    /// Grouping key within a parent. The filter in Resolve only lets accessory and ceased lines
    /// reach this method, so the empty-string default is not hit from there.
    /// </summary>
    private string GetAccessoryPartName(BaseLine line)
    {
      switch (line)
      {
        case AccessoryLine accessoryLine:
          return accessoryLine.GetName();
        case CeasedLine ceasedLine:
          return ceasedLine.GetName();
        default:
          return string.Empty;
      }
    }

    public class AccessoryGroup
    {
      public string Guid { get; private set; }
      public BaseLine OldLine { get; private set; }
      public BaseLine NewLine { get; private set; }
      public AccessoryGroup(string guid, BaseLine oldLine, BaseLine newLine)
      {
        Guid = guid;
        OldLine = oldLine;
        NewLine = newLine;
      }
    }
  }
}
