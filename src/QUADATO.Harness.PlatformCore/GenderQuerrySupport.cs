/*
 * Classifies function definitions by gender. Three static lists hold the (category, group, id)
 * triples counted as female, male and hermaphrodite. Each of the three lookup methods rebuilds a
 * definition from the caller's triple through FunctionDefinitionFactory and tests whether it is in
 * one list. A separate table pairs each Gender value with a FuncDefId. The static constructor runs
 * once, after all field initializers, and asserts that some of the lists do not overlap before any
 * lookup can run.
 */
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.Collections;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.PlatformCore.Enums;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.FunctionDefinitions;

namespace QUADATO.Harness.PlatformCore
{
    public static class GenderQuerrySupport
    {
        /// <summary>
        /// Pairs each of the three listed Gender values with one FuncDefId; NoGender goes to the
        /// general connection definition, not to a plug definition.
        /// </summary>
        public static readonly DictionaryBidirectional<Gender, FuncDefId> GenderConversion = new DictionaryBidirectional<Gender, FuncDefId>
                                                                                                 {
                                                                                                     { Gender.NoGender, FuncDefId.ConnectionGeneral }, 
                                                                                                     { Gender.Male, FuncDefId.PlugForMalePins }, 
                                                                                                     { Gender.Female, FuncDefId.PlugForFemalePins }
                                                                                                 };

        /// <summary>
        /// Each entry is built as (category, group, id, true), the same argument order and flag
        /// that the Is...FunctionDefinition methods pass, so a caller's triple can match an entry
        /// here; for example, (106, 1, 0) is female.
        /// </summary>
        private static readonly List<FunctionDefinition> FemaleFunctionDefinitions =
            new List<FunctionDefinition>
                {
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 5, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 7, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 11, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 14, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 99, 3, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 1, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 1, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 2, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 2, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 2, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 3, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 3, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 3, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 4, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 4, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 99, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 99, 2, true),
                };


        /// <summary>
        /// Male entries follow the female ones. In category 106 they use groups 5 to 8 where the
        /// female list uses 1 to 4. In category 101 each male id is one below a female id, for
        /// example (101, 2, 4) against (101, 2, 5).
        /// </summary>
        private static readonly List<FunctionDefinition> MaleFunctionDefinitions =
            new List<FunctionDefinition>
                {
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 4, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 6, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 10, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 13, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 99, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 5, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 5, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 6, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 6, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 6, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 7, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 7, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 7, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 8, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 8, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 99, 3, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(106, 99, 4, true),
                };

        /// <summary>
        /// Holds only category 101 triples, and as written none of them also appears in the female
        /// or male list.
        /// </summary>
        private static readonly List<FunctionDefinition> HermaphroditeFunctionDefinitions =
            new List<FunctionDefinition>
                {
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 0, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 1, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 2, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 3, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 9, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 2, 12, true),
                    FunctionDefinitionFactory.GetFunctionDefinition(101, 99, 1, true),
                };

        /// <summary>
        /// Field initializers run before this body, so all three lists are already filled when the
        /// checks run. Except yields distinct elements, so each assertion also fails if its first
        /// list holds the same definition twice.
        /// </summary>
        static GenderQuerrySupport()
        {
            // check whether all male and female function definitions are disjoint

            RedPillMod.Assert(FemaleFunctionDefinitions.Except(HermaphroditeFunctionDefinitions).Count() == FemaleFunctionDefinitions.Count, "dev.owner", "Female and Hermaphrodite function definitions are not disjoint! ");
            RedPillMod.Assert(MaleFunctionDefinitions.Except(FemaleFunctionDefinitions).Count() == MaleFunctionDefinitions.Count, "dev.owner", "Male and Female function definitions are not disjoint! ");
        }


        /// <summary>
        /// Builds a definition from the triple with the same trailing flag as the list entries and
        /// checks membership. The answer depends on how FunctionDefinition instances compare for
        /// equality; a triple outside the list, such as (106, 5, 0), gives false.
        /// </summary>
        public static bool IsFemaleFunctionDefinition(
           int functionDefinitionCategory,
           int functionDefinitionGroup,
           int functionDefinitionId)
        {
            return FemaleFunctionDefinitions.Contains(
                FunctionDefinitionFactory.GetFunctionDefinition(functionDefinitionCategory, functionDefinitionGroup, functionDefinitionId, true));
        }

        /// <summary>
        /// Runs the same lookup against the male list: (106, 5, 0) gives true here, while a female
        /// triple such as (106, 1, 0) gives false.
        /// </summary>
        public static bool IsMaleFunctionDefinition(
           int functionDefinitionCategory,
           int functionDefinitionGroup,
           int functionDefinitionId)
        {
            return MaleFunctionDefinitions.Contains(
                FunctionDefinitionFactory.GetFunctionDefinition(functionDefinitionCategory, functionDefinitionGroup, functionDefinitionId, true));
        }

        /// <summary>
        /// Runs the same lookup against the hermaphrodite list. A triple found in none of the three
        /// lists, such as (101, 2, 8), gives false from all three methods.
        /// </summary>
        public static bool IsHermaphroditeFunctionDefinition(
           int functionDefinitionCategory,
           int functionDefinitionGroup,
           int functionDefinitionId)
        {
            return HermaphroditeFunctionDefinitions.Contains(
                FunctionDefinitionFactory.GetFunctionDefinition(functionDefinitionCategory, functionDefinitionGroup, functionDefinitionId, true));
        }
    }
}
