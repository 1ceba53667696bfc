using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("MainArticleLineReference")]
    public class MainArticleLineReference : BaseLineReference<MainArticleLine>
    {
        public MainArticleLineReference()
        { }

        public MainArticleLineReference(MainArticleLine mainArticleLine) : base(mainArticleLine)
        { }

        /// <summary>
        /// Each conversion creates a new reference object around the given main article line.
        /// </summary>
        public static implicit operator MainArticleLineReference(MainArticleLine mainArticleLine) => new MainArticleLineReference(mainArticleLine);
    }
}
