/*
 * Builds parent–child hierarchies from a flat list of imported P8 functions and returns the
 * top-level objects used for harness construction. GroupFunctionsToHarnessObjects runs fixed
 * stages. First, functions sharing a GroupingKey are tied to a Connector or PlcBox candidate whose
 * FullDt they extend, or to a fabricated parent. Next, wires and shields are gathered under cables
 * and terminals under terminal strips. Last, black boxes push their part numbers onto matching
 * parents. The stages talk to each other only by mutating the Function objects (Parent, Children,
 * Articles, part numbers) and the input list, so each stage sees the links and strips created by
 * the stages before it. Tag matching throughout relies on DeviceTagIsComplementToRadical.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.ImportParser
{
    /// <summary>
    /// Static class for grouping P8 functions to buildable structures.
    /// </summary>
    public static class FunctionsGrouping
    {
        /// <summary>
        /// Returns the functions with no Parent, deduplicated by PersistentId so that the first
        /// occurrence wins.
        /// </summary>
        public static List<Function> GetListOfParents(List<Function> functionList)
        {
            return
                functionList
                    .Where(func => func.Parent == null)
                    .Distinct(func => func.PersistentId)
                    .ToList();
        }

        /// <summary>
        /// Groups P8 functions by the criteria present in DT - devices that belong to the same assemblage will be grouped together
        /// </summary>
        /// <param name="functionList">The functions to be grouped</param>
        /// <returns>List of grouped functions (Parent - Children structure) </returns>
        public static List<Function> GroupFunctionsToHarnessObjects(List<Function> functionList)
        {
            // The result collects parents from AssignParents, cables from ProcessCables and strips
            // from ProcessTerminalStrips, in that order; blackbox processing only mutates objects
            // already in it.
            var result = new List<Function>();

            // Functions with an empty GroupingKey or an ImportType of TerminalStrip never enter
            // these groups.
            var groups = GroupFunctionsByGroupingIdentifier(functionList);
            result.AddRange(AssignParents(groups));

            // Cables are handled after AssignParents, so wire groups may already carry a Parent,
            // which FabricateParentsForChildrenEquivalenceClasses then reassigns when a cable tag
            // matches.
            result.AddRange(ProcessCables(functionList));
            // Adds the fabricated strips to functionList itself, which is how
            // ProcessTerminalStrips finds them; the returned list is not needed here.
            CreateTerminalStripParents(functionList);
            result.AddRange(ProcessTerminalStrips(functionList));
            // Must run last because it reads Parent links created by all earlier stages.
            ProcessBlackboxes(functionList);

            return result;
        }

        /// <summary>
        /// Assigns Device Parent to functions
        /// </summary>
        /// <param name="groupedFunctions">The functions to be assigned parents</param>
        /// <returns>List of grouped functions (Parent - Children structure) </returns>
        private static List<Function> AssignParents(List<List<Function>> groupedFunctions)
        {
            // Collects every parent that this method links or fabricates; it is the method's
            // return value.
            var assembledAndDeviceGroups = new List<Function>();
            
            // Shields are dropped from these group lists only. The lists come from GroupBy, so
            // functionList still holds the shields for ProcessCables.
            foreach (var group in groupedFunctions)
                group.RemoveAll(fcn => fcn.FunctionCategory == (int) FuncDefCategory.Shield);
            
            // Removing empty groups guarantees that First() below always has an element.
            groupedFunctions.RemoveAll(list => list.IsEmpty());

            // Candidates are all Connector and PlcBox functions across every group, so a group can
            // be parented by a candidate from another group.
            var parentsCandidates = GetParentDevices(groupedFunctions);

            foreach (var currentFuncGroup in groupedFunctions)
            {
                // The members of a group that are not themselves candidates become the children to
                // attach.
                var functionsWithoutParents = currentFuncGroup.Except(parentsCandidates).ToList();

                if (!functionsWithoutParents.IsNullOrEmpty())
                {
                    // Matching uses only the first child's FullDt. A candidate qualifies when its
                    // FullDt equals that tag or, joined with the separator and the child's last
                    // segment, rebuilds it.
                    var parentCandidatesOfCurrentFuncGroup = parentsCandidates
                        .Where(parentCandidate =>
                            DeviceTagIsComplementToRadical(
                                parentCandidate.FullDt,
                                functionsWithoutParents.First().FullDt))
                        .ToList();
                    
                    // Two or more matching candidates only trigger this call; processing continues
                    // with the first match.
                    if(parentCandidatesOfCurrentFuncGroup.CountAtLeast(2))
                        RedPillMod.Fail("dev.user", $"Assigning parents warning - more parents in grouped functions");

                    // Desired parent is the first function with entered article number
                    var parent = parentCandidatesOfCurrentFuncGroup.FirstOrDefault();

                    if (parent != null)
                    {
                        // Links both directions: each child points to the parent and the parent's
                        // Children list receives them.
                        functionsWithoutParents.ForEach(child => child.Parent = parent);
                        assembledAndDeviceGroups.Add(parent);
                        parent.Children.AddRange(functionsWithoutParents);
                    }
                }
            }

            // The second pass runs over every group, including those just parented, and decides
            // articles and 3D references.
            foreach (List<Function> groupedFunction in groupedFunctions)
            {
                // The representative is the first member with a non-blank main part number,
                // otherwise the first member. For example, in [A (no part), B (part P)], B is
                // chosen.
                var classRepresentant =
                    groupedFunction.Where(child => !child.MainArticle.PartNumber.IsNullOrWhiteSpace())
                        .ToList()
                        .FirstOrDefault() ??
                    groupedFunction.First() ?? new Function();

                if (classRepresentant.FunctionCategory == (int) FuncDefCategory.Cable
                    || classRepresentant.FunctionCategory == (int) FuncDefCategory.Wire)
                {
                    // For cables and wires, the representative's own articles are replaced by its
                    // main article plus every other valid main or accessory article of the group,
                    // all demoted to accessories.
                    classRepresentant.Articles = ProcessAccessoryArticles(groupedFunction, classRepresentant, true);
                }
                else
                {
                    // With addAccessories false, only the representative's main article is
                    // returned. Other members' main articles are still demoted to accessories in
                    // place.
                    var collectedAccesories = ProcessAccessoryArticles(groupedFunction, classRepresentant, false);

                    // Pools the 3D references of all group members into one collection.
                    var associatedFunctions = new Function3DReferences(groupedFunction.SelectMany(f => f.Associated3DFunctions));

                    // True when the first pass chose this representative as a parent, so it
                    // already heads the hierarchy and only needs the pooled references.
                    if (assembledAndDeviceGroups.Contains(classRepresentant))
                    {
                        classRepresentant.Associated3DFunctions = associatedFunctions;
                    }
                    else
                    {
                        // A fabricated parent gets the representative's category; its FunctionId
                        // is a plug definition only when that category is Connector.
                        FuncDefCategory categoryOfClassRepresentant = (FuncDefCategory) classRepresentant.FunctionCategory;

                        // If the representative already has a parent, that parent is reused;
                        // otherwise a new one copies the representative's designations and gets
                        // the shared fake parent object id.
                        Function parent = (Function) (classRepresentant.Parent ?? new Function
                        {
                            FullDt = classRepresentant.FullDt,
                            DisplayedDt = classRepresentant.DisplayedDt,
                            FunctionText = classRepresentant.FunctionText,
                            IdentifyingDt = classRepresentant.IdentifyingDt,
                            IdentifyingDtWithoutProjStruc = classRepresentant.IdentifyingDtWithoutProjStruc,
                            FunctionId = (int) ResolveParentFunctionDefinitionId(groupedFunction, categoryOfClassRepresentant),
                            HarnessName = classRepresentant.HarnessName,
                            FullObjectId = new FullObjectId(17, FullObjectId.FakeParentObjectId),
                            FunctionCategory = (int) categoryOfClassRepresentant
                        });

                        // Inserting at index 0 puts the collected main article ahead of any
                        // articles the parent already had.
                        parent.Articles.InsertRange(0, collectedAccesories.ToArray());
                        parent.Associated3DFunctions = associatedFunctions;

                        if (classRepresentant.ImportType == ImportType.Terminal)
                        {
                            // Maps each terminal member's Level to its pin designation, so the
                            // parent knows the designation per level.
                            var levelDesignations = new StringDict();

                            groupedFunction.Where(f => f.ImportType == ImportType.Terminal).ForEach(f =>
                                levelDesignations[f.Level] = f.TerminalPinDesignation);

                            parent.TerminalDevicePosition = classRepresentant.TerminalDevicePosition;
                            parent.FullDtWithDevicePosition = classRepresentant.FullDtWithDevicePosition;
                            parent.TerminalLevelDesignations = levelDesignations;
                            parent.TerminalPinDesignation = classRepresentant.TerminalPinDesignation;
                        }

                        // A reused parent may already be in the list from the first pass, so the
                        // Contains check prevents adding it twice.
                        if (!assembledAndDeviceGroups.Contains(parent))
                            assembledAndDeviceGroups.Add(parent);

                        // Members are linked only to a newly fabricated parent; when the
                        // representative already had a parent, existing links are left as they
                        // are.
                        if (classRepresentant.Parent == null)
                        {
                            foreach (var function in groupedFunction)
                            {
                                function.Parent = parent;
                            }

                            parent.Children.AddRange(groupedFunction);
                        }
                    }
                }
            }

            return assembledAndDeviceGroups;
        }

        /// <summary>
        /// Gathers articles from a group and normalizes their PartNumberType. For each function it
        /// keeps at most one main article, and only for functions whose PersistentId equals the
        /// representative's. Every other valid main or accessory article is rewritten to
        /// Accessories in place, which changes the Article objects held by the functions
        /// themselves. Those demoted articles are returned only when addAccessories is true.
        /// Articles of any other PartNumberType, and invalid articles, are ignored.
        /// </summary>
        private static ArticleList ProcessAccessoryArticles(List<Function> groupedFunctions, Function classRepresentant, bool addAccessories)
        {
            ArticleList collectedArticles = new ArticleList();

            void CollectArticles(ArticleList articles, bool demoteMainArticle)
            {
                Article mainArticle = null;
                // For non-representative functions, mainArticle stays null, so all their valid
                // main articles fall through to demotion.
                if (!demoteMainArticle)
                {
                    mainArticle = articles.FirstOrDefault(p => p.PartNumberType == PartAllocation.MainPart && p.IsValid);
                }

                if (mainArticle != null)
                {
                    collectedArticles.Add(mainArticle);
                }

                // Excluding mainArticle keeps the one retained main article from being demoted
                // alongside the rest.
                foreach (var article in articles.Where(p => p.IsValid && !p.Equals(mainArticle)))
                {
                    // Other main and accessory articles become accessories
                    if (article.PartNumberType == PartAllocation.MainPart ||
                        article.PartNumberType == PartAllocation.Accessories)
                    {
                        article.PartNumberType = PartAllocation.Accessories;
                        if (addAccessories)
                        {
                            collectedArticles.Add(article);
                        }
                    }
                }
            }

            foreach (var func in groupedFunctions)
            {
                // Passing true for every function that is not the representative is what makes the
                // representative's main article the only main article that survives.
                CollectArticles(func.Articles, func.PersistentId != classRepresentant.PersistentId);
            }

            return collectedArticles;
        }

        /// <summary>
        /// Attaches each GroupingKey class of the child categories to the first parentCategory
        /// function whose FullDt the first child extends. It then builds parents for the classes
        /// left without one and returns only those newly built parents.
        /// </summary>
        private static List<Function> FabricateParentsForChildrenEquivalenceClasses(this List<Function> functions, FuncDefCategory parentCategory,
            List<FuncDefCategory> childCategories)
        {
            var parentCandidates =
                functions.GetDevicesOfGivenCategory(parentCategory);

            var childrenEquivalenceClasses =
                CreateDeviceEquivalenceClassesOfCategoryAndFullDt(functions, childCategories);

            // Every member's Parent is overwritten, whatever an earlier stage set.
            childrenEquivalenceClasses.ForEach(childrenEquivalenceClass =>
            {
                var parentCandidatesOfCurrentClass =
                    parentCandidates.Where(parentCandidate =>
                            DeviceTagIsComplementToRadical(parentCandidate.FullDt,
                                childrenEquivalenceClass.First().FullDt))
                        .ToList();

                var parent = parentCandidatesOfCurrentClass.FirstOrDefault();
                if (parent != null)
                {
                    childrenEquivalenceClass.ForEach(child => child.Parent = parent);
                    parent.Children.AddRange(childrenEquivalenceClass);
                }
            });

            // Receives all classes, including the ones just parented; those keep their existing
            // parent and are not added to the returned list.
            return FabricateParentsForRogueChildrenEquivalenceClasses(childrenEquivalenceClasses, parentCategory);
        }

        // Unsure about brackets:
        //    { { "10/HK1.S1 : 2" }, { "10/HK1.S2 : 1", "10/HK1.S1 : 1" } }
        //    Here, the parent "10/HK1.S1" lies within the rogue equivalence class.
        //    Perhaps, clients shouldn't model stuff like that
        private static List<Function> FabricateParentsForRogueChildrenEquivalenceClasses(
            this List<List<Function>> childrenEquivalenceClasses, FuncDefCategory parentCategory)
        {
            // Only parents created in this call end up here, each once.
            var newParents = new List<Function>();
            // Holds, for each class and at the same index, its first child with a non-blank main
            // part number, or an empty Function when none has one.
            var newParentCandidates = childrenEquivalenceClasses.Select(childrenEquivalenceClass =>
                    childrenEquivalenceClass.FirstOrDefault(child => !child.MainArticle.PartNumber.IsNullOrWhiteSpace()))
                .Select(child => child ?? new Function()).ToList();

            for (var i = 0; i < childrenEquivalenceClasses.Count; i++)
            {
                // Classes are built from GroupingKeys of their own members, so each class has at
                // least one element.
                var child = childrenEquivalenceClasses[i].First();

                // The parent is decided by the first child alone. If it already has one, that
                // object is reused, even when other members differ.
                var parent = (Function) (child.Parent ?? new Function
                {
                    FullDt = child.FullDt,
                    DisplayedDt = child.DisplayedDt,
                    FunctionText = child.FunctionText,
                    IdentifyingDt = child.IdentifyingDt,
                    IdentifyingDtWithoutProjStruc = child.IdentifyingDtWithoutProjStruc,
                    FunctionCategory = (int) parentCategory,
                    FunctionId = (int) ResolveParentFunctionDefinitionId(childrenEquivalenceClasses[i], parentCategory),
                    HarnessName = child.HarnessName,
                    FullObjectId = new FullObjectId(17, FullObjectId.FakeParentObjectId),
                    Articles =
                        new ArticleList(newParentCandidates[i].Articles.Where(article =>
                            article.PartNumberType == PartAllocation.MainPart))
                });

                // Terminal data is written even onto a reused parent, overwriting its position and
                // level designations.
                if (child.ImportType == ImportType.Terminal)
                {
                    StringDict levelDesignations = new StringDict();

                    childrenEquivalenceClasses[i].ForEach(f =>
                        levelDesignations[f.Level] = f.TerminalPinDesignation);
                    parent.TerminalDevicePosition = child.TerminalDevicePosition;
                    parent.FullDtWithDevicePosition = child.FullDtWithDevicePosition;
                    parent.TerminalLevelDesignations = levelDesignations;
                }

                // Only when the first child had no parent are the class members linked and the
                // parent recorded as new.
                if (child.Parent == null)
                {
                    foreach (var f in childrenEquivalenceClasses[i])
                        f.Parent = parent;

                    parent.Children.AddRange(childrenEquivalenceClasses[i]);
                    if (!newParents.Contains(parent))
                    {
                        newParents.Add(parent);
                    }
                }
            }


            return newParents;
        }

        /// <summary>
        /// Gets the representants of equivalence classes such that: For each group of
        /// functions with the same grouping identifier, there is a function with this
        /// grouping identifier in the return collection.
        /// * The function group identifier is defined in the function definition.
        /// </summary>
        /// <returns>group identifier - list of functions, one to one mapping</returns>
        private static List<List<Function>> GroupFunctionsByGroupingIdentifier(List<Function> devices)
        {
            // GroupBy keeps keys in first-appearance order; null or empty GroupingKeys are
            // discarded, while whitespace-only keys are kept.
            return devices
                .Where(f=> !(f.ImportType == ImportType.TerminalStrip))
                .GroupBy(d => d.GroupingKey)
                .Where(g => g.Key.IsNotNullOrEmpty())
                .Select(grp => grp.ToList())
                .ToList();
        }
        /// <summary>
        /// Creates groups of equivalent functions. All functions are of category format
        /// and were already chosen to be equivalent.
        /// </summary>
        /// <param name="devices">The functions to be grouped.</param>
        /// <param name="categories">The format of functions to be grouped.</param>
        /// <returns>The groups of functions</returns>
        private static List<List<Function>> CreateDeviceEquivalenceClassesOfCategoryAndFullDt(
            List<Function> devices, List<FuncDefCategory> categories)
        {
            // Functions are collected category by category, so a function can appear twice only if
            // it is listed twice in the input.
            var devicesOfGivenCategory = new List<Function>();

            foreach (var cat in categories)
            {
                devicesOfGivenCategory.AddRange(devices.GetDevicesOfGivenCategory(cat));
            }

            // Unlike GroupFunctionsByGroupingIdentifier, whitespace-only keys are dropped here.
            // Each distinct key yields one non-empty class, in first-appearance order.
            return devicesOfGivenCategory
                .Select(device => device.GroupingKey)
                .WhereNot(string.IsNullOrWhiteSpace)
                .Distinct()
                .Select(groupingIdentifier => devicesOfGivenCategory
                    .Where(device => device.GroupingKey == groupingIdentifier)
                    .ToList())
                .ToList();
        }

        /// <summary>
        /// A null list yields an empty result and null entries are skipped.
        /// </summary>
        public static List<Function> GetDevicesOfGivenCategory(this List<Function> devices,
            FuncDefCategory category)
        {
            return devices
                .EmptyIfNull()
                .WhereNotNull()
                .Where(device => device.FunctionCategory == (int) category)
                .ToList();
        }

        /// <summary>
        /// Flattens the groups and keeps functions whose category is in ParentCategories (Connector
        /// or PlcBox).
        /// </summary>
        public static List<Function> GetParentDevices(this List<List<Function>> devices)
        {
            return devices
                .SelectMany(f => f)
                .EmptyIfNull()
                .WhereNotNull()
                .Where(device => ParentCategories.Contains((FuncDefCategory) device.FunctionCategory))
                .ToList();
        }

        /// <summary>
        /// Returns whether an device with tag 'parentCandidateFullDt' is a complement
        /// of 'allegedChildFullDt' the signal radical at the appropriate location.
        /// </summary>
        private static bool DeviceTagIsComplementToRadical(string parentCandidateFullDt, string allegedChildFullDt)
        {
            // Blank tags never match, so an unset FullDt cannot create a parent link.
            if (allegedChildFullDt.IsNullOrWhiteSpace() || parentCandidateFullDt.IsNullOrWhiteSpace())
            {
                return false;
            }

            if (parentCandidateFullDt == allegedChildFullDt)
            {
                return true;
            }

            // TryGetRadical returns the last segment after splitting on the separator. For a
            // separator s and a child tag "X s Y s R", the radical is R, and only the parent tag
            // "X s Y" rebuilds the child. A child without the separator yields itself as radical,
            // which can never rebuild, so only exact equality matches.
            string childRadical = allegedChildFullDt.TryGetRadical(P8Separators.BeforeDevice);

            return parentCandidateFullDt.ComposeFullDt(P8Separators.BeforeDevice,
                       childRadical) == allegedChildFullDt;
        }

        /// <summary>
        /// Finds, for each black box with a part number, the single parent device whose tag lies
        /// under the black box tag. It copies the black box's part number, variant and 3D
        /// references onto that parent. Parents are gathered from the Parent links set by the
        /// earlier stages.
        /// </summary>
        private static void ProcessBlackboxes(List<Function> devices)
        {
            // Parents are deduplicated by FullDt and category, so two distinct objects with the
            // same tag and category count once.
            var allParents = GetAllParentDevices(devices);

            var blackboxes = devices.GetDevicesOfGivenCategory(FuncDefCategory.BlackBox)
                .Where(d => d.MainArticle.PartNumber.IsNotNullOrEmpty())
                .ToList();

            foreach (var blackbox in blackboxes)
            {
                var blackboxDesignation = blackbox.FullDt;

                // Here the black box plays the candidate role. A parent matches if its FullDt
                // equals the black box tag or is that tag plus the separator and its own last
                // segment. The black box's own parent is excluded.
                var blackboxParents = allParents.Where(parent => parent != (Function) blackbox.Parent &&
                        DeviceTagIsComplementToRadical(blackboxDesignation, parent.FullDt))
                    .ToList();

                // Zero or several matches leave every parent unchanged; an invalid main article
                // also blocks the copy.
                if (blackboxParents.Count() == 1 && blackbox.MainArticle.IsValid)
                {
                    var blackboxParent = blackboxParents.First();
                    blackboxParent.MainArticle.PartNumber = blackbox.MainArticle.PartNumber;
                    blackboxParent.MainArticle.PartVariant = blackbox.MainArticle.PartVariant;
                    blackboxParent.Associated3DFunctions = blackbox.Associated3DFunctions;
                }
            }

            // This filter is the complement of the one above, so every black box either transfers
            // its data or has its 3D references cleared.
            var blackboxesWithoutParts = devices
                .GetDevicesOfGivenCategory(FuncDefCategory.BlackBox).Where(d => d.MainArticle.PartNumber.IsNullOrEmpty())
                .ToList();

            foreach (var blackboxWithoutPart in blackboxesWithoutParts)
            {
                blackboxWithoutPart.Associated3DFunctions.Clear();
            }

        }

        /// <summary>
        /// Builds cable parents for wire and shield classes, then adds existing cable functions
        /// whose FullDt is not already a key in the fabricated cables' lookup. An existing cable
        /// that was matched to wires is not among the fabricated parents, so it is added by the
        /// second step.
        /// </summary>
        private static List<Function> ProcessCables(List<Function> functionList)
        {
            var createdCables = new List<Function>();
            createdCables.AddRange(functionList.FabricateParentsForChildrenEquivalenceClasses(FuncDefCategory.Cable,
                new List<FuncDefCategory> { FuncDefCategory.Wire, FuncDefCategory.Shield }));
            var definitionsFullDt = createdCables.CableDefintionsByFullDt();

            createdCables.AddRange(functionList.GetDevicesOfGivenCategory(FuncDefCategory.Cable)
                .Where(cableDef => !definitionsFullDt.ContainsKey(cableDef.FullDt)).ToList());

            return createdCables;
        }

        /// <summary>
        /// Creates a terminal strip for each IdentifyingDt whose terminals have at least two
        /// distinct device positions and no existing strip. For example, terminals of X1 at
        /// positions 1 and 2 produce strip X1, while terminals all at position 1 produce none.
        /// </summary>
        private static List<Function> CreateTerminalStripParents(List<Function> functionList)
        {
            var terminalGroupsByDesignation = functionList
                .Where(func =>
                    func.FunctionCategory == (int) FuncDefCategory.Terminal &&
                    func.TerminalDevicePosition.IsNotNullOrEmpty())
                .GroupBy(func => func.IdentifyingDt);

            // This query is deferred and re-evaluated on each Contains call, so it also sees
            // strips appended below. That does not change the outcome, because each group key
            // occurs once.
            var existingTerminalStrips = functionList
                .Where(func => func.FunctionCategory == (int) FuncDefCategory.TerminalStrip)
                .Select(k => k.IdentifyingDt);

            var createdStrips = new List<Function>();

            foreach (var terminalGroup in terminalGroupsByDesignation)
            {
                // Groups are never empty, so a count other than 1 means two or more positions.
                if (!existingTerminalStrips.Contains(terminalGroup.Key) &&
                    terminalGroup.Select(term => term.TerminalDevicePosition).Distinct().Count() != 1)
                {
                    var firstTerminal = terminalGroup.ToList()[0];

                    Function createdStrip = new Function
                    {
                        FullDt = firstTerminal.IdentifyingDt,
                        DisplayedDt = firstTerminal.DisplayedDt,
                        FunctionText = firstTerminal.FunctionText,
                        IdentifyingDt = firstTerminal.IdentifyingDt,
                        IdentifyingDtWithoutProjStruc = firstTerminal.IdentifyingDtWithoutProjStruc,
                        FunctionCategory = (int) FuncDefCategory.TerminalStrip,
                        FunctionId = firstTerminal.FunctionId,
                        HarnessName = firstTerminal.HarnessName,
                        FullObjectId = new FullObjectId(17, FullObjectId.FakeParentObjectId),
                    };

                    createdStrips.Add(createdStrip);
                    // Appending to the caller's list is what lets ProcessTerminalStrips find the
                    // new strip.
                    functionList.Add(createdStrip);
                }
            }

            return createdStrips;
        }

        /// <summary>
        /// Links the distinct parents of terminal functions to the strip with the same
        /// IdentifyingDt. It returns every strip, pre-existing or fabricated, whether or not
        /// anything was linked.
        /// </summary>
        private static List<Function> ProcessTerminalStrips(List<Function> functionList)
        {
            var terminalStrips = functionList.GetDevicesOfGivenCategory(FuncDefCategory.TerminalStrip);
            if (terminalStrips.IsNullOrEmpty()) return new List<Function>();
            var terminalDevices = functionList.GetDevicesOfGivenCategory(FuncDefCategory.Terminal);
            // The loop works on the terminals' parents, deduplicated by ReferenceId, not on the
            // terminals themselves; a null parent can appear once.
            var parentReferencesOfMembers =
                terminalDevices.Select(childTerminal => childTerminal.Parent).Distinct(parent => parent?.ReferenceId)
                    .ToList();

            foreach (Function terminal in parentReferencesOfMembers)
            {
                var parentStrip =
                    terminalStrips.FirstOrDefault(term => term.IdentifyingDt.Equals(terminal?.IdentifyingDt));

                if (parentStrip != null)
                {
                    parentStrip.Children.Add(terminal);
                    terminal.Parent = parentStrip;
                    // The strip's valid main articles become accessories when a member is
                    // attached; repeating this for later members changes nothing more.
                    foreach (var art in parentStrip.Articles.Where(art =>
                        art.IsValid && art.PartNumberType == PartAllocation.MainPart))
                    {
                        art.PartNumberType = PartAllocation.Accessories;
                    }

                    // A member without its own part number inherits the strip's part number.
                    if (terminal.PartNumber.IsNullOrEmpty() && !parentStrip.PartNumber.IsNullOrEmpty())
                    {
                        terminal.MainArticle.PartNumber = parentStrip.PartNumber;
                    }
                }
            }

            return terminalStrips;
        }

        /// <summary>
        /// Keeps the first parent object for each FullDt and category pair.
        /// </summary>
        private static List<Function> GetAllParentDevices(IEnumerable<Function> devices)
        {
            return devices
                .Where(d => d.Parent != null)
                .Select(d => (Function) d.Parent)
                .GroupBy(parent => new {parent.FullDt, parent.FunctionCategory})
                .Select(g => g.First())
                .ToList();
        }

        private static string ComposeFullDt(this string parentCandidateFullDt, string separator, string radical)
        {
            // An empty result never equals a non-blank child tag. This makes a trailing separator
            // (empty radical) a non-match.
            if (parentCandidateFullDt.IsNullOrWhiteSpace() || separator.IsNullOrWhiteSpace() ||
                radical.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            result.Append(parentCandidateFullDt);
            result.Append(separator);
            result.Append(radical);
            return result.ToString();
        }

        /// <summary>
        /// Tries to get a 'radical' of input by splitting input on all given instances
        /// of 'separator'.
        /// This means splitting AAA:BBB:CCC :BBB on :
        /// radical = CCC when chooseLast = true
        /// radical = AAA when chooseLast = false
        /// </summary>
        private static string TryGetRadical(this string toSplit, string separator,
            bool chooseLast = true)
        {
            if (toSplit.IsNullOrWhiteSpace() || separator.IsNullOrWhiteSpace()) return null;

            // Split always returns at least one element, so the result is the last segment, or the
            // whole string when the separator is absent.
            var splitted = toSplit.Split(new[] {separator}, StringSplitOptions.None)
                .EmptyIfNull().ToList();

            if (splitted.IsEmpty()) return null;

            return chooseLast ? splitted.Last() : splitted.First();
        }

        private static FuncDefId ResolveParentFunctionDefinitionId(List<Function> childrenEquivalenceClass,
            FuncDefCategory parentCategory)
        {
            // Only connector parents get a gender-specific definition; every other category gets
            // FuncDefId.All.
            if (parentCategory == FuncDefCategory.Connector)
                return ResolvePlugFunctionDefinitionId(childrenEquivalenceClass);

            return FuncDefId.All;
        }

        private static FuncDefId ResolvePlugFunctionDefinitionId(List<Function> pinEquivalenceClass)
        {
            // Male is tested first, so a class whose pins all count as both male and female gets
            // the male plug. A mixed class gets ConnectionGeneral.
            var allPinsAreMale = pinEquivalenceClass.Select(pin =>
                GenderQuerrySupport.IsMaleFunctionDefinition(pin.FunctionCategory, pin.FunctionGroup, pin.FunctionId)).ToList();
            var allPinsAreFemale = pinEquivalenceClass.Select(pin =>
                GenderQuerrySupport.IsFemaleFunctionDefinition(pin.FunctionCategory, pin.FunctionGroup, pin.FunctionId)).ToList();

            if (allPinsAreMale.All(isMale => isMale))
                return FuncDefId.PlugForMalePins;
            if (allPinsAreFemale.All(isFemale => isFemale))
                return FuncDefId.PlugForFemalePins;

            return FuncDefId.ConnectionGeneral;
        }

        /// <summary>
        /// Categories whose functions may become parents of other group members in AssignParents.
        /// </summary>
        private static readonly HashSet<FuncDefCategory> ParentCategories = new HashSet<FuncDefCategory>
        {
            FuncDefCategory.Connector, FuncDefCategory.PlcBox
        };
    }
}
