/*
 * Represents a pin of a function as a line that stores its pin identifier, builds its name from
 * that identifier and a pin type, and reports itself as not rapidifiable.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("PinLine")]
    public class PinLine : FunctionLine
    {
        [Serialized("pinId")]
        protected PinID _pinId;

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public PinLine()
        {
        }
        
        /// <summary>
        /// Initializes pin functional object line
        /// </summary>
        public PinLine(BaseLine parentLine, IEnumerable<BaseLine> childrenLines, Function function, PinID pin) : base(parentLine, childrenLines, function)
        {
            _pinId = pin;
        }

        public PinID PinId => _pinId;

        public override bool IsRapidifiable => false;
        
        public override string GetName()
        {
            // The pin type comes from the function category only when the reference resolves to a
            // Function; otherwise it stays null and Unspecified is used.
            var type = Function?.GetReference() is Function function ? FunctionDefinitions.FunctionDefinition.GetPinTypeForNamingFromCategory(function.FunctionCategory) : (PinType?)null;
            // The name is built from the plug, terminal designation, level and connection point
            // parts of the stored pin identifier.
            return PinInfo.ComposePinName(type ?? PinType.Unspecified, _pinId.PlugDt, _pinId.TerminalPinDesignation, _pinId.Level, _pinId.ConnectionPointDesignationString);
        }

        public override ImportType ImportType => ImportType.ConnectionPoint;
    }
}
