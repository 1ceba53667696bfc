/*
 * Represents one part reference of a platform object as a serializable datum. FromP8Article copies
 * values from an ArticleReference and its Article, replacing out-of-range enum codes with Invalid
 * and negative counts with zero. Match, GuidMatch and GetQuantityExcess compare two such records,
 * first by harness GUID and otherwise by position index plus part number. Clone and ToVoid produce
 * copies: Clone keeps the persistent id, while the public constructor always generates a fresh
 * one.
 */
using System.Diagnostics;
using Quadato.EplApi.DataModel;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Interfaces;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.Core.Props;
using QUADATO.Harness.MathLib.Utils;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.PlatformApi;
using QUADATO.Harness.PlatformCore.ProjectImport;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    [SerializedClass("articlecl")]
    public class Article : P8Datum, System.ICloneable, IDebuggerDisplayable
    {
        /// <summary>
        /// Match refuses to pair on this index. IsValid separately demands an index above zero, so
        /// 0, the constructor default, also counts as not valid.
        /// </summary>
        private const int InvalidIndex = -1;
        [Serialized("artpartnr")] private string _partNumber;
        [Serialized("artvariant")] private string _partVariant;
        [Serialized("artptype")] private PlatformPartType _partType;
        [Serialized("artpnrtype")] private PartAllocation _partNumberType;
        [Serialized("artqnt")] private int _quantity;
        [Serialized("subsetLength")] private ValueHolder _subsetLength;
        [Serialized("arthpdguid")] private string _harnessGuid;
        [Serialized("index")] private int _index;
        [Serialized("sortingOnTS")] private int _sortingOnTerminalStrip;

        [Serialized("prdtopgrp")] private ProductTopGroups _productTopGroup;
        [Serialized("prdgrp")] private ProductGroups _productGroup;
        [Serialized("prdsubgrp")] private ProductSubGroups _productSubGroup;

        /// <summary>
        /// Every instance gets a new persistent id. The enums start at Invalid, except the
        /// allocation, which defaults to MainPart; SubsetLength is left unset.
        /// </summary>
        public Article() : base(GuidUtils.GenerateGUID())
        {
            _partNumber = "";
            _partVariant = "";
            _partType = PlatformPartType.Invalid;
            _partNumberType = PartAllocation.MainPart;
            _quantity = 0;
            _harnessGuid = "";
            _index = 0;
            _sortingOnTerminalStrip = 0;

            _productTopGroup = ProductTopGroups.Invalid;
            _productGroup = ProductGroups.Invalid;
            _productSubGroup = ProductSubGroups.Invalid;
        }

        /// <summary>
        /// Only Clone uses this, to reuse an existing persistent id. The fields stay at their
        /// defaults here, so Clone must assign each property.
        /// </summary>
        private Article(string persistentId) : base(persistentId) { }


        public static Article FromP8Article(Quadato.EplApi.DataModel.ArticleReference artRef)
        {
            var result = new Article();
            var article = artRef.Article;
            result.PartNumber = P8StorableObject<P8ObjectBase>.GetP8ApiValue(artRef.Properties.ARTICLEREF_PARTNO);
            result.PartVariant = P8StorableObject<P8ObjectBase>.GetP8ApiValue(artRef.Properties.ARTICLEREF_VARIANT);

            var partType = P8StorableObject<P8ObjectBase>.GetP8ApiIntValue(artRef.Properties.ARTICLEREF_PARTTYPE);
            // Only positive codes that the enum defines are kept; for example, a raw value of 0
            // becomes Invalid even if 0 is a defined member.
            result.PartType = partType > 0 && Enum<PlatformPartType>.IsDefined(partType) ? (PlatformPartType)partType : PlatformPartType.Invalid;

            // The allocation is read with the special enum reader. Unlike the part type, it keeps
            // any defined value, with no check that it is positive.
            var partAllocation = P8StorableObject<P8ObjectBase>.GetSpecialP8ApiEnumValue(artRef.Properties.ARTICLEREF_ASSIGNMENT);
            result.PartNumberType =
                Enum<PartAllocation>.IsDefined(partAllocation)
                    ? (PartAllocation)partAllocation
                    : PartAllocation.Invalid;

            var quantity = P8StorableObject<P8ObjectBase>.GetP8ApiIntValue(artRef.Properties.ARTICLEREF_COUNT);
            result.SubsetLength = ImportSupport.ParseLength(
                P8StorableObject<P8ObjectBase>.GetP8ApiValue(artRef.Properties.ARTICLE_PARTIAL_LENGTH));
            // Negative counts are clamped, so a raw -2 is stored as 0; the length is parsed
            // independently of the count.
            result.Quantity = quantity < 0 ? 0 : quantity;

            // The reference position becomes Index, which both Match and IsValid depend on.
            result.Index = P8StorableObject<P8ObjectBase>.GetP8ApiIntValue(artRef.ReferencePos);
            result.SortingOnTerminalStrip = P8StorableObject<P8ObjectBase>.GetSpecialP8ApiEnumValue(artRef.Properties.ARTICLEREF_TERMINALSORTCODE);
            result.HarnessGuid = P8StorableObject<P8ObjectBase>.GetP8ApiValue(artRef.Properties.ARTICLEREF_HARNESSPROD_GUID);

            // Without a linked article the three product groups stay Invalid, as the constructor
            // set them.
            if (article != null)
            {
                var prodTopGrp = (int)article.Properties.ARTICLE_PRODUCTTOPGROUP;
                var prodGrp = (int)article.Properties.ARTICLE_PRODUCTGROUP;
                var prodSubGrp = (int)article.Properties.ARTICLE_PRODUCTSUBGROUP;
                result.ProductTopGroup = Enum<ProductTopGroups>.IsDefined(prodTopGrp) ? (ProductTopGroups)prodTopGrp : ProductTopGroups.Invalid;
                result.ProductGroup = Enum<ProductGroups>.IsDefined(prodGrp) ? (ProductGroups)prodGrp : ProductGroups.Invalid;
                result.ProductSubGroup = Enum<ProductSubGroups>.IsDefined(prodSubGrp) ? (ProductSubGroups)prodSubGrp : ProductSubGroups.Invalid;
            }

            return result;
        }

        #region Properties

        public string PartNumber
        {
            get { return _partNumber; }
            set { _partNumber = value; }
        }

        public string PartVariant
        {
            get { return _partVariant; }
            set { _partVariant = value; }
        }

        public PlatformPartType PartType
        {
            get { return _partType; }
            set { _partType = value; }
        }

        public PartAllocation PartNumberType
        {
            get { return _partNumberType; }
            set { _partNumberType = value; }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public ValueHolder SubsetLength
        {
            get { return _subsetLength; }
            set { _subsetLength = value; }
        }

        public string HarnessGuid
        {
            get { return _harnessGuid; }
            set { _harnessGuid = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public int SortingOnTerminalStrip
        {
            get { return _sortingOnTerminalStrip; }
            set { _sortingOnTerminalStrip = value; }
        }

        public ProductTopGroups ProductTopGroup
        {
            get { return _productTopGroup; }
            set { _productTopGroup = value; }
        }

        public ProductGroups ProductGroup
        {
            get { return _productGroup; }
            set { _productGroup = value; }
        }

        public ProductSubGroups ProductSubGroup
        {
            get { return _productSubGroup; }
            set { _productSubGroup = value; }
        }

        /// <summary>
        /// True only for a positive index with a non-blank part number; for example, Index 1 with
        /// part number "  " is invalid.
        /// </summary>
        public bool IsValid => Index > 0 && !PartNumber.IsNullOrWhiteSpace();

        /// <summary>
        /// The placeholders are not in argument order: Index fills the brackets, then come part
        /// number, quantity and allocation, with the GUID last.
        /// </summary>
        public string DebuggerDisplay => "[{1}] '{0}' - {2} piece(s) ({4}) GUID:{3}".FormatMe(
            PartNumber, Index, Quantity, HarnessGuid, PartNumberType);

        #endregion

        #region Functional

        public override bool Match(P8Datum other)
        {
            var otherArt = other as Article;
            if(otherArt is null)
            {
                return false;
            }
            // A shared GUID wins. Otherwise both must have the same index, which may not be -1,
            // and the same non-blank part number. For example, two blank-GUID articles with Index
            // 2 and part number "K1" match, but the same pair with Index -1 does not.
            return GuidMatch(otherArt)||(Index != InvalidIndex && Index == otherArt.Index && !PartNumber.IsNullOrWhiteSpace() && PartNumber == otherArt.PartNumber);
        }

        public bool GuidMatch(Article other)
        {
            // A blank own GUID never matches. A null other yields false, because a non-blank GUID
            // differs from null.
            return HarnessGuid.IsNullOrWhiteSpace()? false : HarnessGuid == other?.HarnessGuid;
        }

        public int GetQuantityExcess(Article other)
        {
            // Positive when this article has more pieces: 5 against 3 gives 2, and 3 against 5
            // gives -2.
            return Quantity - other.Quantity;
        }

        public VoidArticle ToVoid()
        {
            // The void copy carries only the index. Every other field keeps the defaults of
            // Article's public constructor, including a newly generated persistent id.
            return new VoidArticle(this);
        }

        #endregion

        public Article Clone()
        {
            // Copies all twelve properties onto an instance with the same persistent id, so the
            // clone and its source share identity.
            return new Article(PersistentId)
            {
                PartNumber = PartNumber,
                PartVariant = PartVariant,
                PartType = PartType,
                PartNumberType = PartNumberType,
                Quantity = Quantity,
                SubsetLength = SubsetLength,
                HarnessGuid = HarnessGuid,
                Index = Index,
                SortingOnTerminalStrip = SortingOnTerminalStrip,
                ProductTopGroup = ProductTopGroup,
                ProductGroup = ProductGroup,
                ProductSubGroup = ProductSubGroup
            };
        }

        object System.ICloneable.Clone()
        {
            // The untyped interface call is routed through the typed Clone, so both paths build
            // the copy the same way.
            return Clone();
        }
    }
}
