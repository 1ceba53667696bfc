/*
 * A serializable reference to an Article, with an implicit conversion so a plain Article can be
 * assigned wherever an ArticleReference is expected.
 */
using QUADATO.Harness.Common.Persistence;


namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [SerializedClass("ArticleRef")]
    public class ArticleReference : SerializableReference<Article>
    {
        public ArticleReference()
        {
        }

        public ArticleReference(Article article)
            : base(article)
        {
        }

        public static implicit operator ArticleReference(Article article)
        {
            return new ArticleReference(article);
        }
    }
}
