using System;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.DataModels.Interfaces;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.Props;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    public abstract class ArticleLine : BaseLine, IIndentifiableByHarnessProDGuid
    {
        [Serialized("article")]
        protected ArticleReference _article;

        protected ArticleLine()
        {
            // Called in both constructors, so the "markedForDeletion" entry is registered whether
            // the line is built in code or created for serialization.
            InitializeRemovedFields();
        }
        
        /// <summary>
        /// Initializes a new instance of the ArticleLine class.
        /// </summary>
        /// <param name="parentLine">parent DataModelLine</param>
        /// <param name="article">P8 Article data object which value should be used</param>
        protected ArticleLine(BaseLine parentLine, Article article) : base(parentLine)
        {
            Article = article;
            InitializeRemovedFields();
        }
        
        /// <summary>
        /// Initializes a new instance of the ArticleLine class.
        /// </summary>
        /// <param name="parentLine">parent DataModelLine</param>
        /// <param name="article">P8 Article data object which value should be used</param>
        protected ArticleLine(BaseLine parentLine, Article article, bool suppressHpDGuid) : this(parentLine, article)
        {
            // Runs after the chained constructor has set Article, so the GUID being cleared
            // belongs to the article just assigned.
            if (suppressHpDGuid)
            {
                // Afterwards HarnessProDGuid returns an empty string, just as it does for a line
                // with no article.
                Article.GetReference().HarnessGuid = String.Empty;
            }
        }
                
        private void InitializeRemovedFields()
        {
            this.AddRemovedField("markedForDeletion", typeof(Boolean));
        }

        public ArticleReference Article
        {
            get => _article;
            // Only the constructors set the article; the setter is private.
            private set => _article = value;
        }
        
        public override string GetName()
        {
            // Falls back to an empty string, so the name is never null even without an article.
            return ((Article)Article)?.PartNumber ?? String.Empty;
        }

        /// <summary>
        /// Returns part variant of the line.
        /// </summary>
        /// <returns>part variant of the P8Article or a empty string (never null)</returns>
        public override string GetPartVariant()
        {
            return ((Article)Article)?.PartVariant ?? String.Empty;
        }

        /// <summary>
        /// Returns the index of the row from the document.
        /// </summary>
        public Int32 GetRowIndex()
        {
            // -1 when the line has no article.
            return ((Article)Article)?.Index ?? -1;
        }

        /// <summary>
        /// Gets the data source content
        /// </summary>
        public override P8Datum GetDataObject()
        {
            return Article;
        }
        
        public ValueHolder SubsetLength => ((Article)Article)?.SubsetLength;

        public virtual string HarnessProDGuid => ((Article)Article)?.HarnessGuid ?? string.Empty;

        public override CeasedLine GetCeasedLine(string harnessGuid, BaseLine parentLine)
        {
            // Uses the harnessGuid passed in, not this line's own HarnessProDGuid.
            return new CeasedLine(
                parentLine,
                GetName(),
                GetPartVariant(),
                harnessGuid,
                ImportType);
        }

        public override bool Match(BaseLine other)
        {
            // A line that is not an ArticleLine reaches the overload below as null.
            return Match(other as ArticleLine);
        }

        public bool Match(ArticleLine other)
        {
            // Both the parent lines and the articles must match; with no parent or no article on
            // this line the result is false.
            return (this.GetParentLine()?.Match(other?.GetParentLine()) ?? false)
                   && (((Article)Article)?.Match(other?.Article?.GetReference()) ?? false);
        }
    }
}
