/*
 * Holds the serialized platform state: imported objects, project import settings and panel data
 * models. Serialization stores only ids in place of object links. AfterDeserialize therefore
 * rebuilds those links by persistent id: function parents and children, 3D associations,
 * connection ends, panel lines, articles and data-model hierarchies. Data stored under the removed
 * field name "f3Ds" is folded into the imported objects. SetFunction3DReferencesFromIds links 3D
 * items by unique identifier instead. DeletePlatformData empties everything and disposes the
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.Extensions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using Connection = QUADATO.Harness.PlatformCore.P8Objects.Connection;

namespace QUADATO.Harness.PlatformCore.PlatformData
{
    [SerializedClass("platformdata")]
    public class PlatformData : ICustomSerializable, IWithRemovedFields
    {
        public PlatformData()
        {
            // Created before the AddRemovedField call below, which is made through this object.
            _removedFieldHandler = new RemovedFieldHandler();

            // The field initializer has already run at this point, so _p8ImportedObjects exists
            // and the 3D list read under "f3Ds" is appended to it; this is why Function3Ds reads
            // from the imported objects.
            this.AddRemovedField("f3Ds", typeof(HpDFunction3DList), functions => _p8ImportedObjects.AddRange((HpDFunction3DList)functions), null);
        }

        [Serialized("p8importobjs")]
        protected P8ObjectBaseList _p8ImportedObjects = new P8ObjectBaseList();

        [Serialized("p8impsttngs")]
        protected ProjectImportSettings _p8ProjectImportSettings;

        [Serialized("p8paneldm")]
        protected P8DataModelList _p8PanelDataModels = new P8DataModelList();

        private readonly RemovedFieldHandler _removedFieldHandler;

        public P8ObjectBaseList P8ImportedObjects { get => _p8ImportedObjects; set => _p8ImportedObjects = value; }

        public P8DataModelList P8PanelDataModels { get => _p8PanelDataModels; set => _p8PanelDataModels = value; }

        /// <summary>
        /// Computed on each enumeration, not stored: nulls and non-3D entries are filtered out of
        /// the imported objects.
        /// </summary>
        public IEnumerable<HpDFunction3D> Function3Ds => P8ImportedObjects.WhereNotNull().OfType<HpDFunction3D>();

        public ProjectImportSettings P8ProjectImportSettings { get => _p8ProjectImportSettings; set => _p8ProjectImportSettings = value; }

        public void DeletePlatformData()
        {
            // The lists are cleared rather than replaced; the settings are disposed and then set
            // to null, so a second call skips Dispose through the null check.
            P8PanelDataModels?.Clear();
            P8ImportedObjects?.Clear();
            P8ProjectImportSettings?.Dispose();
            P8ProjectImportSettings = null;
        }

        public void AfterDeserialize()
        {
            // Nulls are filtered out, and each object lands only in the arrays that match its
            // runtime type.
            Function[] functions = P8ImportedObjects.WhereNotNull().OfType<Function>().ToArray();
            Connection[] connections = P8ImportedObjects.WhereNotNull().OfType<Connection>().ToArray();
            HpDFunction3D[] objects3D = P8ImportedObjects.WhereNotNull().OfType<HpDFunction3D>().ToArray();

            // Distinct by PersistentId runs before ToDictionary, so repeated ids do not make
            // ToDictionary throw; one object is kept per id.
            var allFunctionsWithPersistentId = functions.Distinct(f => f.PersistentId).ToDictionary(f => f.PersistentId, f => f);
            var allConnectionsWithPersistentId = connections.Distinct(f => f.PersistentId).ToDictionary(f => f.PersistentId, f => f);
            var all3DFunctionsWithPersistentId = objects3D.Distinct(f => f.PersistentId).ToDictionary(f => f.PersistentId, f => f);
            // Groups functions by their parent's ReferenceId, with the key "none" for functions
            // without a parent. For example, functions A and B whose Parent.ReferenceId is "P1"
            // form the list under "P1". That list becomes the Children of the function whose
            // PersistentId is "P1".
            var parentIdGroup = functions.GroupBy(f => f.Parent == null ? "none" : f.Parent.ReferenceId).ToDictionary(g => g.Key, g => g.Distinct(f => f.PersistentId).ToList());

            // Layout spaces and enclosures are resolved against the 3D dictionary; items with a
            // null reference are skipped.
            objects3D.OfType<HpDLayoutSpaceItem>().ForEach(layoutSpaceItem => layoutSpaceItem.LayoutSpace?.SetMatchingReference(all3DFunctionsWithPersistentId));
            objects3D.OfType<HpDEnclosureItem>().ForEach(enclosureItem => enclosureItem.Enclosure?.SetMatchingReference(all3DFunctionsWithPersistentId));

            functions.ForEach(func =>
                                        {
                                            func.Parent?.SetMatchingReference(allFunctionsWithPersistentId);
                                            func.Associated3DFunctions?.ForEach(f => f?.SetMatchingReference(all3DFunctionsWithPersistentId));
                                            // A null lookup result is replaced by an empty list,
                                            // so every function ends this step with a non-null
                                            // Children list.
                                            func.Children = parentIdGroup.GetValueRef(func.PersistentId) ?? new List<Function>();
                                        });

            connections.ForEach(conn =>
                                          {
                                              // Both connection ends, and for cable connections
                                              // the cable definition, resolve against function
                                              // ids; null ends are skipped.
                                              conn.SourceConnectionEnd?.Function?.SetMatchingReference(allFunctionsWithPersistentId);
                                              conn.TargetConnectionEnd?.Function?.SetMatchingReference(allFunctionsWithPersistentId);
                                              (conn as CableConnection)?.CableDefinition?.SetMatchingReference(allFunctionsWithPersistentId);
                                          });

            // FunctionLine references resolve against function ids, while ConnectionLine
            // references resolve against connection ids.
            P8PanelDataModels.EmptyIfNull().OfType<FunctionLine>().Select(f => f.Function).ForEach(r => r.SetMatchingReference(allFunctionsWithPersistentId));

            P8PanelDataModels.EmptyIfNull().OfType<ConnectionLine>().Select(c => c.Connection).ForEach(r => r.SetMatchingReference(allConnectionsWithPersistentId));

            // Articles are gathered from every non-null imported object and deduplicated by
            // PersistentId, so ArticleLine references can be matched.
            var articlesWithPersistentId = P8ImportedObjects.EmptyIfNull().WhereNotNull().SelectMany(o => o.Articles).Distinct(a => a.PersistentId).ToDictionary(a => a.PersistentId, a => a);

            P8PanelDataModels.EmptyIfNull().OfType<ArticleLine>().Select(a => a.Article).ForEach(r => r.SetMatchingReference(articlesWithPersistentId));

            // Data models are keyed by their own ids. Each line's parent container, and its
            // children container when one exists, then resolves against this map.
            var dataModelsWithPersistentId = P8PanelDataModels.EmptyIfNull().Distinct(d => d.PersistentId).ToDictionary(d => d.PersistentId, d => d);

            P8PanelDataModels.EmptyIfNull().ForEach(l =>
                                                              {
                                                                  l.GetParentReferenceContainer().SetMatchingReferences(dataModelsWithPersistentId);
                                                                  l.GetChildrenReferencesContainer()?.SetMatchingReferences(dataModelsWithPersistentId);
                                                              });
        }

        public void AfterSerialize()
        {
        }

        public void BeforeDeserialize()
        {
        }

        public void BeforeSerialize()
        {
        }

        /// <summary>
        /// Every field is written; no field is ever excluded from serialization.
        /// </summary>
        public bool ShouldSerialize(string fieldName) => true;

        public IVersionDeserializer RemovedFieldHandler => _removedFieldHandler;

        /// <summary>
        /// Links layout spaces and enclosures by UniqueIdentifier rather than persistent id,
        /// passing the first matching 3D function or null when none matches. Returns false only
        /// when there are no 3D functions at all.
        /// </summary>
        public bool SetFunction3DReferencesFromIds()
        {
            var all3DFunctions = P8ImportedObjects.WhereNotNull().OfType<HpDFunction3D>().ToArray();

            all3DFunctions.OfType<HpDLayoutSpaceItem>().ForEach(layoutSpaceItem =>
                                                                          layoutSpaceItem.LayoutSpace.SetReference(all3DFunctions.FirstOrDefault(f => f.UniqueIdentifier == layoutSpaceItem.LayoutSpaceId), true));

            all3DFunctions.OfType<HpDEnclosureItem>().ForEach(enclosureItem =>
                                                                        enclosureItem.Enclosure.SetReference(all3DFunctions.FirstOrDefault(f => f.UniqueIdentifier == enclosureItem.EnclosureID), true));

            return all3DFunctions.Any();
        }
    }
}
