using QUADATO.Harness.PlatformCore;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    public class FunctionDefinitionTests
    {
        [Fact]
        public void GenderQuerrySupportTellsMaleFemaleAndHermaphroditeDefinitionsApart()
        {
            Assert.True(GenderQuerrySupport.IsMaleFunctionDefinition(101, 2, 4));
            Assert.False(GenderQuerrySupport.IsFemaleFunctionDefinition(101, 2, 4));
            Assert.True(GenderQuerrySupport.IsFemaleFunctionDefinition(106, 1, 0));
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(106, 1, 0));
            Assert.True(GenderQuerrySupport.IsHermaphroditeFunctionDefinition(101, 2, 0));
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(101, 2, 0));

            // a definition outside the catalogue is none of them
            Assert.False(GenderQuerrySupport.IsMaleFunctionDefinition(101, 3, 3));
            Assert.False(GenderQuerrySupport.IsFemaleFunctionDefinition(101, 3, 3));
            Assert.False(GenderQuerrySupport.IsHermaphroditeFunctionDefinition(101, 3, 3));
        }
    }
}
