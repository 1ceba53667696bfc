/*
 * A main-article line that registers the retired field "partNumberOverride" with the removed-field
 * handling in both constructors, and takes its import type from its parent line.
 */
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("MainArticleLine")]
    public class MainArticleLine : ArticleLine
    {
        public MainArticleLine()
        {
            InitializeRemovedFields();
        }

        public MainArticleLine(BaseLine parentLine, Article mainArticle) : base(parentLine, mainArticle)
        {
            InitializeRemovedFields();
        }

        private void InitializeRemovedFields()
        {
            // Registered in both constructors so the field is known on both paths.
            this.AddRemovedField("partNumberOverride", typeof(string), null, null);
        }

        /// <summary>
        /// Inherits the parent's import type when the parent is an ObjectLine; with no parent, or
        /// another kind of parent, it is Undefined.
        /// </summary>
        public override ImportType ImportType => (GetParentLine() as ObjectLine)?.ImportType ?? ImportType.Undefined;
    }
}
