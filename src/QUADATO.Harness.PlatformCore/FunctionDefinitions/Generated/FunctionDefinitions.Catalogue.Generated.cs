/*
 * Builds the catalogue of P8 function definitions: first the (category, group, id) triples of
 * NamedDefinitions in table order, then a default (category, 1, 1) definition for each
 * FuncDefCategory value other than Invalid that the table does not already hold. Each definition
 * gets wiring connection points whose count depends only on its category. Instance builds the list
 * on its first read, stores it in _functionDefinitions and returns that stored list on later
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated
{
    public static partial class FunctionDefinitions
    {
        // (category, group, id) of the function definitions that the library names itself
        private static readonly int[][] NamedDefinitions =
        {
            new[] { 4, 1, 4 }, new[] { 22, 1, 1 }, new[] { 102, 1, 1 }, new[] { 103, 1, 1 }, new[] { 103, 1, 2 }, new[] { 103, 1, 3 }, new[] { 400, 1, 1 },
            new[] { 101, 2, 0 }, new[] { 101, 2, 1 }, new[] { 101, 2, 2 }, new[] { 101, 2, 3 }, new[] { 101, 2, 4 }, new[] { 101, 2, 5 }, new[] { 101, 2, 6 },
            new[] { 101, 2, 7 }, new[] { 101, 2, 9 }, new[] { 101, 2, 10 }, new[] { 101, 2, 11 }, new[] { 101, 2, 12 }, new[] { 101, 2, 13 }, new[] { 101, 2, 14 },
            new[] { 101, 99, 1 }, new[] { 101, 99, 2 }, new[] { 101, 99, 3 },
            new[] { 106, 1, 0 }, new[] { 106, 1, 1 }, new[] { 106, 2, 0 }, new[] { 106, 2, 1 }, new[] { 106, 2, 2 }, new[] { 106, 3, 0 }, new[] { 106, 3, 1 },
            new[] { 106, 3, 2 }, new[] { 106, 4, 0 }, new[] { 106, 4, 1 }, new[] { 106, 5, 0 }, new[] { 106, 5, 1 }, new[] { 106, 6, 0 }, new[] { 106, 6, 1 },
            new[] { 106, 6, 2 }, new[] { 106, 7, 0 }, new[] { 106, 7, 1 }, new[] { 106, 7, 2 }, new[] { 106, 8, 0 }, new[] { 106, 8, 1 },
            new[] { 106, 99, 1 }, new[] { 106, 99, 2 }, new[] { 106, 99, 3 }, new[] { 106, 99, 4 },
        };

        public static IEnumerable<FunctionDefinition> Instance => _functionDefinitions ?? (_functionDefinitions = CreateFunctionDefinitions());

        private static List<FunctionDefinition> CreateFunctionDefinitions()
        {
            var definitions = NamedDefinitions.Select(d => CreateFunctionDefinition(d[0], d[1], d[2])).ToList();
            foreach (FuncDefCategory category in Enum.GetValues(typeof(FuncDefCategory)))
            {
                // Only the exact triple (category, 1, 1) counts: category 101 has named
                // definitions in groups 2 and 99 but none in group 1, so it still gets (101, 1, 1)
                // if 101 is a FuncDefCategory value. Each added definition joins the list before
                // the next value is checked, so a number the enum lists twice is added once.
                if (category != FuncDefCategory.Invalid && !definitions.Any(d => d.Category == (int)category && d.Group == 1 && d.Id == 1))
                {
                    definitions.Add(CreateFunctionDefinition((int)category, 1, 1));
                }
            }

            return definitions;
        }

        private static FunctionDefinition CreateFunctionDefinition(int category, int group, int id)
        {
            // Terminal gets two wiring points (Index 0 and 1), and Pin and FemaleReceptacle get
            // one (Index 0). Every other category gets PinsEmpty rather than a new empty array.
            int wiredPins = category == (int)FuncDefCategory.Terminal ? 2
                : category == (int)FuncDefCategory.Pin || category == (int)FuncDefCategory.FemaleReceptacle ? 1 : 0;
            return new FunctionDefinition(category, group, id)
            {
                ConnectionPoints = wiredPins == 0
                    ? PinsEmpty
                    : Enumerable.Range(0, wiredPins).Select(i => new Pin { Index = i, Type = Pin.ConnPointType.Wireing }).ToArray()
            };
        }
    }
}
