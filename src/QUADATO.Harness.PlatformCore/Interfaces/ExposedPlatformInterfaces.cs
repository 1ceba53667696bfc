using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using QUADATO.Harness.Core.LibEntities;

namespace QUADATO.Harness.PlatformCore.Interfaces
{
    /// <summary>
    /// The out modifier makes T covariant, so an ICovariantReference&lt;Derived&gt; is usable as an
    /// ICovariantReference&lt;Base&gt;. That is why T may only be returned, never taken as a
    /// parameter.
    /// </summary>
    public interface ICovariantReference<out T>
    {
        T GetReference();
    }

    public interface IPersistentlyReferenceable
    {
        string PersistentId { get; }
    }

    /// <summary>
    /// Implementers supply HarnessProDGuid, FullObjectId, FullDt and DisplayedDt, as well as a
    /// writable P8Exportable flag.
    /// </summary>
    public interface IPlatformSynchronizable : IPlatformIdentifiable, IIndentifiableByHarnessProDGuid
    {
        /// <summary>
        /// Indicator, if the entity is exportable to the Platform or not
        /// </summary>
        bool P8Exportable { get; set; }
    }

    /// <summary>
    /// Through this inheritance, anything platform-identifiable is also identifiable by
    /// HarnessProDGuid.
    /// </summary>
    public interface IPlatformIdentifiable : IIndentifiableByHarnessProDGuid
    {
        /// <summary>
        /// FullObjectId of the referring entity, supported by the PlatformCore
        /// </summary>
        FullObjectId FullObjectId { get; }

        /// <summary>
        /// Fulldesignation of the referring entity to be displayed in the PlatformBridge
        /// </summary>
        string FullDt { get; }

        /// <summary>
        /// Displayed designation of the referring entity supported by the PlatformBridge
        /// </summary>
        string DisplayedDt { get; }
    }

    /// <summary>
    /// This is the root of the identity chain: IPlatformIdentifiable and, through it,
    /// IPlatformSynchronizable both inherit this member.
    /// </summary>
    public interface IIndentifiableByHarnessProDGuid
    {
        /// <summary>
        /// The Harness.Pro-Guid of the referring instance, which is used for Import or Export selection.
        /// </summary>
        string HarnessProDGuid { get; }
    }

    public interface IPlatformNameable
    {
        string P8Name { get; }
    }

    /// <summary>
    /// Holds the platform specific data for import
    /// </summary>
    public interface IPlatformDatum
    {
        /// <summary>
        /// Import type of the object
        /// </summary>
        ImportType ImportType { get; }

        /// <summary>
        /// Reference to the added platform data
        /// </summary>
        P8Datum GetDataObject();
    }

    /// <summary>
    /// Provides access to the project object 
    /// </summary>
    public interface IPlatformProject
    {
        /// <summary>
        /// Load platform project graph
        /// </summary>
        /// <param name="path">path to the target project</param>
        /// <param name="import3dFunctions">indicator, if 3d functions should be imported from Platform</param>
        /// <returns>Platforms graph object</returns>
        PlatformObjects LoadPlatformProjectData(string path, bool import3dFunctions);

        /// <summary>
        /// Loads the specified file and creates a import filter.
        /// </summary>
        /// <param name="path">Path to the target project.</param>
        /// <returns>ProjectImportFilter.</returns>
        ProjectImportFilter LoadImportFilter(string path);
    }

    public interface IPxfConverter
    {
        /// <summary>
        /// The result is an IEnumerable, so an implementation may yield items lazily. Materialise
        /// it before enumerating it more than once.
        /// </summary>
        IEnumerable<XmlElements.PxfItemBase> ExportPxfItems();
    }

    /// <summary>
    /// Resolves the MasterDataMapping, which is maintained by the MasterDataHandler
    /// </summary>
    public interface IGetMeMasterDataMapping
    {
        /// <summary>
        /// Maps the product data to the underling category
        /// </summary>
        /// <param name="gr">Platform's product group</param>
        /// <param name="ps">Platform's product sub group</param>
        /// <param name="tg">Platform's product top group</param>
        /// <param name="pt">Platform's part type</param>
        CategoryType MapMePlease(ProductGroups gr, ProductSubGroups ps, ProductTopGroups tg, PlatformPartType pt);

        /// <summary>
        /// Maps the particular Harness category to the appropriate Platform category
        /// </summary>
        /// <param name="category">Harness category</param>
        /// <returns>Appropriate Platform category</returns>
        PlatformPartType GetPlatformPartTypeFromCategoryType(CategoryType category);
    }
}
