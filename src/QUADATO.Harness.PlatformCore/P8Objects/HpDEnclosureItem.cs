/*
 * Turns a platform Function3D inside an enclosure into a serializable snapshot. The source
 * constructor copies the visible name, both absolute transforms and the main handle position
 * scaled by 0.001, the lower-left-back corner and the first article's part number. It also stores
 * the id of the outermost enclosing cabinet, a geometry category and the component type. The
 * category comes from a static type switch built lazily on first use and shared by all instances.
 * Every constructor and InitializeToEmpty first resets the same defaults through InitializeFields.
 */
using System;
using Quadato.EplApi.DataModel.E3D;
using QUADATO.Harness.MathLib;
using QUADATO.Harness.Common.Persistence;
using System.Linq;
using System.Windows.Media.Media3D;
using QUADATO.Harness.MathLib.Extensions;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.Common.Utils;
using Quadato.EplApi.DataModel;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.PlatformApi;

namespace QUADATO.Harness.PlatformCore.P8Objects
{
    /// <summary>
    /// The data representation of an inner component of a <see cref="HpDEnclosure"/>, e.g. <see cref="Harness.Placement3D"/>,
    /// <see cref="Duct"/>, <see cref="MountingRail"/>, <see cref="BusBar"/>, <see cref="Terminal"/>.
    /// </summary>
    [SerializedClass("hpdencitem")]
    public class HpDEnclosureItem : HpDLayoutSpaceItem
    {
        /// <summary>
        /// Stays null until the first source-based construction builds it in
        /// EnsureCategoryResolverExists.
        /// </summary>
        private static TypeSwitchReturn<ProPanelGeometryCategory> _categoryResolver;

        static HpDEnclosureItem()
        {
        }

        private static void EnsureCategoryResolverExists()
        {
            // Returning early here means the switch is built only once and then reused.
            if (_categoryResolver != null) return;

            // Ducts and routing segments both map to WireDuct. Components are classified by their
            // function definition category, and any other type gets Unset through Default.
            _categoryResolver =
              new TypeSwitchReturn<ProPanelGeometryCategory>()
                .CaseIs((Duct duct) => ProPanelGeometryCategory.WireDuct, false)
                .CaseIs((RoutingSegment routingSegment) => ProPanelGeometryCategory.WireDuct, false)
                .CaseIs((MountingPanel mountingPanel) => ProPanelGeometryCategory.MountingPanel, false)
                .CaseIs((MountingRail mountingRail) => ProPanelGeometryCategory.MountingRail, false)
                .CaseIs((BusBar busBar) => ProPanelGeometryCategory.BusBar, false)
                .CaseIs((Cabinet enclosure) => ProPanelGeometryCategory.Enclosure, false)
                .CaseIs((Component component) => 
                {
                    // A terminal maps to TerminalOrConnectableObject. Unknown, box, plate and
                    // profile terminal-symbol categories map to Enclosure, and every other
                    // category maps to Unset.
                    switch (component.FunctionDefinition.Category)
                    {
                        case Quadato.EplApi.DataModel.Function.Enums.Category.TerminalSymbolsCategory_Terminal:
                            return ProPanelGeometryCategory.TerminalOrConnectableObject;
                        case Quadato.EplApi.DataModel.Function.Enums.Category.TerminalSymbolsCategory_Unknown:
                        case Quadato.EplApi.DataModel.Function.Enums.Category.TerminalSymbolsCategory_Box:
                        case Quadato.EplApi.DataModel.Function.Enums.Category.TerminalSymbolsCategory_Plate:
                        case Quadato.EplApi.DataModel.Function.Enums.Category.TerminalSymbolsCategory_Profile:
                            return ProPanelGeometryCategory.Enclosure;
                        default:
                            return ProPanelGeometryCategory.Unset;
                    }
                }, false)
                .Default(o => ProPanelGeometryCategory.Unset);
        }

        /// <summary>
        /// A new origin point is built on each access.
        /// </summary>
        private static Point3D PointZero => new Point3D(0, 0, 0);

        /// <summary>
        /// Holds the source transform with the 0.001 factor already applied by the source
        /// constructor.
        /// </summary>
        [Serialized("absTrans")]
        protected Matrix4 _absoluteTransformation;

        [Serialized("absTransMacro")]
        protected Matrix4 _absoluteTransformationOfMacro;

        /// <summary>
        /// Filled by GetLowerLeftBackCorner with its flag set to true.
        /// </summary>
        [Serialized("leftBackCorner")]
        protected Point3 _lowerLeftBackCorner;

        [Serialized("partNr")]
        protected string _partNr;

        /// <summary>
        /// Stays Unset for the parameterless constructor and for any type the resolver does not
        /// match.
        /// </summary>
        [Serialized("geomCat")]
        protected ProPanelGeometryCategory _geometryCategory;

        /// <summary>
        /// Left empty when no cabinet ancestor is found.
        /// </summary>
        [Serialized("cabntid")]
        protected string _enclosureID;

        /// <summary>
        /// Reference to the <see cref="HpDFunction3D"/> of the <see cref="HpDEnclosure"/> instance containing this
        /// <see cref="HpDEnclosureItem"/> instance.
        /// </summary>
        [Serialized("enclosure")]
        protected HpDFunction3DReference _enclosure;

