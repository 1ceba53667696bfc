/*
 * Models one function definition, identified by a category, group and id triple, and resolves its
 * display name once in the constructor through an LRS key built from that triple. Its pin list
 * (ConnectionPoints) is set from outside after construction and drives both the wire-pin views and
 * the check of assigned pins. The category alone decides which pin properties are supported and
 * which pin type is used for naming. Gender checks go to GenderQuerrySupport, and equality and
 * hashing use only the triple, so a clone equals its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.LrsSystem;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.PlatformCore.Enums;
using Pin = QUADATO.Harness.PlatformCore.FunctionDefinitions.Generated.Pin;

namespace QUADATO.Harness.PlatformCore.FunctionDefinitions
{
    public class FunctionDefinition
    {
        public FunctionDefinition(int category, int group, int id)
        {
            Category = category;
            Group = group;
            Id = id;

            // ComposeLrsKey reads Category, Group and Id, so the name lookup must come after the
            // three assignments above; the key is passed both as the lookup key and as the third
            // argument.
            string lrsKey = ComposeLrsKey();
            Name = Singleton<LRS>.Instance["FunctionDefinitions", lrsKey, lrsKey];
        }
        
        /// <summary>
        /// Builds "fd_" plus the category, then appends "_group" and "_id" only when each is not
        /// -1; e.g. (102, 1, -1) gives "fd_102_1", and (102, -1, 5) gives "fd_102_5", so the group
        /// is dropped without leaving a gap.
        /// </summary>
        private string ComposeLrsKey()
        {
            StringBuilder keyBuilder = new StringBuilder("fd_" + Category);
            if (Group != -1)
            {
                keyBuilder.Append("_");
                keyBuilder.Append(Group);
            }
            if (Id != -1)
            {
                keyBuilder.Append("_");
                keyBuilder.Append(Id);
            }

            return keyBuilder.ToString();
        }

        public int Category { get; }
        public int Group { get; }
        public int Id { get; }
        public string Name { get; }

        public Pin[] ConnectionPoints { get; set; }

        /// <summary>
        /// A new filtered array of the pins typed Wireing is built on every access, so cache it
        /// locally when it is read in a loop.
        /// </summary>
        public Pin[] ConnectionPointsConductorWire => ConnectionPoints.Where(p => p.Type == Pin.ConnPointType.Wireing).ToArray();
        public int PinCountConductorWire => ConnectionPointsConductorWire?.Length ?? 0;

        /// <summary>
        /// Category 0 with group and id -1 composes the LRS key "fd_0".
        /// </summary>
        public static readonly FunctionDefinition Invalid = new FunctionDefinition(0, -1, -1);

        public bool IsVariable => Group == (int)FuncDefGroup.Variable;
        public bool IsGraphics => Group == (int)FuncDefGroup.Graphic;

        /// <summary>
        /// Walks the pin slots in order and, for each slot index, searches the assigned pins for
        /// one whose FunctionDefinitionPinOrder matches. The result is false as soon as a Wireing
        /// slot has no assigned pin, and true otherwise, including for an empty ConnectionPoints
        /// array.
        /// </summary>
        public bool IsValidWithAssignedPins(IEnumerable<PinInfo> pinInfos)
        {
            // Materialises the sequence once, because it is searched again for every slot.
            PinInfo[] enumeratedPins = pinInfos as PinInfo[] ?? pinInfos.ToArray();

            for (int index = 0; index < ConnectionPoints.Length; ++index)
            {
                PinInfo foundInInfo = enumeratedPins.FirstOrDefault(pi => pi.FunctionDefinitionPinOrder == index);

                if (ConnectionPoints[index].Type == Pin.ConnPointType.Wireing && null == foundInInfo)
                {
                    return false;
                }

                // A pin carrying several designations covers that many consecutive slots; e.g. a
                // pin at order 0 with 3 designations moves the index by 2 and the loop's ++ lands
                // on 3, so slots 1 and 2 are never checked.
                if (foundInInfo != null)
                    index += Math.Max(foundInInfo.ConnectionPointDesignations.Count - 1, 0);
            }

            return true;
        }

        /// <summary>
        /// Each listed property is tied to a set of categories, and any property not listed
        /// (including TerminalPinDesignation) is reported as supported.
        /// </summary>
        public bool IsPinPropertySupported(PinProperty pinProperty)
        {
            switch (pinProperty)
            {
                case PinProperty.Level: return Category == (int)FuncDefCategory.Terminal;
                case PinProperty.Plug: return Category == (int)FuncDefCategory.PlcConnectionPoint || Category == (int)FuncDefCategory.DeviceConnectionPoint;
                case PinProperty.CPD: return Category == (int)FuncDefCategory.Terminal || Category == (int)FuncDefCategory.Connector || Category == (int)FuncDefCategory.Pin;
                case PinProperty.ContactCoilIndex: return (Category == (int)FuncDefCategory.Coil || Category == (int)FuncDefCategory.ContactNC || Category == (int)FuncDefCategory.ContactNO || Category == (int)FuncDefCategory.ChangeOverContact || Category == (int)FuncDefCategory.ProtectiveCircuit);
                case PinProperty.TerminalPinDesignation: return true;
                default: return true;
            }
        }

        public Core.LibEntities.Enums.PinType GetPinTypeForNamingFromCategory()
        {
            return GetPinTypeForNamingFromCategory(Category);
        }

        /// <summary>
        /// Categories not listed map to PinType.None.
        /// </summary>
        public static Core.LibEntities.Enums.PinType GetPinTypeForNamingFromCategory(int category)
        {
            switch ((FuncDefCategory)category)
            {
                case FuncDefCategory.Terminal: return Core.LibEntities.Enums.PinType.Terminal;
                case FuncDefCategory.PlcConnectionPoint:
                case FuncDefCategory.DeviceConnectionPoint: return Core.LibEntities.Enums.PinType.ConnectionPoint;
                case FuncDefCategory.Pin: return Core.LibEntities.Enums.PinType.Pin;
                case FuncDefCategory.Coil:
                case FuncDefCategory.ContactNO:
                case FuncDefCategory.ContactNC:
                case FuncDefCategory.ChangeOverContact:
                case FuncDefCategory.ProtectiveCircuit: return Core.LibEntities.Enums.PinType.ReferenceDes;
                default: return Core.LibEntities.Enums.PinType.None;
            }
        }

        /// <summary>
        /// An unrecognised gender value is reported through RedPillMod.Fail and counts as no match.
        /// </summary>
        public bool HasTheSameGender(Gender harnessGender)
        {
            switch (harnessGender)
            {
                case Gender.Female: return GenderQuerrySupport.IsFemaleFunctionDefinition(Category, Group, Id);
                case Gender.Male: return GenderQuerrySupport.IsMaleFunctionDefinition(Category, Group, Id);
                case Gender.Hermaphrodite: return GenderQuerrySupport.IsHermaphroditeFunctionDefinition(Category, Group, Id);
                default:
                    RedPillMod.Fail("user.beta", "Unknown gender determined. ");
                    return false;
            }
        }

        /// <summary>
        /// The copy goes back through the constructor, so its Name is looked up again. Each pin is
        /// cloned on its own so the copy shares no pin objects with the source. ConnectionPoints
        /// must be set first, because Select throws on null.
        /// </summary>
        public FunctionDefinition Clone()
        {
            return new FunctionDefinition(Category, Group, Id)
            {
                ConnectionPoints = ConnectionPoints.Select(p => p.Clone() as Pin).ToArray()
            };
        }

        /// <summary>
        /// Name and pins are ignored, so any two definitions with the same triple are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FunctionDefinition;
            return other != null
                && other.Category == Category
                && other.Group == Group
                && other.Id == Id;
        }

        /// <summary>
        /// Packs the triple by shifting; e.g. (4, 1, 4) gives 262144 | 256 | 4 = 262404. A -1 sets
        /// every high bit, so Invalid (0, -1, -1) hashes to -1. Overlapping bits can map different
        /// triples to one hash, and Equals then tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return Category << 16 | Group << 8 | Id;
        }
    }
}
