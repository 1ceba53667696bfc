/*
 * Classifies FuncDefCategory values: pin-like, able to carry article data, and whether a value is
 * one the enum actually defines.
 */
using QUADATO.Harness.PlatformCore.Enums;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class FuncDefCategoryExtensions
    {
        public static bool IsPinLike(this FuncDefCategory category)
        {
            return category == FuncDefCategory.Pin;
        }

        public static bool CanHaveArticleData(this FuncDefCategory category)
        {
            return category == FuncDefCategory.Wire || category == FuncDefCategory.Pin;
        }

        /// <summary>
        /// Casting an integer to the enum never fails, so this rejects numbers with no named member
        /// by scanning the defined values.
        /// </summary>
        public static bool IsSupported(this FuncDefCategory category)
        {
            return typeof(FuncDefCategory).GetEnumValues().Cast<FuncDefCategory>().Contains(category);
        }
    }
}
