/*
 * Gives names to fixed function-definition triples, e.g. ConnectionWire is (4, 1, 4) and Cable is
 * (400, 1, 1). Every property except Invalid asks the factory with clone false, so it returns the
 * shared lookup instance that callers must not change, or null if the triple is absent from the
 * generated set. Invalid returns the static instance from FunctionDefinition.
 */
namespace QUADATO.Harness.PlatformCore.FunctionDefinitions
{
    public class StandardFunctionDefinitions
    {
        public static FunctionDefinition Invalid { get { return FunctionDefinition.Invalid; } }
        public static FunctionDefinition ConnectionWire { get { return FunctionDefinitionFactory.GetFunctionDefinition(4, 1, 4, false); } }
        public static FunctionDefinition HarnessDefinitionPoint { get { return FunctionDefinitionFactory.GetFunctionDefinition(22, 1, 1, false); } }

        public static FunctionDefinition TerminalStrip { get { return FunctionDefinitionFactory.GetFunctionDefinition(102, 1, 1, false); } }

        public static FunctionDefinition ConnectorBothSides { get { return FunctionDefinitionFactory.GetFunctionDefinition(103, 1, 1, false); } }
        public static FunctionDefinition ConnectorPlug { get { return FunctionDefinitionFactory.GetFunctionDefinition(103, 1, 2, false); } }
        public static FunctionDefinition ConnectorJack { get { return FunctionDefinitionFactory.GetFunctionDefinition(103, 1, 3, false); } }

        public static FunctionDefinition Cable { get { return FunctionDefinitionFactory.GetFunctionDefinition(400, 1, 1, false); } }
    }
}
