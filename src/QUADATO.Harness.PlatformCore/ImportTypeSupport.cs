/*
 * Decides which ImportType an imported platform object becomes. GetImportType first asks a
 * master-data mapper, resolved from the IoC container, to turn the main article's product groups
 * and part type into a CategoryType. It looks that value up in ProductGroupsToImportType. When
 * that gives no usable answer, it falls back to the function definition category through
 * CategoryToImportType, with special handling for terminals, parent functions, ribbon cables and
 * assemblies.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.LibEntities.Enums;
using QUADATO.Harness.Common.IoC;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore
{
    public static class ImportTypeSupport
    {
        /// <summary>
        /// Many categories share one import type: all sensor, switch and barrier categories map to
        /// SensorSwitchPushbutton, and Pin, FemaleReceptacle and DeviceConnectionPoint map to
        /// Connector. So this table cannot be read backwards to a single category.
        /// </summary>
        public static readonly Dictionary<FuncDefCategory, ImportType> CategoryToImportType = new Dictionary<FuncDefCategory, ImportType>
        {
            { FuncDefCategory.Wire, ImportType.Wire },
            { FuncDefCategory.Cable, ImportType.Cable },
            { FuncDefCategory.Shield, ImportType.CableShield },
            { FuncDefCategory.Connector, ImportType.Connector },
            { FuncDefCategory.Terminal, ImportType.Terminal },
            { FuncDefCategory.TerminalStrip, ImportType.TerminalStrip },
            { FuncDefCategory.PlcBox, ImportType.ConnectableObject },
            { FuncDefCategory.BlackBox, ImportType.ConnectableObject },
            { FuncDefCategory.Motor, ImportType.ConnectableObject },
            { FuncDefCategory.SplicePin, ImportType.Splice },
            { FuncDefCategory.Capacitor, ImportType.Capacitor },
            { FuncDefCategory.SafetyFuse, ImportType.SafetyFuse },
            { FuncDefCategory.Resistor, ImportType.Resistor },
            { FuncDefCategory.Light, ImportType.Light },
            { FuncDefCategory.Pin, ImportType.Connector },
            { FuncDefCategory.FemaleReceptacle, ImportType.Connector },
            { FuncDefCategory.PlcConnectionPoint, ImportType.ConnectableObject },
            { FuncDefCategory.DeviceConnectionPoint, ImportType.Connector },
            { FuncDefCategory.Harness, ImportType.Harness },
            { FuncDefCategory.SwitchPushButton, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.LimitSwitch, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.LightBarrier, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.ProximitySwitch, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.DigitalSensor, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.AnalogSensor, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.LevelDetector, ImportType.SensorSwitchPushbutton },
            { FuncDefCategory.Coil, ImportType.RelayContactor },
            { FuncDefCategory.ContactNC, ImportType.RelayContactor },
            { FuncDefCategory.ContactNO, ImportType.RelayContactor },
            { FuncDefCategory.ChangeOverContact, ImportType.RelayContactor },
            { FuncDefCategory.ProtectiveCircuit, ImportType.RelayContactor },
            { FuncDefCategory.SignalLamp, ImportType.SignalDevice },
            { FuncDefCategory.SignalDeviceAcoustic, ImportType.SignalDevice },
            { FuncDefCategory.MeasuringInstrument, ImportType.SignalDevice },
            { FuncDefCategory.DataRecorder, ImportType.SignalDevice },
            { FuncDefCategory.DisplayDevice, ImportType.SignalDevice }
        };

        /// <summary>
        /// The Assembly product group yields Cable and PartsList yields Assembly. GetImportType
        /// never returns the Assembly or FlatCable rows directly; it goes on to the function
        /// definition instead.
        /// </summary>
        public static readonly Dictionary<CategoryType, ImportType> ProductGroupsToImportType = new Dictionary<CategoryType, ImportType>
        {
            { CategoryType.Wire, ImportType.Wire },
            { CategoryType.WireShield, ImportType.CableShield },
            { CategoryType.Connector, ImportType.Connector },
            { CategoryType.Assembly, ImportType.Cable },
            { CategoryType.Undefined, ImportType.Undefined },
            { CategoryType.PartsList, ImportType.Assembly },
            { CategoryType.Splice, ImportType.Splice },
            { CategoryType.Contact, ImportType.ConnectableObject },
            { CategoryType.FlatCable, ImportType.FlatCable },
            { CategoryType.FuseDevice, ImportType.SafetyFuse },
            { CategoryType.Resistance, ImportType.Resistor },
            { CategoryType.Capacity, ImportType.Capacitor },
            { CategoryType.SignalDevice, ImportType.Light },
            { CategoryType.Switch, ImportType.SensorSwitchPushbutton },
            { CategoryType.Relay, ImportType.RelayContactor },
            { CategoryType.Sensor, ImportType.SensorSwitchPushbutton }
        };

       public static ImportType GetImportType(P8ObjectBase objectBase)
        {
            if (objectBase == null)
            {
                return ImportType.Undefined;
            }

            // The mapper is looked up by interface and a fixed key; if the lookup yields null or
            // an object of another type, the as-cast leaves mapper null.
            var mapper = SimpleIoCContainer.GetInstance(
                typeof (IGetMeMasterDataMapping),
                "pleaseMapMe") as IGetMeMasterDataMapping;

            var article = objectBase.MainArticle;
            // With a null mapper, ?. skips the call and its argument reads, and ?? supplies
            // CategoryType.Undefined.
            var type = mapper?.MapMePlease(
                           article.ProductGroup,
                           article.ProductSubGroup,
                           article.ProductTopGroup,
                           article.PartType) ??
                       CategoryType.Undefined;

            // Example: a Relay product group gives RelayContactor and returns at once, unless the
            // object's function category is a wire harness. Assembly and FlatCable product groups,
            // and any that map to Undefined, always fall through to the function definition.
            var importTypeFromProductGroup = ProductGroupsToImportType.TryGet(type);

            // we don't care for ElVisuLink for anything else than assembly
            if (importTypeFromProductGroup != ImportType.Undefined
                && type != CategoryType.Assembly
                && type != CategoryType.FlatCable
                && objectBase.FunctionCategory != EDtFunctionCategoryType.EDtWireHarness)
            {
                return importTypeFromProductGroup;
            }

            // if we could not decide the import type from the product group then resort to the definition
            var function = objectBase as Function;

            // Terminals and terminal strips are decided by the function's own category and return
            // before the parent lookup below, so their parent is never consulted.
            if (function != null)
            {
                // for ElVisuLink connections we have to decide by the function definition category
                if (function.FunctionCategory == (int)FuncDefCategory.Terminal ||
                    function.FunctionCategory == (int)FuncDefCategory.TerminalStrip)
                {
                    return CategoryToImportType.TryGet((FuncDefCategory)function.FunctionCategory);
                }
            }

            // in connections the useful function definition is stored in the parent and not directly in the connection
            var definingObject = (Function)function?.Parent ?? objectBase;


            // definingObject is the parent of a Function, cast straight to Function, or objectBase
            // itself when objectBase is not a Function or has no parent. Its category drives this
            // lookup; for example, a parent with the Cable category gives Cable.
            var importType = CategoryToImportType.TryGet((FuncDefCategory)definingObject.FunctionCategory);

            // The ribbon-cable test reads the first article of objectBase, not of definingObject,
            // and needs at least one article. A Cable result whose first article is a ribbon cable
            // becomes FlatCable.
            if (importType == ImportType.Cable && objectBase?.Articles.Count > 0 && objectBase.Articles[0].ProductSubGroup == ProductSubGroups.RibbonCable)
            {
                importType = ImportType.FlatCable;
            }

            // Applied last, this overrides every result reaching this point: if the defining
            // object's main article is an assembly part, the answer is Assembly, even after the
            // FlatCable switch.
            importType = definingObject.MainArticle.PartType == PlatformPartType.Assembly ? ImportType.Assembly : importType;

            return importType;
        }
    }
}
