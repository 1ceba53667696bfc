// Stand-in for the QUADATO P8 platform API (Quadato.EplApi), a CAD application that is not rebuilt here: plain objects that hold what they are given.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Quadato.EplApi.DataModel
{
    /// <summary>The type of a page (and of a manual placement); the numbers are those of the project's PageType.</summary>
    public enum DocumentType
    {
        Circuit = 1,
        PanelLayout = 8,
    }

    public class Project
    {
        public ProjectPropertyList Properties { get; } = new ProjectPropertyList();
    }

    public class Page
    {
        public DocumentType PageType { get; set; }
    }

    /// <summary>
    /// Base of every object stored in a P8 project: a property bag, the identifiers and the project.
    /// Subclasses expose the same bag under a typed <c>Properties</c> (FunctionPropertyList, ...).
    /// </summary>
    public class StorableObject
    {
        private readonly PropertyList _properties;

        protected StorableObject() : this(new PropertyList())
        {
        }

        protected StorableObject(PropertyList properties)
        {
            _properties = properties ?? new PropertyList();
        }

        public PropertyList Properties => _properties;

        /// <summary>First part of the string identifier (the project database).</summary>
        public int DatabaseIdentifier { get; set; }

        public int TypeIdentifier { get; set; }

        public int ObjectIdentifier { get; set; }

        /// <summary>Last part of the string identifier.</summary>
        public int ChangeCounter { get; set; }

        public Project Project { get; set; } = new Project();

        /// <summary>"database/type/object/change", e.g. "1/17/4711/0".</summary>
        public string ToStringIdentifier()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}",
                DatabaseIdentifier, TypeIdentifier, ObjectIdentifier, ChangeCounter);
        }
    }

    /// <summary>The platform's article (a parts-database record). Not named Article on purpose.</summary>
    public class ApiArticle
    {
        public ArticlePropertyList Properties { get; } = new ArticlePropertyList();

        public string PartNr { get; set; } = string.Empty;
    }

    public class ArticleReference
    {
        public ApiArticle Article { get; set; }

        public ArticleReferencePropertyList Properties { get; } = new ArticleReferencePropertyList();

        public int ReferencePos { get; set; }
    }

    public class FunctionDefinition
    {
        public Function.Enums.Category Category { get; set; }

        public int Id { get; set; }

        public int Group { get; set; }
    }

    public class Pin
    {
        public string Name { get; set; }
    }

    public class Function : StorableObject
    {
        private ArticleReference[] _articleReferences = new ArticleReference[0];
        private StorableObject[] _crossReferencedObjectsAll;

        public Function() : base(new FunctionPropertyList())
        {
        }

        public new FunctionPropertyList Properties => (FunctionPropertyList)base.Properties;

        public FunctionDefinition FunctionDefinition { get; set; }

        public ArticleReference[] ArticleReferences
        {
            get => _articleReferences;
            set => _articleReferences = value ?? new ArticleReference[0];
        }

        /// <summary>The placement type when the function was placed by hand; null when it was not (then its page tells).</summary>
        public DocumentType? ManualPlacementType { get; set; }

        public Page Page { get; set; }

        /// <summary>All representations of the same function, as given; until something is given, the function itself.</summary>
        public StorableObject[] CrossReferencedObjectsAll
        {
            get => _crossReferencedObjectsAll ?? new StorableObject[] { this };
            set => _crossReferencedObjectsAll = value;
        }

        public class Enums
        {
            /// <summary>
            /// Function categories. Where a name corresponds to a category of the project (FuncDefCategory /
            /// FunctionDefinitions.Generated.Category) the number is the project's; the others have numbers
            /// from 20001 on, which no project category uses.
            /// </summary>
            public enum Category
            {
                HarnessWire = 4,
                HarnessGroup = 22,
                Terminal = 100,
                Plug = 101,
                TerminalStrip = 102,
                Connector = 103,
                Jack = 106,
                PLC = 300,
                IoBox = 301,
                Cable = 400,
                Diode = 1207,
                Other = 20001,
                ChemicalComponent = 20002,
                Device = 20003,
                ElectronicConnector = 20004,
                FuseProxy = 20005,
                Generic = 20006,
                InitElectronic = 20007,
                InitElectronicCon = 20008,
                InitHarness = 20009,
                InitPipeTube = 20010,
                InitSignal = 20011,
                Pipe = 20012,
                Poti = 20013,
                RessourceInterface = 20014,
                SmallSignal = 20015,
                TubeStack = 20016,
                KeyContact = 20017,
                RelayContactor = 20018,
                RelayContactorMain = 20019,
                RelayContactorMainOpener = 20020,
                RelayContactorMainSwitch = 20021,
                TerminalSymbolsCategory_Terminal = 20022,
                TerminalSymbolsCategory_Unknown = 20023,
                TerminalSymbolsCategory_Box = 20024,
                TerminalSymbolsCategory_Plate = 20025,
                TerminalSymbolsCategory_Profile = 20026,
            }
        }
    }

    public class ConnectionDefinitionPoint : StorableObject
    {
    }

    public class Connection : StorableObject
    {
        private ArticleReference[] _articleReferences = new ArticleReference[0];
        private ConnectionDefinitionPoint[] _connectionDefPoints = new ConnectionDefinitionPoint[0];

        public Connection() : base(new ConnectionPropertyList())
        {
        }

        public new ConnectionPropertyList Properties => (ConnectionPropertyList)base.Properties;

        public StorableObject StartSymbolReference { get; set; }

        public StorableObject EndSymbolReference { get; set; }

        public Pin StartPin { get; set; }

        public Pin EndPin { get; set; }

        public FunctionDefinition FunctionDefinition { get; set; }

        public ArticleReference[] ArticleReferences
        {
            get => _articleReferences;
            set => _articleReferences = value ?? new ArticleReference[0];
        }

        public Page Page { get; set; }

        public ConnectionDefinitionPoint[] ConnectionDefPoints
        {
            get => _connectionDefPoints;
            set => _connectionDefPoints = value ?? new ConnectionDefinitionPoint[0];
        }
    }

    /// <summary>Connections that are one logical connection (drawn more than once).</summary>
    public class MergedConnection : StorableObject
    {
        private MergedConnection(Connection[] connections)
        {
            MergedObjects = connections;
        }

        public Connection[] MergedObjects { get; }

        /// <summary>
        /// Groups the connections that join the same two objects at the same pins (in either direction);
        /// a connection without both ends is a group of its own.
        /// </summary>
        public static IEnumerable<MergedConnection> CreateMergedConnections(Connection[] connections)
        {
            var groups = new List<List<Connection>>();
            foreach (var connection in connections ?? new Connection[0])
            {
                if (connection == null)
                {
                    continue;
                }

                var group = groups.FirstOrDefault(g => JoinSameEnds(g[0], connection));
                if (group == null)
                {
                    groups.Add(new List<Connection> { connection });
                }
                else
                {
                    group.Add(connection);
                }
            }

            return groups.Select(g => new MergedConnection(g.ToArray())).ToArray();
        }

        private static bool JoinSameEnds(Connection a, Connection b)
        {
            if (a.StartSymbolReference == null || a.EndSymbolReference == null)
            {
                return false;
            }

            bool same = a.StartSymbolReference == b.StartSymbolReference && a.EndSymbolReference == b.EndSymbolReference
                && PinName(a.StartPin) == PinName(b.StartPin) && PinName(a.EndPin) == PinName(b.EndPin);
            bool swapped = a.StartSymbolReference == b.EndSymbolReference && a.EndSymbolReference == b.StartSymbolReference
                && PinName(a.StartPin) == PinName(b.EndPin) && PinName(a.EndPin) == PinName(b.StartPin);
            return same || swapped;
        }

        private static string PinName(Pin pin)
        {
            return pin?.Name ?? string.Empty;
        }
    }

    /// <summary>A function together with its other representations (2D and 3D).</summary>
    public class MergedFunction : StorableObject
    {
        /// <summary>Merges the function with its <see cref="Function.CrossReferencedObjectsAll"/>.</summary>
        public MergedFunction(Function function)
        {
            var objects = new List<StorableObject>();
            if (function != null)
            {
                objects.Add(function);
                foreach (var crossReferenced in function.CrossReferencedObjectsAll)
                {
                    if (crossReferenced != null && !objects.Contains(crossReferenced))
                    {
                        objects.Add(crossReferenced);
                    }
                }
            }

            MergedObjects = objects.ToArray();
        }

        public StorableObject[] MergedObjects { get; }
    }
}

namespace Quadato.EplApi.DataModel.EObjects
{
    public class Terminal : Function
    {
    }
}
