// Stand-in for the QUADATO platform bridge server (a server that drives the P8 application): not rebuilt here.
namespace QUADATO.Harness.PlatformBridge.Core.PlatformUtils
{
    public enum QuadatoProducts
    {
        Electric,
        ProPanel,
        Fluid
    }
}
