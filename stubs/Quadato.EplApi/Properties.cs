// Stand-in for the QUADATO P8 platform API (Quadato.EplApi), a CAD application that is not rebuilt here: plain objects that hold what they are given.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Quadato.EplApi.DataModel
{
    /// <summary>
    /// The id of a property. Two ids with the same number are equal, so a dictionary keyed by ids works.
    /// Where the project's P8PropertyIds names the property, the number is that one (e.g. 20006 for the full DT).
    /// </summary>
    public class AnyPropertyId
    {
        public AnyPropertyId(int id)
        {
            Id = id;
        }

        public int Id { get; }

        public override bool Equals(object obj)
        {
            return obj is AnyPropertyId other && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }

    /// <summary>The ids of the platform's properties, grouped as the platform groups them.</summary>
    public static class Properties
    {
        public class Function : AnyPropertyId
        {
            public Function(int id) : base(id)
            {
            }

            public static Function FUNCTIONTEXT { get; } = new Function(20011);
            public static Function FUNC_PINORTERMINALNUMBER { get; } = new Function(20030);
            public static Function FUNC_TERMINALLEVEL { get; } = new Function(20034);
            public static Function FUNC_ALLCONNECTIONDESIGNATIONS { get; } = new Function(20038);
            public static Function FUNC_COILINDEX { get; } = new Function(20047);
            public static Function FUNC_MAINFUNCTION { get; } = new Function(20122);
            public static Function MARKEDFORDELETION { get; } = new Function(20186);
            public static Function TERMINALDEVICEPOSITION { get; } = new Function(20367);
            public static Function FUNC_PLCPLUG_DESIGNATION_MANUAL { get; } = new Function(20406);
            public static Function FUNC_CANHAVEARTICLEDATA { get; } = new Function(20612);
            public static Function HARNESSNAME { get; } = new Function(31143);
            public static Function FUNC_TERMINAL_MAIN { get; } = new Function(900001);
            internal static Function FUNC_COMPONENTTYPE { get; } = new Function(900002);
        }

        public class FunctionBase : AnyPropertyId
        {
            public FunctionBase(int id) : base(id)
            {
            }

            public static FunctionBase FULLNAME { get; } = new FunctionBase(20001);
            public static FunctionBase FUNC_VISIBLENAME { get; } = new FunctionBase(20002);
            public static FunctionBase IDENTDEVICETAG { get; } = new FunctionBase(20005);
            public static FunctionBase FULLDEVICETAG { get; } = new FunctionBase(20006);
            public static FunctionBase IDENTDEVICETAGWITHOUTPROJECTSTRUCTURE { get; } = new FunctionBase(20008);
            public static FunctionBase VISIBLEDEVICETAG { get; } = new FunctionBase(20010);
            public static FunctionBase FUNC_VIS_DEVICETAG { get; } = new FunctionBase(900011);
        }

        public class Connection : AnyPropertyId
        {
            public Connection(int id) : base(id)
            {
            }

            public static Connection CONNECTION_ISCABLECONNECTION { get; } = new Connection(31142);
            internal static Connection CONNECTION_WIRENUMBER { get; } = new Connection(31004);
            internal static Connection CONNECTION_DESIGNATION { get; } = new Connection(31011);
            internal static Connection CONNECTION_STRIPPINGLENGTH_SOURCE { get; } = new Connection(31055);
            internal static Connection CONNECTION_STRIPPINGLENGTH_DESIGNATION { get; } = new Connection(31056);
        }

        public class Option : AnyPropertyId
        {
            public Option(int id) : base(id)
            {
            }

            public static Option OPTGROUP { get; } = new Option(900021);
        }

        internal static class ArticleReference
        {
            internal static AnyPropertyId ARTICLEREF_PARTNO { get; } = new AnyPropertyId(20100);
            internal static AnyPropertyId ARTICLEREF_VARIANT { get; } = new AnyPropertyId(20101);
            internal static AnyPropertyId ARTICLEREF_COUNT { get; } = new AnyPropertyId(20102);
            internal static AnyPropertyId ARTICLEREF_PARTTYPE { get; } = new AnyPropertyId(20103);
            internal static AnyPropertyId ARTICLEREF_TERMINALSORTCODE { get; } = new AnyPropertyId(20104);
            internal static AnyPropertyId ARTICLEREF_HARNESSPROD_GUID { get; } = new AnyPropertyId(20358);
            internal static AnyPropertyId ARTICLEREF_ASSIGNMENT { get; } = new AnyPropertyId(20904);
            internal static AnyPropertyId ARTICLE_PARTIAL_LENGTH { get; } = new AnyPropertyId(31008);
        }

        internal static class Article
        {
            internal static AnyPropertyId ARTICLE_PRODUCTTOPGROUP { get; } = new AnyPropertyId(900031);
            internal static AnyPropertyId ARTICLE_PRODUCTGROUP { get; } = new AnyPropertyId(900032);
            internal static AnyPropertyId ARTICLE_PRODUCTSUBGROUP { get; } = new AnyPropertyId(900033);
        }

        internal static class Project
        {
            internal static AnyPropertyId PROJ_LASTUSEDBUILDNUMBER { get; } = new AnyPropertyId(10044);
        }
    }

    /// <summary>
    /// The value of a property: holds an object (string, int, bool, double, MultiLangString...) or nothing (IsEmpty).
    /// Reading converts: to string (invariant culture), to int (parsed), to bool ("1"/"true"/non-zero).
    /// </summary>
    public class PropertyValue
    {
        private readonly object _value;

        public PropertyValue()
        {
        }

        private PropertyValue(object value)
        {
            _value = value;
        }

        public bool IsEmpty => _value == null || ToString().Length == 0;

        public bool ToBool()
        {
            switch (_value)
            {
                case null:
                    return false;
                case bool b:
                    return b;
                case string s:
                    s = s.Trim();
                    if (bool.TryParse(s, out var parsedBool))
                    {
                        return parsedBool;
                    }

                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedNumber) && parsedNumber != 0;
                default:
                    return Convert.ToDouble(_value, CultureInfo.InvariantCulture) != 0;
            }
        }

        public int ToInt()
        {
            switch (_value)
            {
                case null:
                    return 0;
                case string s:
                    if (int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsedInt))
                    {
                        return parsedInt;
                    }

                    return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedNumber)
                        ? (int)parsedNumber
                        : 0;
                default:
                    return (int)Convert.ToDouble(_value, CultureInfo.InvariantCulture);
            }
        }

        public override string ToString()
        {
            switch (_value)
            {
                case null:
                    return string.Empty;
                case string s:
                    return s;
                case Base.MultiLangString m:
                    return m.GetAsString();
                default:
                    return Convert.ToString(_value, CultureInfo.InvariantCulture) ?? string.Empty;
            }
        }

        public static implicit operator string(PropertyValue value)
        {
            return value?.ToString() ?? string.Empty;
        }

        public static implicit operator int(PropertyValue value)
        {
            return value?.ToInt() ?? 0;
        }

        public static explicit operator bool(PropertyValue value)
        {
            return value?.ToBool() ?? false;
        }

        public static explicit operator Base.MultiLangString(PropertyValue value)
        {
            if (value?._value is Base.MultiLangString multiLangString)
            {
                return multiLangString;
            }

            return new Base.MultiLangString(value?.ToString() ?? string.Empty);
        }

        public static implicit operator PropertyValue(string value)
        {
            return new PropertyValue(value);
        }

        public static implicit operator PropertyValue(int value)
        {
            return new PropertyValue(value);
        }

        public static implicit operator PropertyValue(bool value)
        {
            return new PropertyValue(value);
        }

        public static implicit operator PropertyValue(Base.MultiLangString value)
        {
            return new PropertyValue(value);
        }
    }

    /// <summary>A bag of property values keyed by property id. A missing value reads as an empty value.</summary>
    public class PropertyList
    {
        private readonly Dictionary<AnyPropertyId, PropertyValue> _values = new Dictionary<AnyPropertyId, PropertyValue>();

        public PropertyValue this[AnyPropertyId id]
        {
            get
            {
                return id != null && _values.TryGetValue(id, out var value) && value != null ? value : new PropertyValue();
            }
            set
            {
                _values[id] = value ?? new PropertyValue();
            }
        }

        /// <summary>True when a value was given for the id (even an empty one).</summary>
        public bool Exists(AnyPropertyId id)
        {
            return id != null && _values.ContainsKey(id);
        }

        /// <summary>The platform's accessor-style name for the indexer.</summary>
        public PropertyValue get_Property(AnyPropertyId id)
        {
            return this[id];
        }
    }

    public class FunctionPropertyList : PropertyList
    {
        public PropertyValue FUNC_ALLCONNECTIONDESIGNATIONS
        {
            get => this[Properties.Function.FUNC_ALLCONNECTIONDESIGNATIONS];
            set => this[Properties.Function.FUNC_ALLCONNECTIONDESIGNATIONS] = value;
        }

        public PropertyValue FUNC_PINORTERMINALNUMBER
        {
            get => this[Properties.Function.FUNC_PINORTERMINALNUMBER];
            set => this[Properties.Function.FUNC_PINORTERMINALNUMBER] = value;
        }

        public PropertyValue FUNC_MAINFUNCTION
        {
            get => this[Properties.Function.FUNC_MAINFUNCTION];
            set => this[Properties.Function.FUNC_MAINFUNCTION] = value;
        }

        public PropertyValue FUNC_TERMINAL_MAIN
        {
            get => this[Properties.Function.FUNC_TERMINAL_MAIN];
            set => this[Properties.Function.FUNC_TERMINAL_MAIN] = value;
        }

        public PropertyValue FUNC_CANHAVEARTICLEDATA
        {
            get => this[Properties.Function.FUNC_CANHAVEARTICLEDATA];
            set => this[Properties.Function.FUNC_CANHAVEARTICLEDATA] = value;
        }

        public PropertyValue FUNC_VISIBLENAME
        {
            get => this[Properties.FunctionBase.FUNC_VISIBLENAME];
            set => this[Properties.FunctionBase.FUNC_VISIBLENAME] = value;
        }

        public PropertyValue FUNC_PLCPLUG_DESIGNATION_MANUAL
        {
            get => this[Properties.Function.FUNC_PLCPLUG_DESIGNATION_MANUAL];
            set => this[Properties.Function.FUNC_PLCPLUG_DESIGNATION_MANUAL] = value;
        }

        public PropertyValue FUNC_COILINDEX
        {
            get => this[Properties.Function.FUNC_COILINDEX];
            set => this[Properties.Function.FUNC_COILINDEX] = value;
        }

        public PropertyValue FUNC_TERMINALLEVEL
        {
            get => this[Properties.Function.FUNC_TERMINALLEVEL];
            set => this[Properties.Function.FUNC_TERMINALLEVEL] = value;
        }

        public PropertyValue FUNC_COMPONENTTYPE
        {
            get => this[Properties.Function.FUNC_COMPONENTTYPE];
            set => this[Properties.Function.FUNC_COMPONENTTYPE] = value;
        }
    }

    public class ConnectionPropertyList : PropertyList
    {
        public PropertyValue CONNECTION_WIRENUMBER
        {
            get => this[Properties.Connection.CONNECTION_WIRENUMBER];
            set => this[Properties.Connection.CONNECTION_WIRENUMBER] = value;
        }

        public PropertyValue CONNECTION_DESIGNATION
        {
            get => this[Properties.Connection.CONNECTION_DESIGNATION];
            set => this[Properties.Connection.CONNECTION_DESIGNATION] = value;
        }

        public PropertyValue CONNECTION_STRIPPINGLENGTH_SOURCE
        {
            get => this[Properties.Connection.CONNECTION_STRIPPINGLENGTH_SOURCE];
            set => this[Properties.Connection.CONNECTION_STRIPPINGLENGTH_SOURCE] = value;
        }

        public PropertyValue CONNECTION_STRIPPINGLENGTH_DESIGNATION
        {
            get => this[Properties.Connection.CONNECTION_STRIPPINGLENGTH_DESIGNATION];
            set => this[Properties.Connection.CONNECTION_STRIPPINGLENGTH_DESIGNATION] = value;
        }
    }

    public class ArticleReferencePropertyList : PropertyList
    {
        public PropertyValue ARTICLEREF_PARTNO
        {
            get => this[Properties.ArticleReference.ARTICLEREF_PARTNO];
            set => this[Properties.ArticleReference.ARTICLEREF_PARTNO] = value;
        }

        public PropertyValue ARTICLEREF_VARIANT
        {
            get => this[Properties.ArticleReference.ARTICLEREF_VARIANT];
            set => this[Properties.ArticleReference.ARTICLEREF_VARIANT] = value;
        }

        public PropertyValue ARTICLEREF_PARTTYPE
        {
            get => this[Properties.ArticleReference.ARTICLEREF_PARTTYPE];
            set => this[Properties.ArticleReference.ARTICLEREF_PARTTYPE] = value;
        }

        public PropertyValue ARTICLEREF_ASSIGNMENT
        {
            get => this[Properties.ArticleReference.ARTICLEREF_ASSIGNMENT];
            set => this[Properties.ArticleReference.ARTICLEREF_ASSIGNMENT] = value;
        }

        public PropertyValue ARTICLEREF_COUNT
        {
            get => this[Properties.ArticleReference.ARTICLEREF_COUNT];
            set => this[Properties.ArticleReference.ARTICLEREF_COUNT] = value;
        }

        public PropertyValue ARTICLE_PARTIAL_LENGTH
        {
            get => this[Properties.ArticleReference.ARTICLE_PARTIAL_LENGTH];
            set => this[Properties.ArticleReference.ARTICLE_PARTIAL_LENGTH] = value;
        }

        public PropertyValue ARTICLEREF_TERMINALSORTCODE
        {
            get => this[Properties.ArticleReference.ARTICLEREF_TERMINALSORTCODE];
            set => this[Properties.ArticleReference.ARTICLEREF_TERMINALSORTCODE] = value;
        }

        public PropertyValue ARTICLEREF_HARNESSPROD_GUID
        {
            get => this[Properties.ArticleReference.ARTICLEREF_HARNESSPROD_GUID];
            set => this[Properties.ArticleReference.ARTICLEREF_HARNESSPROD_GUID] = value;
        }
    }

    public class ArticlePropertyList : PropertyList
    {
        public PropertyValue ARTICLE_PRODUCTTOPGROUP
        {
            get => this[Properties.Article.ARTICLE_PRODUCTTOPGROUP];
            set => this[Properties.Article.ARTICLE_PRODUCTTOPGROUP] = value;
        }

        public PropertyValue ARTICLE_PRODUCTGROUP
        {
            get => this[Properties.Article.ARTICLE_PRODUCTGROUP];
            set => this[Properties.Article.ARTICLE_PRODUCTGROUP] = value;
        }

        public PropertyValue ARTICLE_PRODUCTSUBGROUP
        {
            get => this[Properties.Article.ARTICLE_PRODUCTSUBGROUP];
            set => this[Properties.Article.ARTICLE_PRODUCTSUBGROUP] = value;
        }
    }

    public class ProjectPropertyList : PropertyList
    {
        public PropertyValue PROJ_LASTUSEDBUILDNUMBER
        {
            get => this[Properties.Project.PROJ_LASTUSEDBUILDNUMBER];
            set => this[Properties.Project.PROJ_LASTUSEDBUILDNUMBER] = value;
        }
    }
}
