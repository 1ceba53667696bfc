using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace QUADATO.Harness.PlatformCore.Pxf
{
    public class PXFExportImport
    {
        private static readonly StringBuilder _sb1 = new StringBuilder(64);
        private static readonly StringBuilder _sb2 = new StringBuilder(64);

        [DllImport("PXFExportImport.dll", EntryPoint = "decodeNode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus DecodeNode(string strNode, StringBuilder strDecoded, uint nMaxSize);

        [DllImport("PXFExportImport.dll", EntryPoint = "encodeNode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus EncodeNode(string strNode, StringBuilder strDecoded, uint nMaxSize);

        [DllImport("PXFExportImport.dll", EntryPoint = "decodeAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus DecodeAttribute(
          [MarshalAs(UnmanagedType.LPWStr)] string strNode,
          [MarshalAs(UnmanagedType.LPWStr)] string strAttr,
          StringBuilder strDecodedAttr,
          uint nMaxSize,
          [MarshalAs(UnmanagedType.LPWStr)] string strValue,
          StringBuilder strDecodedValue,
          uint nMaxSizeValue);

        [DllImport("PXFExportImport.dll", EntryPoint = "encodeAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus EncodeAttribute(
          [MarshalAs(UnmanagedType.LPWStr)] string strNode,
          [MarshalAs(UnmanagedType.LPWStr)] string strAttr,
          StringBuilder strDecodedAttr,
          uint nMaxSize,
          [MarshalAs(UnmanagedType.LPWStr)] string strValue,
          StringBuilder strDecodedValue,
          uint nMaxSizeValue);

        public static XDocument EncodeDocument(XDocument docIn)
        {
            XDocument doc = new XDocument();
            foreach (var element in docIn.Elements())
            {
                doc.Add(EncodeElement(element, true));
            }

            return doc;
        }

        internal static XDocument DecodeDocument(XDocument docIn)
        {
            XDocument doc = new XDocument();
            foreach (var element in docIn.Elements())
            {
                doc.Add(DecodeElement(element, true));
            }

            return doc;
        }

        private static XElement EncodeElement(XElement eIn, bool recursive)
        {
            return Transform(eIn, EncodeNode, EncodeAttribute, recursive);
        }

        private static XElement DecodeElement(XElement eIn, bool recursive)
        {
            return Transform(eIn, DecodeNode, DecodeAttribute, recursive);
        }

        private static XElement Transform(
          XElement eIn,
          PXFExportImport.NodeTransformDelegate nodeTransform,
          PXFExportImport.AttributeTransformDelegate attributeTransform,
          bool recursive)
        {
            PXFStatus status2 = PXFStatus.Ok;
            while (true)
            {
                status2 = nodeTransform(eIn.Name.LocalName, _sb1, (uint)_sb1.Capacity);
                if (status2 != PXFStatus.OkConversionDone && status2 != PXFStatus.Ok)
                {
                    if (status2 == PXFStatus.MaxSizeTooSmall) _sb1.Capacity *= 2;
                    else break;
                }
                else break;
            }

            if (status2 != PXFStatus.OkConversionDone && status2 != PXFStatus.Ok)
            {
                throw new PXFException("EncodeNode/DecodeNode returned unexpected status.", status2);
            }
            var name = _sb1.ToString();
            XElement eOut = new XElement(XName.Get(name, eIn.Name.NamespaceName));
            foreach (var attribute in eIn.Attributes())
            {
                string attrIn = attribute.Name.LocalName;
                string valueIn = attribute.Value;
                for (; ; )
                {
                    EnsureCapacity(_sb1, attrIn);
                    EnsureCapacity(_sb2, valueIn);
                    status2 = attributeTransform(eOut.Name.LocalName, attrIn, _sb1, (uint)_sb1.Capacity, valueIn, _sb2, (uint)_sb2.Capacity);
                    if (status2 != PXFStatus.OkConversionDone && status2 != PXFStatus.Ok)
                    {
                        if (status2 == PXFStatus.MaxSizeTooSmall)
                        {
                            _sb1.Capacity *= 2;
                            continue;
                        }
                        if (status2 == PXFStatus.MaxSizeValueTooSmall)
                        {
                            _sb2.Capacity *= 2;
                            continue;
                        }
                    }
                    break;
                }
                if (status2 != PXFStatus.OkConversionDone && status2 != PXFStatus.Ok)
                {
                    throw new PXFException("EncodeAttribute/DecodeAttribute returned unexpected status.", status2);
                }
                eOut.SetAttributeValue(XName.Get(_sb1.ToString(), ""), (object)_sb2.ToString());
            }
            
            if (recursive)
            {
                foreach (var element in eIn.Elements())
                {
                    eOut.Add(PXFExportImport.Transform(element, nodeTransform, attributeTransform, recursive));
                }
            }
            return eOut;
        }

        private static void EnsureCapacity(StringBuilder sBuilder, string value)
        {
            int capacity = sBuilder.Capacity;
            int length = value.Length;
            if (capacity > length)
            {
                return;
            }

            sBuilder.Capacity = length + 1;
        }

        private delegate PXFStatus AttributeTransformDelegate(
          string strNode,
          string strAttr,
          StringBuilder strDecodedAttr,
          uint nMaxSize,
          string strValue,
          StringBuilder strDecodedValue,
          uint nMaxSizeValue);

        private delegate PXFStatus NodeTransformDelegate(
          string strNode,
          StringBuilder strDecoded,
          uint nMaxSize);
    }
}
