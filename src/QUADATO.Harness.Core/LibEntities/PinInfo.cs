using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Core.LibEntities.Enums;

namespace QUADATO.Harness.Core.LibEntities
{
    /// <summary>
    /// A pin of a library part: its designations and the connection point of the function definition it is assigned to,
    /// plus the rules that compose pin names out of designation parts.
    /// </summary>
    public class PinInfo
    {
        public PinInfo(string name, PinType pinType, int functionDefinitionCategory, int functionDefinitionGroup, int functionDefinitionId,
                       int functionDefinitionPinOrder, string level = "", string plugDesignation = "", IEnumerable<string> connectionPointDesignations = null)
        {
            Name = name ?? string.Empty;
            PinType = pinType;
            FunctionDefinitionCategory = functionDefinitionCategory;
            FunctionDefinitionGroup = functionDefinitionGroup;
            FunctionDefinitionId = functionDefinitionId;
            FunctionDefinitionPinOrder = functionDefinitionPinOrder;
            Level = level ?? string.Empty;
            PlugDesignation = plugDesignation ?? string.Empty;
            ConnectionPointDesignations = connectionPointDesignations?.ToList() ?? new List<string>();
        }

        public string Name { get; }

        public PinType PinType { get; }

        public int FunctionDefinitionCategory { get; }

        public int FunctionDefinitionGroup { get; }

        public int FunctionDefinitionId { get; }

        /// <summary>
        /// Index of the first connection point of the function definition that this pin takes; a pin with several
        /// connection point designations takes as many consecutive connection points.
        /// </summary>
        public int FunctionDefinitionPinOrder { get; }

        public string Level { get; }

        public string PlugDesignation { get; }

        public List<string> ConnectionPointDesignations { get; }

        public string ConnectionPointDesignationString => GetConnectionPointDesignationstring(ConnectionPointDesignations);

        public bool IsPropertySupportedWithPinType(PinProperty pinProperty)
        {
            return IsPropertySupported(PinType, pinProperty);
        }

        /// <summary>
        /// Which designation parts a kind of pin has (as FunctionDefinition.IsPinPropertySupported by category):
        /// terminals have levels and connection point designations, connection points of PLCs and devices have plugs,
        /// connector pins have connection point designations, contacts and coils have contact/coil indexes.
        /// A pin of no or unknown kind keeps all parts.
        /// </summary>
        private static bool IsPropertySupported(PinType pinType, PinProperty pinProperty)
        {
            if (pinType == PinType.None || pinType == PinType.Unspecified)
            {
                return true;
            }

            switch (pinProperty)
            {
                case PinProperty.Level: return pinType == PinType.Terminal;
                case PinProperty.Plug: return pinType == PinType.ConnectionPoint;
                case PinProperty.CPD: return pinType == PinType.Terminal || pinType == PinType.Pin;
                case PinProperty.ContactCoilIndex: return pinType == PinType.ReferenceDes;
                default: return true;
            }
        }

        /// <summary>
        /// Splits the P8 property value that holds the connection point designations of a function. An empty value gives
        /// one empty token (a function without designation still has one connection point); null counts as empty.
        /// </summary>
        public static string[] GetCPDarray(string connectionPointDesignations, string separator)
        {
            separator = string.IsNullOrEmpty(separator)
                ? Settings.Settings.Global.P8ProjectSeparators.SeparatorInConnectionDesignationProperty
                : separator;

            return (connectionPointDesignations ?? string.Empty).Split(new[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// The inverse of <see cref="GetCPDarray"/> with the P8 separator of that property.
        /// </summary>
        public static string GetConnectionPointDesignationstring(IEnumerable<string> connectionPointDesignations)
        {
            if (connectionPointDesignations == null)
            {
                return string.Empty;
            }
            return string.Join(Settings.Settings.Global.P8ProjectSeparators.SeparatorInConnectionDesignationProperty,
                               connectionPointDesignations.Select(cpd => cpd ?? string.Empty));
        }

        /// <summary>
        /// The pin part of a P8 connection end name: the non-blank plug designation, pin designation and connection point
        /// designation joined by the full pin name separator (P8's, ":", when null).
        /// </summary>
        public static string ComposePlatformLikePinName(string plugDt, string pinDesignation, string connectionPointDesignation, string fullPinNameSeparator)
        {
            var separator = fullPinNameSeparator ?? Settings.Settings.Global.P8ProjectSeparators.SeparatorInFullPinName;
            return string.Join(separator, new[] { plugDt, pinDesignation, connectionPointDesignation }.Where(part => !string.IsNullOrWhiteSpace(part)));
        }

        /// <summary>
        /// The displayed name of a pin: the designation parts that its kind has, as <see cref="ComposePlatformLikePinName"/>
        /// joins them, followed by the level in parentheses when the kind has levels and the level is set (not empty, not "0").
        /// </summary>
        public static string ComposePinName(PinType pinType, string plugDt, string terminalPinDesignation, string level, string connectionPointDesignation)
        {
            var name = ComposePlatformLikePinName(
                IsPropertySupported(pinType, PinProperty.Plug) ? plugDt : null,
                terminalPinDesignation,
                IsPropertySupported(pinType, PinProperty.CPD) ? connectionPointDesignation : null,
                null);

            if (!IsPropertySupported(pinType, PinProperty.Level) || string.IsNullOrWhiteSpace(level) || level == "0")
            {
                return name;
            }
            return name.Length == 0 ? level : name + " (" + level + ")";
        }
    }
}
