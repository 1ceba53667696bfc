using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class GroupedMergedP8Objects<T,U> where T : MergedP8Object<U> where U : P8ObjectBase
    {
        public List<T> MergedP8Objects { get; }

        //~Construction
        public GroupedMergedP8Objects()
        {
            MergedP8Objects = new List<T>();
        }

        public GroupedMergedP8Objects(IEnumerable<T> mergedObjects)
        {
            MergedP8Objects = new List<T>(mergedObjects);
        }

        public void AddMergeP8Object(T mergedP8Object)
        {
            MergedP8Objects.Add(mergedP8Object);
        }

        /// <summary>
        /// The first entry counts as the base function definition and is excluded by reference.
        /// </summary>
        public bool AnyValidSymbolHasMainArticle()
        {
            MergedP8Object<U> baseFuncDef = BaseFunctionDefinition;
            return MergedP8Objects.Any(mo => mo != baseFuncDef && mo.MainArticle != null);
        }

        /// <summary>
        /// The first entry in insertion order, or null when the group is empty.
        /// </summary>
        public MergedP8Object<U> BaseFunctionDefinition => MergedP8Objects.FirstOrDefault();

        /// <summary>
        /// Gets P8 objects sorted by priority in ascending order. A valid symbol has the highest priority and appears
        /// first in the list. Valid symbols will be overwritten by symbols marked for deletion. Symbols with MainArticle
        /// will be overwritten by their counterpart without. The ordering of valid symbols with or without article, and
        /// deleted symbols with or without article can not be controlled.
        /// </summary>
        public List<T> GetMergedObjectsSortedByPriority()
        {
            // Ranks valid objects with an article first, then all valid objects, then deleted
            // ones. Distinct keeps the first occurrence, so each object appears once at its
            // highest rank. Example: A (valid, article), B (valid), C (deleted) gives A, B, C.
            return MergedP8Objects
                .Where(mo => !mo.IsForDeletion && mo.MainArticle != null).Concat(MergedP8Objects.Where(mo => !mo.IsForDeletion))
                .Concat(MergedP8Objects.Where(mo => mo.IsForDeletion)).Distinct().ToList();
        }

        public bool ExistsAnyValidP8ObjectWithMainArticle => MergedP8Objects.Any(mo => mo.MainArticle != null && !mo.IsForDeletion);

        // Only valid for MainArticleSymbols, so no need to check if there are AlwaysArticles
        public bool AreGroupedObjectsForDeletion => !ExistsAnyValidP8ObjectWithMainArticle && MergedP8Objects.Any(mo => mo.MainArticle != null);
    }
}
