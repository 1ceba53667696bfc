/*
 * Reads platform property values and merges stored objects that share an identifier. Each storable
 * object is wrapped as a P8 function or connection. The wrappers are grouped by their merged
 * identifier, and each group becomes one merged object whose concrete type follows the group's
 * first element. Groups whose type matches neither a function nor a connection give no merged
 * object and are filtered out.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.PlatformApi;
using Quadato.EplApi.DataModel;
using System.Linq;
using Function = QUADATO.Harness.PlatformCore.P8Objects.Function;
using Connection = QUADATO.Harness.PlatformCore.P8Objects.Connection;
using MergedFunction = QUADATO.Harness.PlatformCore.P8Objects.MergedFunction;
using MergedConnection = QUADATO.Harness.PlatformCore.P8Objects.MergedConnection;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class StorableObjectExtension
    {
        public static Quadato.EplApi.DataModel.PropertyValue GetPropertyValue(this StorableObject storableObject, Quadato.EplApi.DataModel.AnyPropertyId propertyId)
        {
            // Both a missing property and one that exists but is empty come back as null, so
            // callers need a single null check.
            if (!storableObject.Properties.Exists(propertyId) || storableObject.Properties.get_Property(propertyId).IsEmpty)
            {
                return null;
            }
            return storableObject.Properties.get_Property(propertyId);
        }

        public static IEnumerable<MergedP8Object<T>> CreateMergedObjectsByFullName<T>(
            this IEnumerable<StorableObject> storableObjects) where T : P8ObjectBase
        {
            // One merged object is produced per identifier; WhereNotNull removes groups for which
            // CreateMergedObject could not pick a type.
            return
                storableObjects
                .Select(P8FunctionFactory.GetWrapper<T>)
                .GroupBy(f => f.GetMergedFunctionIdentifier())
                .Select(CreateMergedObject<T, P8StorableObject<T>>)
                .WhereNotNull();
        }

        private static MergedP8Object<T> CreateMergedObject<T, U>(this IEnumerable<U> storableObjects)
            where T : P8ObjectBase
            where U : P8StorableObject<T>
        {
            MergedP8Object<T> mergedObject = null;
            // The group is materialised once so the type check and AddP8Objects see the same
            // elements.
            var storableObjectsList = storableObjects.ToList();
            new TypeSwitch()
                .CaseIs<P8StorableObject<Function>>(function =>
                {
                    // The as-cast gives null if T is not Function, leaving mergedObject null for
                    // that group.
                    mergedObject = new MergedFunction() as MergedP8Object<T>;
                })
                .CaseIs<P8StorableObject<Connection>>(connection =>
                {
                    mergedObject = new MergedConnection() as MergedP8Object<T>;
                })
                .Evaluate(storableObjectsList.FirstOrDefault());

            // Null-conditional: when no case matched, nothing is added and null is returned.
            mergedObject?.AddP8Objects(storableObjectsList);

            return mergedObject;
        }
    }
}
