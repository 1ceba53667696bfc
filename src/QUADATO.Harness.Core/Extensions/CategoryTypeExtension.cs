using System;
using System.Collections.Generic;
using System.Linq;
using QUADATO.Harness.Core.LibEntities;

namespace QUADATO.Harness.Core.Extensions
{
    /// <summary>
    /// Groups of <see cref="CategoryType"/>:
    /// - connector group: the categories whose parts can be the main article of a connector or of a device imported like
    ///   a connector (connectable object, sensor/switch, relay/contactor, signal device): Connector, Contact, Switch,
    ///   Relay, Sensor, SignalDevice;
    /// - graphical: the categories drawn as an object of their own in the harness (wires and cables, connectors and the
    ///   devices above, splices, terminals, lamps, fuses, capacitors, resistors);
    /// - non-graphical: everything else but Undefined, i.e. the parts that are only listed (Contact, PartsList,
    ///   Inventory, Articles); these can be accessories of any object.
    /// Undefined belongs to no group and is never returned by <see cref="GetTypes"/>.
    /// </summary>
    public static class CategoryTypeExtension
    {
        private static readonly HashSet<CategoryType> ConnectorGroup = new HashSet<CategoryType>
        {
            CategoryType.Connector,
            CategoryType.Contact,
            CategoryType.Switch,
            CategoryType.Relay,
            CategoryType.Sensor,
            CategoryType.SignalDevice
        };

        private static readonly HashSet<CategoryType> NonGraphical = new HashSet<CategoryType>
        {
            CategoryType.Contact,
            CategoryType.PartsList,
            CategoryType.Inventory,
            CategoryType.Articles
        };

        /// <summary>
        /// All defined categories except Undefined that fulfil <paramref name="predicate"/>.
        /// </summary>
        public static IEnumerable<CategoryType> GetTypes(Func<CategoryType, bool> predicate)
        {
            return Enum.GetValues(typeof(CategoryType))
                       .Cast<CategoryType>()
                       .Where(categoryType => categoryType != CategoryType.Undefined)
                       .Where(predicate ?? (categoryType => true));
        }

        public static IEnumerable<CategoryType> GetAllNonGraphicalTypes()
        {
            return GetTypes(categoryType => NonGraphical.Contains(categoryType));
        }

        public static bool IsInConnectorGroup(this CategoryType categoryType)
        {
            return ConnectorGroup.Contains(categoryType);
        }
    }
}
