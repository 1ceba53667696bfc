/*
 * Rebuilds the line model after a re-import. New data is adapted into lines, and each old line is
 * paired with a matching new one. Options set in the UI are copied across those pairs, and old
 * lines left without a partner become ceased lines, which are appended after the new lines. Ceased
 * lines are built recursively, either under a matching new parent or under a ceased copy of their
 * old parent, and a dictionary keyed by old line stops any line from being built twice. Update
 * drives the whole process and clears its working lists on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.DataModels.Extensions;
using QUADATO.Harness.PlatformCore.DataModels.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    public class DataModelUpdater
    {
        private readonly DataModelAdaptor _adaptor;
        private readonly List<BaseLine> _newLines;
        private readonly List<CeasedLine> _ceasedLines;
        private readonly List<P8ObjectBase> _oldData;
        private readonly List<P8ObjectBase> _newData;
        private readonly IEnumerable<BaseLine> _oldLines;
        private readonly Func<BaseLine, string> _findOccurrenceId;
        private readonly ProjectImportSettings _importSettings;
        /// <summary>
        /// Lazy filter over the ceased candidates; it must be assigned before any
        /// ConstructCeasedLine call, because GetNewParentLine reads it.
        /// </summary>
        private IEnumerable<BaseLine> _candidateObjectCeasedLines;

        /// <summary>
        /// Maps each old line to the ceased line built for it, so children of the same old parent
        /// share one ceased parent.
        /// </summary>
        private Dictionary<BaseLine, BaseLine> _usedBaseLines;

        public DataModelUpdater(IEnumerable<BaseLine> oldLines, List<P8ObjectBase> oldData, List<P8ObjectBase> newData, Func<BaseLine, string> findOccurrenceId, ProjectImportSettings importSettings)
        {
            _adaptor = new DataModelAdaptor();
            _newLines = new List<BaseLine>();
            _ceasedLines = new List<CeasedLine>();
            _oldLines = oldLines;
            _oldData = oldData;
            _newData = newData;
            // A missing lookup is replaced by one that returns an empty string; that value is
            // non-null, so every line passes the null filters in Update.
            _findOccurrenceId = findOccurrenceId ?? (line => string.Empty);
            _importSettings = importSettings;
            _usedBaseLines = new Dictionary<BaseLine, BaseLine>();
        }

        /// <summary>
        /// This method builds the new data model lines and adds ceased lines for old lines that no longer match
        /// </summary>
        public List<BaseLine> Update()
        {
            _newLines.Clear();
            _usedBaseLines.Clear();
            // The new lines must exist before pairing, and before ApplyImportSettings sets rapid
            // flags that the acquire step may later overwrite.
            _newLines.AddRange(_adaptor.Adapt(_newData));
            ApplyImportSettings(_newLines);
            var matchingPairs = TryGetMatchingDataPairs(_oldLines.EmptyIfNull().ToList(), _newLines).ToList();
            AcquireUserDefinedOptionsFromOldDataModels(matchingPairs);
            // Main article, pin parent and pin lines are dropped before resolving, so they never
            // become ceased candidates or old ceased lines.
            var resolvedLinesSet = GetResolvedLinesSet(matchingPairs.WhereNot(pair => pair.OldLine is MainArticleLine || pair.OldLine is PinParentLine || pair.OldLine is PinLine).ToList());
            _candidateObjectCeasedLines = resolvedLinesSet.CeasedLineCandidates.Where(line => _findOccurrenceId(line) != null);
            // Lines that were already ceased in the old model are rebuilt with their stored
            // HarnessGuid rather than a looked-up occurrence id.
            resolvedLinesSet
                .OldCeasedLines.OfType<CeasedLine>()
                .Where(line => _findOccurrenceId(line) != null)
                .ForEach(ceasedLine => ConstructCeasedLine(ceasedLine, ceasedLine.HarnessGuid));

            _candidateObjectCeasedLines.EmptyIfNull()
                .ForEach(line => ConstructCeasedLine(line));

            // Each accessory group produces a ceased line from its old line, using the group's
            // Guid as the occurrence id.
            resolvedLinesSet
                .NewCeasedLinesForAccessories.EmptyIfNull()
                .ForEach(accessoryGroup => ConstructCeasedLine(accessoryGroup.OldLine, accessoryGroup.Guid));
            return _newLines.Concat(_ceasedLines).ToList();
        }

        private BaseLine ConstructCeasedLine(BaseLine oldDataModel, string guid = "")
        {
            // Main article lines are never turned into ceased lines, and null is returned for
            // them, as it is for a missing line.
            if (oldDataModel == null || oldDataModel is MainArticleLine) return null;

            // A cache hit returns the existing ceased line; without this check the Add into
            // _usedBaseLines below would throw on a duplicate key.
            var dataModel = TryGetModelFromCache(oldDataModel);
            if (dataModel != null) return dataModel;

            // The parent is resolved first and may itself be built recursively here as a ceased
            // line, before the child is attached to it.
            BaseLine newDataModelParent = GetNewParentLine(oldDataModel);

            // Example: with guid "" the lookup function supplies the id; with a non-empty guid
            // that guid is used unchanged.
            var occurrenceId = guid.IsNullOrEmpty() ? _findOccurrenceId(oldDataModel) : guid;

            var ceasedLine = oldDataModel.GetCeasedLine(occurrenceId, newDataModelParent);

            AddLineChildToParent(ceasedLine, newDataModelParent);

            _usedBaseLines.Add(oldDataModel, ceasedLine);

            _ceasedLines.Add(ceasedLine);
            return ceasedLine;
        }

        /// <summary>
        /// This method tries to get matching new parent line for <paramref name="oldDataModel"/>
        /// Steps:
        ///     1. get <paramref name="oldDataModel"/> parent
        ///     2. check if the parent is already registered to <see cref="_usedBaseLines"/> and return it if <see langword="true"/>
        ///     3. get new dataModelLine that matches old parent.
        ///     4. if <paramref name="oldDataModel"/> is caseLine i.e. level 0 or
        ///                     new dataModelParent == null
        ///             return ceased version of parent if it is a ceased candidate, otherwise null
        ///     5. return new dataModel parent
        /// </summary>
        private BaseLine GetNewParentLine(BaseLine oldDataModel)
        {
            // The parent is null whenever the old parent is not an ObjectLine.
            var oldDataModelParent = oldDataModel.GetParentLine() as ObjectLine;

            // If the old parent has already been ceased, the child attaches to that ceased line
            // instead of to a new line.
            var lineParentFromCache = TryGetModelFromCache(oldDataModelParent);

            if (lineParentFromCache != null) return lineParentFromCache;

            var newDataModelParent =
                _newLines.OfType<ObjectLine>()
                   .FirstOrDefault(n => n.Match(oldDataModelParent));

            // A level-0 line always takes this branch, even when a matching new parent exists.
            if (newDataModelParent == null || oldDataModel.GetLevel() == 0)
            {
                //No matching ceased candidate.
                if (!_candidateObjectCeasedLines.Any(c => c.Match(oldDataModelParent))) return null;

                // A parent that is a ceased candidate is built as a ceased line here, which can
                // recurse further up the tree.
                return ConstructCeasedLine(oldDataModelParent);
            }

            return newDataModelParent;
        }

        private BaseLine TryGetModelFromCache(BaseLine oldDataModel)
        {
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            if (oldDataModel != null && _usedBaseLines.TryGetValue(oldDataModel, out BaseLine result)) return result;

            return null;
        }

        private void AddLineChildToParent(BaseLine child, BaseLine parent)
        {
            child.SetParentLine(parent);
            // A null parent leaves the ceased line at the root, attached to nothing.
            parent?.AddChildrenLine(child);
        }

        /// <summary>
        /// Applies import settings to dataModel
        /// </summary>
        private void ApplyImportSettings(IEnumerable<BaseLine> newLines)
        {
            // Only main article lines with an empty name are selected; each one's parent, if it is
            // IRapidifiable, takes its rapid flag from AllowRapid.
            newLines
                .OfType<MainArticleLine>()
                .Where(mainLine => mainLine.GetName().IsNullOrEmpty())
                .Select(mainLine => mainLine.GetParentLine() as IRapidifiable)
                .WhereNotNull()
                .ForEach(line => line.IsRapid = _importSettings.AllowRapid);
        }

        /// <summary>
        /// Acquire option that were set in UI from  old dataModel to new data model
        /// </summary>
        private void AcquireUserDefinedOptionsFromOldDataModels(List<MatchingDataPair> matchingPairs)
        {
            // This runs after ApplyImportSettings, so for matched pairs the rapid flag copied from
            // the old line replaces the default set there.
            AcquireIgnorableOptionFromOldDataModels(matchingPairs);
            AcquireRapidifiableOptionFromOldDataModels(matchingPairs);
            AcquireDeletableOptionFromOldDataModels(matchingPairs);
            AcquirePlaceAccessoriesGraphicallyOptionFromOldDataModels(matchingPairs);
        }

        private void AcquirePlaceAccessoriesGraphicallyOptionFromOldDataModels(List<MatchingDataPair> matchingPairs)
        {
            GetMatchingDataModelPairsOfType<AccessoryLine>(matchingPairs)
                .ForEach(tuple =>
                {
                    tuple.Item2.PlaceAccessoryGraphically = tuple.Item1.PlaceAccessoryGraphically;
                });
        }

        private void AcquireIgnorableOptionFromOldDataModels(List<MatchingDataPair> matchingPairs)
        {
            GetMatchingDataModelPairsOfType<IIgnorable>(matchingPairs)
                .ForEach(tuple =>
                {
                    tuple.Item2.Ignored = tuple.Item1.Ignored;
                });
        }

        private void AcquireRapidifiableOptionFromOldDataModels(List<MatchingDataPair> matchingPairs)
        {
            GetMatchingDataModelPairsOfType<IRapidifiable>(matchingPairs)
                .ForEach(tuple =>
                {
                    // Rapid mode survives only when both the old line and the settings allow it;
                    // for example, old true with AllowRapid false gives false.
                    tuple.Item2.IsRapid = tuple.Item1.IsRapid && _importSettings.AllowRapid;
                });
        }

        private void AcquireDeletableOptionFromOldDataModels(List<MatchingDataPair> matchingPairs)
        {
            GetMatchingDataModelPairsOfType<IDeleteable>(matchingPairs)
                .ForEach(tuple =>
                {
                    tuple.Item2.MarkedForDeletion = tuple.Item1.MarkedForDeletion;
                });
        }

        /// <summary>
        /// <para>This method gets resolved lines set</para>
        /// <para>Steps: </para>
        /// <list type="number">
        /// <item>Get data pairs that have a matching line in the new DataModel</item>
        /// <item>Get ceased line candidates that are not used for any <see langword="MatchingDataPair"/></item>
        /// <item>Resolve accessory lines using <see cref="AccessoryLineResolver"/></item>
        /// <item>Resolve ceased lines from unused old <see langword="BaseLine"/></item>
        /// </list>
        /// </summary>
        private ResolvedLinesSet GetResolvedLinesSet(List<MatchingDataPair> dataPairs)
        {
            // Pairs that found a new partner; the other pairs are split below into candidates and
            // old ceased lines.
            var matchingPairs = dataPairs.Where(pair => pair.NewLine != null).ToList();

            // Accessory lines are left out here because AccessoryLineResolver handles them.
            var ceasedLineCandidates =
                dataPairs
                    .Where(pair => pair.NewLine == null && !(pair.OldLine is CeasedLine) && !(pair.OldLine is AccessoryLine))
                    .Select(pair => pair.OldLine);

            var oldCeasedLines =
                dataPairs
                    .Where(pair => pair.OldLine is CeasedLine)
                    .Select(pair => pair.OldLine);

            var resolver = new AccessoryLineResolver(_findOccurrenceId);

            var resolverResult = resolver.Resolve(dataPairs);

            return new ResolvedLinesSet
            {
                AllDataPairs = dataPairs,
                MatchingDataPairs = matchingPairs,
                CeasedLineCandidates = new List<BaseLine>(ceasedLineCandidates),
                NewCeasedLinesForAccessories = resolverResult.Item2,
                OldCeasedLines = new List<BaseLine>(oldCeasedLines.Except(resolverResult.Item1)),
            };
        }

        /// <summary>
        /// <para>This method pairs each old line with the first not yet used new line that matches it</para>
        /// </summary>
        public static IEnumerable<MatchingDataPair> TryGetMatchingDataPairs(IEnumerable<BaseLine> oldData, IEnumerable<BaseLine> newData)
        {
            var usedNewLines = new HashSet<BaseLine>();

            // The Select is lazy and shares one usedNewLines set, so the result must be enumerated
            // only once; a second pass would find every line already marked used.
            return oldData.EmptyIfNull()
                    .Select(old => new MatchingDataPair(old, GetUnusedMatchingLine(usedNewLines, newData.EmptyIfNull().Where(n => n.Match(old)).ToList())));
        }

        /// <summary>
        /// returns first line from <paramref name="candidates"/> that is not in <paramref name="usedNewLines"/>
        /// </summary>
        private static BaseLine GetUnusedMatchingLine(HashSet<BaseLine> usedNewLines, List<BaseLine> candidates) => candidates.FirstOrDefault(usedNewLines.Add);

        /// <summary>
        /// A pair is kept only when both of its lines are of type T; pairs with a null new line are
        /// dropped as well.
        /// </summary>
        private static IEnumerable<Tuple<T, T>> GetMatchingDataModelPairsOfType<T>(List<MatchingDataPair> matchingPairs)
            where T : class => matchingPairs.Select(pair => new Tuple<T, T>(pair.OldLine as T, pair.NewLine as T)).Where(tuple => tuple.Item1 != null && tuple.Item2 != null);

        /// <summary>
        /// Holds the groups of lines that GetResolvedLinesSet splits the data pairs into, for
        /// Update to build ceased lines from.
        /// </summary>
        private class ResolvedLinesSet
        {
            public List<MatchingDataPair> AllDataPairs;
            public List<MatchingDataPair> MatchingDataPairs;
            public List<BaseLine> CeasedLineCandidates;
            public List<AccessoryLineResolver.AccessoryGroup> NewCeasedLinesForAccessories;
            public List<BaseLine> OldCeasedLines;
        }
    }
}
