using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.Interfaces;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels.Finder
{
    /// <summary>
    /// A universal finder trying to find a derived datum that is likely the continuation of a full object ID by HpDGuid or FullObjectId
    /// </summary>
    /// <typeparam name="TBase">The base type of objects in the iteration</typeparam>
    public static class DataFinder<TBase> where TBase : class, IPlatformIdentifiable
    {
        /// <summary>
        /// Get matched object  in  <paramref name="data"/> by specific navigation path
        /// </summary>
        /// <typeparam name="TDerived">The derived type of matched object</typeparam>
        /// <param name="data">The objects to be searched in</param>
        /// <param name="preImage">The object by which the search is based</param>
        public static TDerived TryGetDatum<TDerived>(IEnumerable<TBase> data, IPlatformIdentifiable preImage) where TDerived : class, TBase
        {
            // A null preImage gives null without looking at data.
            if (preImage == null)
            {
                return null;
            }

            // Null data counts as empty. The three predicates are given in this order: HpDGuid,
            // then FullObjectId, then FullDt. The HpDGuid check needs a non-blank GUID, so two
            // empty GUIDs never match there. FullObjectId has no such guard.
            return data.EmptyIfNull()
                .OfType<TDerived>()
                .WhereNotNull() // Source elements cannot be null
                .FirstOrDefaultDisjunctive(
                    (datum) => preImage?.HarnessProDGuid?.IsNullOrWhiteSpace() == false // Prerequisite of HpDGuid
                        && datum.HarnessProDGuid == preImage.HarnessProDGuid,
                    (datum) => datum.FullObjectId == preImage?.FullObjectId,
                    (datum) => !preImage.FullDt.IsNullOrWhiteSpace() && datum.FullDt == preImage.FullDt // Prerequisite of FullDt
                        && (preImage is IPinDesignation pd ? // Only function can match function even they have the same FullDt
                            datum is Function f && f.IsPinLike && pd.GetPinIDs().Any(f.PinProperties.Contains)
                            : true));
        }
    }
}
