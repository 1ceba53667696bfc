/*
 * Encodes or decodes an XML document by passing each element name, attribute name and attribute
 * value through functions in the native PXFExportImport.dll, building a new document instead of
 * changing the input. Transform converts an element's name first, then its attributes using that
 * converted name, then recurses into child elements. Both directions share two static
 * StringBuilders as output buffers that grow whenever the native side reports one as too small.
 * Any status other than Ok or OkConversionDone ends in a PXFException.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace QUADATO.Harness.PlatformCore.Pxf
{
    public class PXFExportImport
    {
        /// <summary>
        /// The builders' capacity, not their length, is passed to the native side as the maximum
        /// size, and it only ever grows.
        /// </summary>
        private static readonly StringBuilder _nameBuilder = new StringBuilder(64);
        private static readonly StringBuilder _valueBuilder = new StringBuilder(64);

        /// <summary>
        /// With CharSet.Unicode the strings are marshalled as UTF-16, and the StringBuilder is the
        /// output buffer whose size is given in nMaxSize.
        /// </summary>
        [DllImport("PXFExportImport.dll", EntryPoint = "decodeNode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus DecodeNode(string strNode, StringBuilder strDecoded, uint nMaxSize);

        [DllImport("PXFExportImport.dll", EntryPoint = "encodeNode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern PXFStatus EncodeNode(string strNode, StringBuilder strDecoded, uint nMaxSize);

        /// <summary>
        /// The element name is passed as context, and the attribute name and value each get their
        /// own buffer and size, so either buffer can be reported as too small.
        /// </summary>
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
            // Only root elements are taken from docIn; its declaration and any top-level comments
            // or processing instructions are not copied.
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
            PXFStatus status = PXFStatus.Ok;
            while (true)
            {
                // While the call reports MaxSizeTooSmall, the name buffer doubles (64, then 128
                // characters) and the call repeats; any other status leaves the loop.
                status = nodeTransform(eIn.Name.LocalName, _nameBuilder, (uint)_nameBuilder.Capacity);
                if (status != PXFStatus.OkConversionDone && status != PXFStatus.Ok)
                {
                    if (status == PXFStatus.MaxSizeTooSmall) _nameBuilder.Capacity *= 2;
                    else break;
                }
                else break;
            }

            if (status != PXFStatus.OkConversionDone && status != PXFStatus.Ok)
            {
                throw new PXFException("EncodeNode/DecodeNode returned unexpected status.", status);
            }
            // The converted name is read out now because the same builder is reused for attribute
            // names below.
            var name = _nameBuilder.ToString();
            XElement eOut = new XElement(XName.Get(name, eIn.Name.NamespaceName));
            foreach (var attribute in eIn.Attributes())
            {
                string attrIn = attribute.Name.LocalName;
                string valueIn = attribute.Value;
                for (; ; )
                {
                    // Each buffer is first sized above its input length, so a 100-character value
                    // raises the value buffer from 64 to 101.
                    EnsureCapacity(_nameBuilder, attrIn);
                    EnsureCapacity(_valueBuilder, valueIn);
                    // The converted element name is passed, not the input element name.
                    status = attributeTransform(eOut.Name.LocalName, attrIn, _nameBuilder, (uint)_nameBuilder.Capacity, valueIn, _valueBuilder, (uint)_valueBuilder.Capacity);
                    if (status != PXFStatus.OkConversionDone && status != PXFStatus.Ok)
                    {
                        // Each size status doubles only the buffer it names and repeats the call;
                        // any other status falls through to the break.
                        if (status == PXFStatus.MaxSizeTooSmall)
                        {
                            _nameBuilder.Capacity *= 2;
                            continue;
                        }
                        if (status == PXFStatus.MaxSizeValueTooSmall)
                        {
                            _valueBuilder.Capacity *= 2;
                            continue;
                        }
                    }
                    break;
                }
                if (status != PXFStatus.OkConversionDone && status != PXFStatus.Ok)
                {
                    throw new PXFException("EncodeAttribute/DecodeAttribute returned unexpected status.", status);
                }
                // Converted attributes get no namespace, and if two convert to the same name the
                // later value replaces the earlier one.
                eOut.SetAttributeValue(XName.Get(_nameBuilder.ToString(), ""), _valueBuilder.ToString());
            }
            
            // Only child elements are transformed; text content of eIn is not copied into eOut.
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
            // The capacity grows only when it is not already greater than the input length, and
            // then becomes length + 1, so 64 for a 64-character string becomes 65.
            if (capacity > length)
            {
                return;
            }

            sBuilder.Capacity = length + 1;
        }

        /// <summary>
        /// These delegates match the native signatures, so Transform can run either the encode pair
        /// or the decode pair.
        /// </summary>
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
