/*
 * The possible genders, with NoGender for items that have none.
 */
namespace QUADATO.Harness.Core.LibEntities.Enums
{
    public enum Gender
    {
        NoGender,
        Male,
        Female,
        Hermaphrodite
    }
}
