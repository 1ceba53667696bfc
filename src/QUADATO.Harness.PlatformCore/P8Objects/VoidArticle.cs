/*
 * An article placeholder that keeps only the index of its source.
 */
namespace QUADATO.Harness.PlatformCore.P8Objects
{
    public class VoidArticle : Article
    {
        public VoidArticle(Article art)
        {
            Index = art.Index;
        }
    }
}