        /// <summary>
        /// The position of the Main HandleMate as this is relevant for the positioning of symbols on Wires and PE connections.
        /// </summary>
        [Serialized("mainHndPos")]
        protected Point3 _mainHandlePosition;

        //~Construction

        public HpDEnclosureItem()
        {
            // Without this, the strings would be null, the handle position would not be Invalid,
            // and the enclosure reference would be null.
            InitializeFields();
        }

        /// <summary>
        /// Creates an instance of <see cref="HpDEnclosureItem"/> from a <see cref="Function3D"/>. This can contain or be
        /// a <see cref="Component"/>, <see cref="Duct"/>, <see cref="BusBar"/>
        /// or <see cref="MountingRail"/> or another supported type.
        /// </summary>
        public HpDEnclosureItem(Function3D source) : base(source)
        {
            // Runs first so that every field not copied below keeps its default, for example an
            // Invalid handle position when the source has no handle mate.
            InitializeFields();
            _visibleName = source.VisibleName;
            // Both transforms get the same 0.001 factor, so they stay in the same scale as the
            // handle position below.
            _absoluteTransformation =
              Matrix4.FromMediaMatrix(source.AbsoluteTransformation, 0.001f);
            _absoluteTransformationOfMacro =
              Matrix4.FromMediaMatrix(source.AbsoluteTransformationOfMacro, 0.001f);
            _lowerLeftBackCorner = source.GetLowerLeftBackCorner(true);
            // Becomes an empty string when the source has no articles.
            _partNr = source.Articles.FirstOrDefault()?.PartNr ?? string.Empty;
            _enclosureID = GetEnclosureID(source);

            // Only the first HandleMate counts because of the break. A null mate array leaves the
            // position Invalid.
            Mate[] sourceMates = source.GetSourceMates();
            if (sourceMates != null)
            {
                foreach (Mate mate in sourceMates)
                {
                    if (mate is HandleMate handleMate)
                    {
                        // Transforming the origin gives the mate's translation, which is then
                        // scaled: a translation of (1500, 200, 0) is stored as (1.5, 0.2, 0).
                        _mainHandlePosition = handleMate.Transformation.Transform(PointZero).ToPoint3();
                        _mainHandlePosition *= 0.001f;
                        break;
                    }
                }
            }

            // Must run before Evaluate, because the resolver is null until it is built here.
            EnsureCategoryResolverExists();
            _geometryCategory = _categoryResolver.Evaluate(source);
            _componentType = P8StorableObject<P8ObjectBase>.GetP8ApiValue(source.Properties.FUNC_COMPONENTTYPE);
        }

        /// <summary>
        /// Also gives _enclosure a new empty reference, so it is never null after construction or
        /// reset.
        /// </summary>
        private void InitializeFields()
        {
            _enclosureID = string.Empty;
            _geometryCategory = ProPanelGeometryCategory.Unset;
            _partNr = string.Empty;
            _mainHandlePosition = Point3.Invalid;
            _enclosure = new HpDFunction3DReference();
        }

        /// <summary>
        /// The base reset runs first and this class then restores its own defaults.
        /// </summary>
        public override void InitializeToEmpty()
        {
            base.InitializeToEmpty();
            InitializeFields();
        }

        /// <summary>
        /// Walks up from the source's parent and stops at a cabinet whose parent is not a cabinet.
        /// For item → cabinet B → cabinet A → space, B is passed over because its parent is a
        /// cabinet, and A is chosen. Reaching null yields an empty string.
        /// </summary>
        private string GetEnclosureID(Function3D source)
        {
            Placement3D currentTopLevel = source.Parent;
            while (currentTopLevel != null && !(currentTopLevel is Cabinet && !(currentTopLevel.Parent is Cabinet)))
            {
                currentTopLevel = currentTopLevel.Parent;
            }

            // ExtractId throws if the identifier does not have exactly four '/'-separated parts.
            return currentTopLevel is Cabinet
              ? ExtractId(currentTopLevel.ToStringIdentifier())
              : String.Empty;
        }

        // ~Properties

        public Matrix4 TransformationEnclosure => _absoluteTransformation;

        /// <summary>
        /// Returns the macro's absolute transform, not the item's own transform.
        /// </summary>
        public Matrix4 TransformationTerminal => _absoluteTransformationOfMacro;

        public Point3 LowerLeftBackCorner => _lowerLeftBackCorner;

        public ProPanelGeometryCategory GeometryCategory => _geometryCategory;

        public string EnclosureID => _enclosureID;

        /// <summary>
        /// Reference to the <see cref="HpDFunction3D"/> of the <see cref="HpDEnclosure"/> instance containing this
        /// <see cref="HpDEnclosureItem"/> instance.
        /// </summary>
        public HpDFunction3DReference Enclosure
        {
            get => _enclosure;
            set => _enclosure = value;
        }

        /// <summary>
        /// The position of the Main HandleMate as this is relevant for the positioning of symbols on Wires and PE connections.
        /// </summary>
        public Point3 MainHandlePosition
        {
            get => _mainHandlePosition;
            set => _mainHandlePosition = value;
        }
    }
}
