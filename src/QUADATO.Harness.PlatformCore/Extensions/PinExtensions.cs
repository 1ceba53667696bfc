/*
 * Derives pin identifiers and platform-style full pin names from an IPinDesignation, covering pins
 * with any number of connection point designations.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.Interfaces;
using QUADATO.Harness.Core.LibEntities;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class PinExtensions
    {
        public static IEnumerable<PinID> GetPinIDs(this IPinDesignation pin)
        {
            // A pin with designations yields one PinID per designation; with none, it yields a
            // single PinID whose designation is an empty string, so the result always holds at
            // least one entry.
            if (!pin.ConnectionPointDesignations.IsNullOrEmpty())
            {
                return pin.ConnectionPointDesignations.Select(cpd =>
                                                              new PinID(pin.PinDesignation, pin.PlugDT,
                                                                        pin.ContactCoilIndex,
                                                                        pin.Level, cpd));
            }
            return new PinID(pin.PinDesignation, pin.PlugDT, pin.ContactCoilIndex, pin.Level, "").Enumerate();
        }

        public static string ComposePlatformLikeFullPinName(this IPinDesignation pin, string fullPinNameSeparator)
        {
            // All connection point designations are folded into one string here, so a pin with
            // several designations still gets a single combined name.
            return PinInfo.ComposePlatformLikePinName(pin.PlugDT, pin.PinDesignation, PinInfo.GetConnectionPointDesignationstring(pin.ConnectionPointDesignations), fullPinNameSeparator);
        }

        public static string ComposePlatformLikeFullPinNameUnique(this IPinDesignation pin, string fullPinNameSeparator, string connectionPointDesignation = null)
        {
            // An explicit designation wins; otherwise only the first one is used, so each
            // designation can be named separately by passing it in. With an empty list,
            // FirstOrDefault gives null.
            return PinInfo.ComposePlatformLikePinName(pin.PlugDT, pin.PinDesignation, connectionPointDesignation ?? pin.ConnectionPointDesignations.FirstOrDefault(), fullPinNameSeparator);
        }
    }
}
