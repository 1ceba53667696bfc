/*
 * Wraps a platform StorableObject for a harness object type T and turns its function properties
 * into plain values, with a fallback when a property is absent or empty. Subclasses supply the
 * function definition, article references, page type and the merged-object grouping. The
 * constructor builds the article list once from ArticleReferences. FillProperties then copies
 * every read value, plus those articles, onto a T instance. The static helpers apply the same
 * empty-value fallbacks to single PropertyValue instances.
 */
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using Quadato.EplApi.Base;
using Quadato.EplApi.DataModel;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Common.Extensions;
using MultiLangString = QUADATO.Harness.Core.MultiLanguage.MultiLangString;
using ArticleReference = Quadato.EplApi.DataModel.ArticleReference;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    /// <summary>
    /// T is the harness object filled by FillProperties and carried in the merged and grouped
    /// results of the abstract methods.
    /// </summary>
    public abstract class P8StorableObject<T> where T : P8ObjectBase
    {
        protected readonly StorableObject _p8StorableObject;
        /// <summary>
        /// Filled once in the constructor; AddExtraArticle appends to it through Articles.
        /// </summary>
        protected ArticleList _articles;

        /// <summary>
        /// May be null; the FunctionDef getters then return -1 and FillProperties leaves T's
        /// function fields unset.
        /// </summary>
        protected abstract FunctionDefinition FunctionDefinition { get; }
        protected abstract IEnumerable<ArticleReference> ArticleReferences { get; }
        /// <summary>
        /// Raw platform page number; PageType maps it onto the PageType enum.
        /// </summary>
        protected abstract int P8PageType { get; }

        protected abstract IEnumerable<MergedP8Object<T>> GetMergedP8Objects();
        public abstract GroupedMergedP8Objects<MergedP8Object<T>, T> GetGroupedMergedP8Objects();


        /// <summary>
        /// GetArticles reads the abstract ArticleReferences here, during base construction, so an
        /// override sees only state that exists before the derived constructor body runs.
        /// </summary>
        protected P8StorableObject(StorableObject p8StorableObject)
        {
            _p8StorableObject = p8StorableObject;
            _articles = GetArticles();
        }

        #region Public Methods

        public StorableObject StorableObject
        {
            get
            {
                return _p8StorableObject;
            }
        }

        public virtual string FullDeviceTag
        {
            get
            {
                var result = string.Empty;
                // Each getter of this kind checks both Exists and IsEmpty before reading, so a
                // missing or blank property yields the fallback (empty string here) and never a
                // conversion of an empty value.
                if (_p8StorableObject.Properties.Exists(Properties.FunctionBase.FULLDEVICETAG) &&
                    !_p8StorableObject.Properties[Properties.FunctionBase.FULLDEVICETAG].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.FunctionBase.FULLDEVICETAG];
                }

                return result;
            }
        }

        public MultiLangString FunctionText
        {
            get
            {
                MultiLangString multiLangString = null;
                if (_p8StorableObject.Properties.Exists(Properties.Function.FUNCTIONTEXT) &&
                    !_p8StorableObject.Properties[Properties.Function.FUNCTIONTEXT].IsEmpty)
                {
                    // The platform multi-language value is flattened with GetAsString and
                    // re-parsed into the harness MultiLangString using ';' as the separator
                    // between language entries.
                    multiLangString = new MultiLangString(((Quadato.EplApi.Base.MultiLangString)_p8StorableObject.Properties[Properties.Function.FUNCTIONTEXT]).GetAsString(), ';');
                }

                // Callers get MultiLangString.Empty instead of null when the property is missing
                // or blank.
                return multiLangString ?? MultiLangString.Empty;
            }
        }

        public string HarnessName
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.Function.HARNESSNAME) &&
                    !_p8StorableObject.Properties[Properties.Function.HARNESSNAME].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.Function.HARNESSNAME];
                }

                return result;
            }
        }

        public string IdentDeviceTag
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.FunctionBase.IDENTDEVICETAG) &&
                    !_p8StorableObject.Properties[Properties.FunctionBase.IDENTDEVICETAG].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.FunctionBase.IDENTDEVICETAG];
                }

                return result;
            }
        }

        public string IdentDeviceTagWithoutStructures
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.FunctionBase.IDENTDEVICETAGWITHOUTPROJECTSTRUCTURE) &&
                    !_p8StorableObject.Properties[Properties.FunctionBase.IDENTDEVICETAGWITHOUTPROJECTSTRUCTURE].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.FunctionBase.IDENTDEVICETAGWITHOUTPROJECTSTRUCTURE];
                }

                return result;
            }
        }

        public virtual string VisibleDeviceTag
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.FunctionBase.VISIBLEDEVICETAG) &&
                    !_p8StorableObject.Properties[Properties.FunctionBase.VISIBLEDEVICETAG].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.FunctionBase.VISIBLEDEVICETAG];
                }

                return result;
            }
        }

        public string UniqueIdentifier
        {
            get
            {
                // The id is taken from the object's string identifier; when ExtractId gives null
                // or empty, a fixed marker text is returned so the value is never empty.
                var result = HpDPlacement3D.ExtractId(_p8StorableObject.ToStringIdentifier());
                if (result.IsNullOrEmpty()) result = "NOT IN QUADATO.";

                return result;
            }
        }

        public string FullName
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.FunctionBase.FULLNAME) &&
                    !_p8StorableObject.Properties[Properties.FunctionBase.FULLNAME].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.FunctionBase.FULLNAME];
                }

                return result;
            }
        }

        public string OptionGroup
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.Option.OPTGROUP) &&
                    !_p8StorableObject.Properties[Properties.Option.OPTGROUP].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.Option.OPTGROUP];
                }

                return result;
            }
        }

        public string TerminalDevicePosition
        {
            get
            {
                var result = string.Empty;
                if (_p8StorableObject.Properties.Exists(Properties.Function.TERMINALDEVICEPOSITION) &&
                    !_p8StorableObject.Properties[Properties.Function.TERMINALDEVICEPOSITION].IsEmpty)
                {
                    result = _p8StorableObject.Properties[Properties.Function.TERMINALDEVICEPOSITION];
                }

                return result;
            }
        }

        public bool MarkedForDeletion
        {
            get
            {
                var result = false;
                if (_p8StorableObject.Properties.Exists(Properties.Function.MARKEDFORDELETION) &&
                    !_p8StorableObject.Properties[Properties.Function.MARKEDFORDELETION].IsEmpty)
                {
                    // The stored value is cast to bool; an absent or empty property counts as not
                    // marked.
                    result = (bool)_p8StorableObject.Properties[Properties.Function.MARKEDFORDELETION];
                }

                return result;
            }
        }

        public int P8Id
        {
            get
            {
                return _p8StorableObject.ObjectIdentifier;
            }
        }

        public int P8TypeId
        {
            get
            {
                return _p8StorableObject.TypeIdentifier;
            }
        }

        public int FunctionDefId
        {
            // -1 stands for "no function definition"; FunctDefGroup and FunctDefCategory use the
            // same sentinel.
            get { return FunctionDefinition?.Id ?? -1; }
        }

        public int FunctDefGroup
        {
            get { return FunctionDefinition?.Group ?? -1; }
        }

        public int FunctDefCategory
        {
            // The category enum is cast to its integer value so it fits the same -1 sentinel
            // scheme.
            get { return FunctionDefinition != null ? (int)FunctionDefinition.Category : -1; }
        }

        public string BuildNumber
        {
            // Read from the owning project, so every object of one project reports the same build
            // number.
            get { return _p8StorableObject.Project.Properties.PROJ_LASTUSEDBUILDNUMBER.ToString(); }
        }

        public PageType PageType
        {
            get
            {
                // Any platform page number without a matching PageType member maps to
                // OtherPageType, so the cast never yields an undefined enum value.
                return Common.Utils.Enum<PageType>.IsDefined(P8PageType) ? (PageType)P8PageType : PageType.OtherPageType;
            }
        }

        public ArticleList Articles
        {
            // Returns a new empty list if _articles has been set to null.
            get { return _articles ?? new ArticleList(); }
        }

        public bool HasValidPageTypeForHpd
        {
            // Only circuit pages and the Undefined page type qualify; OtherPageType does not.
            get { return PageType == PageType.Circuit || PageType == PageType.Undefined; }
        }

        public Article MainArticle
        {
            // Picks the first article allocated as main part; FirstOrDefault gives the default
            // value when none is.
            get { return Articles.FirstOrDefault(article => article.PartNumberType == PartAllocation.MainPart); }
        }

        public void AddExtraArticle(Article article)
        {
            // The new article gets the next index after the current maximum: a maximum of 3 gives
            // 4, and a negative result from GetMaxIndex gives 1.
            int idx = Articles.GetMaxIndex();
            article.Index = idx >= 0 ? ++idx : 1;
            Articles.Add(article);
        }

        /// <summary>
        /// Function id, group and category are written only when a definition exists, so otherwise
        /// T keeps whatever those fields already held. The other values are always written, using
        /// the fallbacks of their getters.
        /// </summary>
        public virtual void FillProperties(T p8Object)
        {
            if (FunctionDefinition != null)
            {
                p8Object.FunctionId = FunctionDefId;
                p8Object.FunctionGroup = FunctDefGroup;
                p8Object.FunctionCategory = FunctDefCategory;
            }

            p8Object.FullDt = FullDeviceTag;
            p8Object.IdentifyingDt = IdentDeviceTag;
            p8Object.IdentifyingDtWithoutProjStruc = IdentDeviceTagWithoutStructures;
            p8Object.DisplayedDt = VisibleDeviceTag;
            p8Object.FunctionText = FunctionText;
            p8Object.HarnessName = HarnessName;
            p8Object.BuildNumber = BuildNumber;
            p8Object.PageType = PageType;
            p8Object.Articles = Articles;
            // Pairs the platform type id with the object id to identify the source object.
            p8Object.FullObjectId = new FullObjectId(P8TypeId, P8Id);
            p8Object.MarkedForDeletion = MarkedForDeletion;
            p8Object.FullName = FullName;
            p8Object.UniqueIdentifier = UniqueIdentifier;
        }

        /// <summary>
        /// Defaults to FullName; subclasses can override it to choose another key for merging
        /// functions.
        /// </summary>
        public virtual string GetMergedFunctionIdentifier()
        {
            return FullName;
        }

        public static string GetP8ApiValue(PropertyValue property)
        {
            // A blank property gives "" instead of a failed cast.
            return !property.IsEmpty ? (string)property : "";
        }

        public static int GetP8ApiIntValue(PropertyValue property)
        {
            // A blank property gives -1, matching the sentinel used by the FunctionDef getters.
            return !property.IsEmpty ? (int)property : -1;
        }

        public static int GetSpecialP8ApiEnumValue(PropertyValue property)
        {
            // Unlike GetP8ApiIntValue, a blank property gives 0 here, which suits enum-valued
            // properties.
            return !property.IsEmpty ? (int)property : 0;
        }

        protected ArticleList GetArticles()
        {
            var articles = new ArticleList();
            // Articles are added in the order ArticleReferences yields them, each converted by
            // Article.FromP8Article.
            foreach (var articleRef in ArticleReferences)
            {
                var article = Article.FromP8Article(articleRef);
                articles.Add(article);
            }

            return articles;
        }

        #endregion

    }
}
