using System;
using QUADATO.Harness.Common.Persistence;
using QUADATO.Harness.PlatformCore.DataModels.Interfaces;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    [SerializedClass("AccessoryLine")]
    public class AccessoryLine : ArticleLine, IDeleteable, IIgnorable
    {
        [Serialized("ignored")]
        protected Boolean _ignored;
        [Serialized("markedForDeletion")]
        protected Boolean _markedForDeletion;
        /// <summary>
        /// Starts at -1, the same default the constructor uses, so a line built without a quantity
        /// index keeps -1.
        /// </summary>
        [Serialized("quantityIndex")]
        protected Int32 _quantityIndex = -1;
        /// <summary>
        /// Starts as true; no constructor here changes it.
        /// </summary>
        [Serialized("placeAccessoryGraphically")]
        protected bool _placeAccessoryGraphically = true;

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public AccessoryLine()
        { }
        
        /// <summary>
        /// Initializes a new instance of the AccessoryLine class.
        /// </summary>
        /// <param name="article">P8 Article data object which value should be used</param>
        public AccessoryLine(BaseLine parentLine, Article article) : this(parentLine, article, false)
        {

        }
        
        /// <summary>
        /// Initializes a new instance of the AccessoryLine class.
        /// </summary>
        /// <param name="parentLine">parent DataModelLine</param>
        /// <param name="article">P8 Article data object which value should be used</param>
        public AccessoryLine(BaseLine parentLine, Article article, bool suppressHpDGuid, Int32 quantityIndex = -1)
            : base(parentLine, article, suppressHpDGuid)
        {
            // The base constructor has already set the article and, if suppressHpDGuid was true,
            // cleared its Harness GUID.
            QuantityIndex = quantityIndex;
        }
        
        //Quantity index in P8Article
        public Int32 QuantityIndex
        {
            get { return _quantityIndex; }
            set { _quantityIndex = value; }
        }

        public Boolean Ignored
        {
            get { return _ignored; }
            set { _ignored = value; }
        }
        
        public Boolean MarkedForDeletion
        {
            get { return _markedForDeletion; }
            set { _markedForDeletion = value; }
        }

        public Boolean PlaceAccessoryGraphically
        {
            get => _placeAccessoryGraphically;
            set => _placeAccessoryGraphically = value;
        }
        
        /// <summary>
        /// Gets the The PartNumberType of this part
        /// </summary>
        public PartAllocation PartNumberType => Article?.GetReference()?.PartNumberType ?? PartAllocation.Invalid;

        /// <summary>
        /// Gets the target object line of the accessory
        /// </summary>
        public ObjectLine TargetLine => GetParentLine() as ObjectLine;

        /// <summary>
        /// Type of used accessory
        /// </summary>
        public override ImportType ImportType { get { return ImportType.Accessory;} }
        
        /// <summary>
        /// Looks up the 3D function that matches this accessory line.
        /// </summary>
        public HpDFunction3D GetMatchingFunction3D()
        {
            var dataObject = this.GetDataObjectFunction();
            var function3Ds = dataObject?.Associated3DFunctions;
            // Null when the line has no function data object or that object has no associated 3D
            // functions.
            return function3Ds?.GetMatchingFunction3D(this, true);
        }
    }
}
