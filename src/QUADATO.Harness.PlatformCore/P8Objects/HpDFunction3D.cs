/*
 * Base data for a platform 3D function: the visible name, raw component type text and articles
 * read from the source. Both constructors reset fields through InitializeFields, which also
 * assigns a new random persistent id and registers three field names with AddRemovedField. The
 * source constructor then copies the articles and treats a throwing ArticleReferences getter as
 * having none. TryGetPartNumber prefers the object's own PartNumber and otherwise uses the first
 * article that has one.
 */
using System;
using Quadato.EplApi.DataModel;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.Core.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.MultiLanguage;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    /// <summary>
    /// The data representation of a common <see cref="Function3D"/>. This can be an <see cref="Component"/>, <see cref="Duct"/>,
    /// <see cref="MountingPanel"/>, <see cref="BusBar"/> or <see cref="MountingRail"/>.
    /// </summary>
    public abstract class HpDFunction3D : HpDPlacement3D
    {
        [Serialized("visName")]
        protected string _visibleName;

        [Serialized("cmpntType")]
        protected string _componentType;

        //~Construction

        protected HpDFunction3D()
        {
            InitializeFields();
        }

        protected HpDFunction3D(Function3D source) : base(source)
        {
            InitializeFields();
            _visibleName = source.VisibleName;
            GetArticles(source);
        }

        private void InitializeFields()
        {
            _visibleName = string.Empty;
            // A new GUID is generated on every construction and every InitializeToEmpty, so
            // resetting an object changes its id.
            _persistentId = Guid.NewGuid().ToString();
            // An existing list is kept rather than replaced.
            _articles = _articles ?? new ArticleList();
            this.AddRemovedField("name-fulldt", typeof(string));
            this.AddRemovedField("func2dIds", typeof(StringList));
            this.AddRemovedField("catName", typeof(string));
        }

        private void GetArticles(Function3D source)
        {
            _articles = _articles ?? new ArticleList();
            Quadato.EplApi.DataModel.ArticleReference[] articleReferences = null;

            try
            {
                articleReferences = source.ArticleReferences;
            }
            catch (Exception)
            {
                // Any exception from the getter is swallowed and treated as an empty array, so
                // construction still succeeds with no articles.
                articleReferences = new Quadato.EplApi.DataModel.ArticleReference[0];
            }
            foreach (Quadato.EplApi.DataModel.ArticleReference articleReference in articleReferences)
            {
                Article article = Article.FromP8Article(articleReference);
                _articles.Add(article);
            }
        }

        public override void InitializeToEmpty()
        {
            base.InitializeToEmpty();
            InitializeFields();
        }

        //~Properties

        public string VisibleName => _visibleName;

        /// <summary>
        /// Parses the ';'-separated multi-language text and returns the entry for the current
        /// language; a null value is read as "".
        /// </summary>
        public string ComponentType => new MultiLangString(_componentType ?? "", ';').GetCurrent();

        //~API

        public string TryGetPartNumber()
        {
            if (PartNumber.IsNotNullOrEmpty()) return PartNumber;

            foreach (var article in Articles)
            {
                if (article.PartNumber.IsNotNullOrEmpty()) return article.PartNumber;
            }

            // Returns an empty string, never null, when neither the object nor any article has a
            // part number.
            return string.Empty;
        }
    }
}
