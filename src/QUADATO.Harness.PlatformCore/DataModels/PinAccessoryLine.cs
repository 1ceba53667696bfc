/*
 * Pin accessory lines add a serialized pin id list to the accessory data and take HarnessProDGuid
 * from the article's reference. PinLineReference wraps a PinLine and converts implicitly, which
 * lets PinLineReferenceList accept a PinLine directly.
 */
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.Extensions;
using Article = QUADATO.Harness.PlatformCore.P8Objects.Article;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    // This is the concrete type of pin accessories
    [SerializedClassAttribute("PinAccessoryLine")]
    public class PinAccessoryLine : SubAccessoryLine
    {
        [SerializedAttribute("accesspinid")]
        protected PinIdList _pinIds;

        public PinAccessoryLine() { }
        /// <summary>
        /// Defaults to not suppressing the HpDGuid and to quantity index -1.
        /// </summary>
        public PinAccessoryLine(BaseLine parentLine, Article article) : this(parentLine, article, false, -1) { }
        public PinAccessoryLine(BaseLine parentLine, Article article, bool suppressHpDGuid, int quantityIndex = -1)
            : base(parentLine, article, suppressHpDGuid, quantityIndex) { }

        public PinIdList PinIds { get => _pinIds; set => _pinIds = value; }

        /// <summary>
        /// Empty string when the article, its reference or the GUID is null.
        /// </summary>
        public override string HarnessProDGuid => Article?.GetReference()?.GetHarnessGuid() ?? string.Empty;
    }

    [SerializedClassAttribute("PinLineReference")]
    public class PinLineReference : BaseLineReference<PinLine>
    {
        public PinLineReference() { }
        public PinLineReference(PinLine pinLine) : base(pinLine) { }
        /// <summary>
        /// Each conversion creates a new wrapper.
        /// </summary>
        public static implicit operator PinLineReference(PinLine pinLine)
        {
            return new PinLineReference(pinLine);
        }
    }
}
