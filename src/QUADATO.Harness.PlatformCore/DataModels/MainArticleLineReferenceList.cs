/*
 * A persistable list of main-article-line references whose Add overload takes a main-article line
 * and stores it as a reference.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("MainArticleLineReferenceList")]
    public class MainArticleLineReferenceList : List<MainArticleLineReference>
    {
        public MainArticleLineReferenceList()
        {
        }

        public MainArticleLineReferenceList(int capacity) : base(capacity)
        {
        }

        public MainArticleLineReferenceList(IEnumerable<MainArticleLineReference> references) : base(references)
        {
        }
        
        public void Add(MainArticleLine line)
        {
            // The line is converted to a MainArticleLineReference before the List Add.
            base.Add(line);
        }
    }
}
