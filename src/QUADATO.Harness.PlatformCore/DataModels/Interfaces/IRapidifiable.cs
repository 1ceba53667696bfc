/*
 * Rapid flag plus read-only eligibility; writes count only when eligible.
 */
using QUADATO.Harness.PlatformCore.Enums;

namespace QUADATO.Harness.PlatformCore.DataModels.Interfaces
{
    public interface IRapidifiable
    {
        bool IsRapidifiable { get; }
        bool IsRapid { get; set; }
    }
}
