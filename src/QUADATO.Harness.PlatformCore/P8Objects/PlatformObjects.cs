/*
 * Holds the loaded platform functions, connections, harnesses and 3D functions, and relinks their
 * references after deserialization. AfterDeserialize turns stored reference ids back into object
 * links by persistent id and rebuilds each function's Children from the Parent links.
 * GetAllSupportedFunctionsAndConnections flattens harnesses, connections, 3D functions, parent
 * functions and all descendants of the parent functions into one list, with Distinct dropping
 * repeats.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class PlatformObjects : ICustomSerializable
    {
        public List<Function> Functions;
        public List<Function> ParentFunctions;
        public List<Function> ArtificialFunctions;
        public List<Connection> Connections;
        public List<Function> Harnesses;
        public HpDFunction3DList Functions3D;

        public P8ObjectBaseList GetAllSupportedFunctionsAndConnections()
        {
            var supportedFuncConn = new List<P8ObjectBase>();
            supportedFuncConn.AddRange(Harnesses.EmptyIfNull());
            supportedFuncConn.AddRange(Connections.EmptyIfNull());
            supportedFuncConn.AddRange(Functions3D.EmptyIfNull());
            supportedFuncConn.AddRange(ParentFunctions.EmptyIfNull());
            // Each parent function's tree is walked depth-first through the local recursive
            // function, adding every level of children. Distinct later drops objects that were
            // reached more than once.
            ParentFunctions.EmptyIfNull().ForEach(function => {
                supportedFuncConn.AddRange(function.Children);
                function.Children.ForEach(addDescendants);
                void addDescendants(Function f)
                {
                    supportedFuncConn.AddRange(f.Children);
                    f.Children.ForEach(addDescendants);
                } 
            });
            return new P8ObjectBaseList(supportedFuncConn.Distinct().ToList());
        }

        public void AfterDeserialize()
        {
            // Repeated persistent ids among 3D functions are collapsed first, since ToDictionary
            // would throw on a repeated key.
            var functions3DsWithPersistentId = Functions3D.Distinct(f => f.PersistentId).ToDictionary(f => f.PersistentId, f => f);
            Functions3D.OfType<HpDLayoutSpaceItem>().ForEach(layoutSpaceItem =>
                {
                    layoutSpaceItem.LayoutSpace?.SetMatchingReference(functions3DsWithPersistentId);
                }
            );
            Functions3D.OfType<HpDEnclosureItem>().ForEach(enclosureItem =>
                {
                    enclosureItem.Enclosure?.SetMatchingReference(functions3DsWithPersistentId);
                }
            );

            // Union plus Distinct by persistent id leave one entry per id, so the dictionary below
            // sees no repeated key.
            var allFunctions = Functions
                .Union(ParentFunctions)
                .Union(ArtificialFunctions)
                .Union(Harnesses)
                .Distinct(func => func.PersistentId)
                .ToArray();

            // Functions without a parent go under the key "none". A function's children are found
            // by looking up its own persistent id among these keys.
            var groupByParent = allFunctions
                .GroupBy(f => f.Parent == null ? "none" : f.Parent.ReferenceId)
                .ToDictionary(g => g.Key, g => g.Distinct(f=>f.PersistentId).ToList());

            var functionDictionary = allFunctions.ToDictionary(f => f.PersistentId, f => f);

            foreach (var function in allFunctions)
            {
                function.Parent?.SetMatchingReference(functionDictionary);
                // A function whose id is not a parent key gets an empty list, so Children is set
                // for every function after this pass.
                function.Children = groupByParent.GetValueRef(function.PersistentId) ?? new List<Function>();
                function.Associated3DFunctions.ForEach(funcRef =>funcRef.SetMatchingReference(functions3DsWithPersistentId));
            }

            foreach (var connection in Connections)
            {
                // Connection ends and cable definitions are resolved against the same function
                // lookup, so they point to the instances held in these lists.
                connection.SourceConnectionEnd?.Function?.SetMatchingReference(functionDictionary);
                connection.TargetConnectionEnd?.Function?.SetMatchingReference(functionDictionary);
                (connection as CableConnection)?.CableDefinition?.SetMatchingReference(functionDictionary);
            }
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

        public bool ShouldSerialize(string fieldName)
        {
            return true;
        }
    }
}
