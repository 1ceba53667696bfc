/*
 * Builds the root element of the export. It sets fixed header attributes, version strings taken
 * from PlatformUtils, and a configuration element that is created on first use.
 */
using QUADATO.Harness.Common.Extensions;

namespace QUADATO.Harness.PlatformCore.XmlElements
{
    public class PxfRoot : PxfBase
    {
        public const string ElementName = "QuadatoPxfRoot";

        public PxfRoot() : base(ElementName)
        {
            // Attributes added with an empty value and allowEmptyValue set stay in the output as
            // empty placeholders, while the others would be dropped if their value were blank.
            AddAttribute("Name", "~data_configurator");
            AddAttribute("Type", "DataConfiguratorMacro");
            // Version and SchemaVersion both end in HpdexSupportedRevision, the same value item
            // elements use for their Build attribute.
            AddAttribute("Version", PlatformUtils.LeastSupportedVersion.ToString(2) + "." + PlatformUtils.HpdexSupportedRevision);
            AddAttribute("PxfVersion", "1.23");
            AddAttribute("SchemaVersion", "1.7.{0}".FormatMe(PlatformUtils.HpdexSupportedRevision));
            AddAttribute("Source", "", true);
            AddAttribute("SourceProject", "", true);
            AddAttribute("Description", "", true);
            AddAttribute("ConfigurationFlags", ConfigurationFlags);
            AddAttribute("NumMainObjects", "", true);
            AddAttribute("NumProjectSteps", "", true);
            AddAttribute("NumMDSteps", "", true);
            AddAttribute("StreamSchema", "EBitmap, ,2,1,2;EPosition3D, ,0,3,2;ERay3D, ,0,4,2;EStreamableVector, ,0,5,2;BaseTextLine@W3D, ,2,19,2;Box3d@W3D, ,0,20,2;DMNCDataSet, ,1,22,2;DMNCDataSetVector, ,1,23,2;Linetype@W3D, ,0,25,2;Color@W3D, ,0,26,2;Material@W3D, ,3,27,2;Mesh3d@W3D, ,8,29,2;Mesh3dX@W3D, ,2,30,2;MeshBox@W3D, ,5,31,2;MeshEdge3d@W3D, ,0,32,2;MeshFace3d@W3D, ,2,33,2;MeshPoint3d@W3D, ,1,34,2;MeshPolygon3d@W3D, ,1,35,2;MeshSimpleTextureTriangle3d@W3D, ,2,36,2;MeshSimpleTriangle3d@W3D, ,1,37,2;MeshText3dX@W3D, ,0,38,2;MeshTriangle3d@W3D, ,2,39,2;MeshTriangleFace3d@W3D, ,0,40,2;MeshTriangleFaceEdge3D@W3D, ,0,41,2;CTexture@W3D,W3dBaseGeometry,0,78,2;MeshMate@W3D,W3dMeshModeller,7,79,2;MeshMateFace@W3D,W3dMeshModeller,1,80,2;MeshMateGrid@W3D,W3dMeshModeller,8,81,2;MeshMateGridLine@W3D,W3dMeshModeller,1,82,2;MeshMateLine@W3D,W3dMeshModeller,1,83,2");
        }

        internal const string ConfigurationFlags = "9153";

        /// <summary>
        /// The configuration is created on the first read of Config and reused afterwards, so every
        /// caller adds definitions to the same instance.
        /// </summary>
        private PxfConfig _conf;

        public PxfConfig Config => _conf ?? (_conf = new PxfConfig());
    }
}
