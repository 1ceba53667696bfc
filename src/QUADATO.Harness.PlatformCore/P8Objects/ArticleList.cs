/*
 * A serializable list of articles that can report its highest article index and the summed
 * quantity of all entries.
 */
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;


namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("articlist")]
    public class ArticleList : List<Article>
    {
        public ArticleList() { }
        public ArticleList(int capacity) : base(capacity) { }
        public ArticleList(IEnumerable<Article> collection) : base(collection) { }

        public int GetMaxIndex()
        {
            // Checked first because Enumerable.Max throws on an empty sequence; -1 then stands for
            // no index at all.
            if (this.IsEmpty())
            {
                return -1;
            }

            return this.Max(article => article.Index);
        }

        public int GetTotalQuantity()
        {
            // Sums from a seed of 0, so an empty list gives 0; quantities 2 and 3 give 5.
            return this.Select(article => article.Quantity)
                .Aggregate(0, (sum, current) => sum + current);
        }
    }
}
