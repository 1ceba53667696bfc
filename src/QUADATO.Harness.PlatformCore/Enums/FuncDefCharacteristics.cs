/*
 * Function definition characteristic codes; Undefined is 0, the rest count upward.
 */
namespace QUADATO.Harness.PlatformCore.Enums
{
    public enum FuncDefCharacteristics
    {
        Undefined = 0,
        L,
        N,
        PE,
        Plus,
        M,
        Minus,
        SH,
        PEN,
    }
}
