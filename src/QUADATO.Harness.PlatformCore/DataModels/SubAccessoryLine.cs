/*
 * Abstract step between AccessoryLine and PinAccessoryLine that adds only constructors; the
 * two-argument one forwards with suppressHpDGuid false and quantity index -1.
 */
using QUADATO.Harness.Common;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    // This is the intermediate type for pin accessories
    public abstract class SubAccessoryLine : AccessoryLine
    {
        protected SubAccessoryLine() { }

        protected SubAccessoryLine(BaseLine parentLine, Article article) : this(parentLine, article, false, -1) { }
        protected SubAccessoryLine(BaseLine parentLine, Article article, bool suppressHpDGuid, int quantityIndex = -1) 
            : base(parentLine, article, suppressHpDGuid, quantityIndex) { }
    }
}
