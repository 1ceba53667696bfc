/*
 * Serves function definitions from one shared FunctionDefinitionLookup, created on the first
 * request. By default a caller gets a clone it may change. Passing clone false returns the shared
 * template itself, and any change to it is seen by every later caller. An unknown triple yields
 * null in both modes.
 */
using QUADATO.Harness.Core.LibEntities;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions
{
    public static class FunctionDefinitionFactory
    {
        private static FunctionDefinitionLookup _lookup;

        public static FunctionDefinition GetFunctionDefinition(int category, int group, int id, bool clone = true)
        {
            if (_lookup == null)
                _lookup = new FunctionDefinitionLookup();

            FunctionDefinition template = _lookup[category, group, id];
            if (!clone)
                return template;
            return template?.Clone();
        }

        public static FunctionDefinition GetFunctionDefinition(PinInfo pinInfo, bool clone = true)
        {
            // A null pin gives null rather than a lookup for its triple.
            if (null == pinInfo) return null;
            return GetFunctionDefinition(pinInfo.FunctionDefinitionCategory, pinInfo.FunctionDefinitionGroup, pinInfo.FunctionDefinitionId, clone);
        }
    }
}
