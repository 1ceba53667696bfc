/*
 * Combines several P8 objects into one merged entry. Callers fill P8Objects through AddP8Object(s)
 * and then call Merge, which picks a representative object and main article. Before Merge,
 * MainArticle and P8Object are null and IsForDeletion is false. Subclasses must assign P8Objects;
 * the shown ones start with an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.PlatformCore.PlatformApi;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public abstract class MergedP8Object<T> where T : P8ObjectBase
    {
        // All P8Objects with the same ProductInformationHpd
        public List<P8StorableObject<T>> P8Objects { get; protected set; }

        // The first P8Object with MainArticle
        public Article MainArticle { get; protected set; }

        // The first P8Object with MainArticle ELSE the first P8Object irrespective of MainArticle
        public P8StorableObject<T> P8Object { get; protected set; }

        // True if this merged symbol has a MainArticle that does not belong to its counterpart
        public bool ExtraMainArticle { get; protected set; }

        /// <summary>
        /// These ids come from the first object in the list and fall back to -1 when the list is
        /// empty.
        /// </summary>
        public int FunctionDefId => P8Objects.FirstOrDefault()?.FunctionDefId ?? -1;

        public int FunctDefGroup => P8Objects.FirstOrDefault()?.FunctDefGroup ?? -1;

        public int FunctDefCategory => P8Objects.FirstOrDefault()?.FunctDefCategory ?? -1;

        public bool IsForDeletion => P8Object?.MarkedForDeletion ?? false;

        public void AddP8Object(P8StorableObject<T> p8Object)
        {
            P8Objects.Add(p8Object);
        }

        public void AddP8Objects(IEnumerable<P8StorableObject<T>> p8Objects)
        {
            P8Objects.AddRange(p8Objects);
        }

        public void Merge()
        {
            IEnumerable<P8StorableObject<T>> mainArticleSymbols =
                P8Objects.Where(p8Object => p8Object.MainArticle != null).ToList();

            // Prefers a main-article object with a valid page type that is not marked for
            // deletion, and otherwise accepts one that is marked.
            P8StorableObject<T> selectedP8Object =
                mainArticleSymbols.FirstOrDefault(p8Object => p8Object.HasValidPageTypeForHpd && !p8Object.MarkedForDeletion) ??
                mainArticleSymbols.FirstOrDefault(p8Object => p8Object.HasValidPageTypeForHpd);

            if (selectedP8Object != null)
            {
                MainArticle = selectedP8Object.MainArticle;
                P8Object = selectedP8Object;
                ExtraMainArticle = false;
            }
            else
            {
                // No main-article object has a valid page type, so the article comes from the
                // first main-article object even though that object is not chosen.
                MainArticle = mainArticleSymbols.FirstOrDefault()?.MainArticle;

                P8Object =
                    P8Objects.FirstOrDefault(p8Object => p8Object.HasValidPageTypeForHpd && !p8Object.MarkedForDeletion) ??
                    P8Objects.FirstOrDefault(p8Object => p8Object.HasValidPageTypeForHpd);

                // With [A: main article, invalid page type; B: no article, valid page type],
                // MainArticle comes from A, P8Object is B and this flag is true. P8Object stays
                // null when no object has a valid page type.
                ExtraMainArticle = MainArticle != null;
            }
        }
    }
}
