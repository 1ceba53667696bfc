/*
 * Imports an .hpdex exchange file, which is GZip-compressed text holding a devices XML and,
 * optionally, a connections XML one after the other. UnzipFile checks the path and extension, and
 * Unzip decompresses the data into memory, splits it at the second XML declaration and writes both
 * parts into a new temp directory. It then points _path at that directory. Only after that can the
 * load methods read the two files, passing them to FunctionParser and ConnectionParser or just
 * collecting harness names. The static helpers read XML attributes with fixed fallbacks and build
 * pin id lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.LrsSystem;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.Core.Controls;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.Core.MultiLanguage;
using QUADATO.Harness.Core.Serialization.Managers;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;
using QUADATO.Harness.PlatformCore.Pxf;

namespace QUADATO.Harness.PlatformCore.ImportParser
{
    public class P8ImportParser : IPlatformProject
    {
        /// <summary>
        /// Resolved once, when the type is first used, and shown for both a failed decompression
        /// and empty text.
        /// </summary>
        private static readonly string LrsImportWrongFormat = Singleton<LRS>.Instance["Library", "quadato_import_wrong_format", "Wrong import file format"];

        /// <summary>
        /// Holds the archive path until Unzip replaces it with the temp directory that holds the
        /// two XML files, so later reads depend on this order.
        /// </summary>
        private string _path;

        public const string ConnectionFile = "hpd-conn.xml";
        public const string FunctionFile = "hpd-devices.xml";
        public const string P8ExchangeFileExtension = "hpdex";

        /// <summary>
        /// Returns null when the file cannot be checked or unpacked. Otherwise the connections are
        /// parsed with both the full and the valid function lists, and only valid functions are
        /// grouped to find parent functions.
        /// </summary>
        public PlatformObjects LoadPlatformProjectData(string path, bool import3dFunctions = false)
        {
            if (!UnzipFile(path)) return null;

            var functions = new FunctionParser().ParseFunctions(LoadPlatformFile(IOTools.Build(_path, FunctionFile)));
            var validFunctions = functions.GetOnlyValidP8Objects().ToList();
            List<Function> parentFunctions = FunctionsGrouping.GetListOfParents(FunctionsGrouping.GroupFunctionsToHarnessObjects(validFunctions));
            var parsedConnections = new ConnectionParser().ParseConnections(functions, LoadPlatformFile(IOTools.Build(_path, ConnectionFile)), validFunctions);

            return new PlatformObjects
            {
                Harnesses = functions.EmptyIfNull().GetWireHarnessFunctions().ToList(),
                Functions = functions,
                ParentFunctions = parentFunctions,
                Connections = parsedConnections
            };
        }
        /// <summary>
        /// Reads only the devices file and returns the harness names, without parsing connections.
        /// </summary>
        public ProjectImportFilter LoadImportFilter(string path)
        {
            if (!UnzipFile(path)) return null;
            var result = new ProjectImportFilter();
            
            var functions = new FunctionParser().ParseFunctions(LoadPlatformFile(IOTools.Build(_path, FunctionFile)));
            result.Harnesses = functions.GetWireHarnessFunctions().Select(harness => harness.HarnessName).ToList();
            return result;
        }

        /// <summary>
        /// The extension must equal "hpdex" ignoring case; a missing file or another extension
        /// stops the import before any decompression.
        /// </summary>
        private bool UnzipFile(string path)
        {
            _path = path ?? _path;

            if (!IOTools.Exists(path) || !string.Equals(IOTools.GetExtension(path), P8ExchangeFileExtension, StringComparison.OrdinalIgnoreCase))
                return false;

            return Unzip();
        }

        /// <summary>
        /// Decompresses the whole stream into memory and decodes it as UTF-8. Failures during
        /// decompression are logged and shown to the user, but an empty result just returns false
        /// without a message.
        /// </summary>
        private bool Unzip()
        {
            //dekomprimace pakoveho zipu HPDEX
            using (FileStream originalFileStream = File.OpenRead(_path))
            {
                using (var decompressedFileStream = new MemoryStream())
                {
                    using (var decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                    {
                        try
                        {
                            decompressionStream.CopyTo(decompressedFileStream);
                        }
                        catch (Exception e)
                        {
                            RedPillMod.Fail("user.alpha", e.ToString());
                            FlexMessageBox.ShowText(FlexMessageBox.Type.Error, LrsImportWrongFormat);
                            return false;
                        }
                    }

                    decompressedFileStream.Position = 0;

                    if (decompressedFileStream.Length == 0) return false;

                    string content = Encoding.UTF8.GetString(decompressedFileStream.ToArray());

                    // The search starts at 3, the UTF-8 preamble's byte length, which passes over
                    // a leading declaration at offset 0 or one that follows a one-character BOM.
                    // So the first declaration found marks where the connection file begins; e.g.
                    // a second declaration at 14 splits the text into characters 0 to 13 and 14
                    // onward.
                    int connectionFileStart = content.IndexOf("<?xml", Encoding.UTF8.GetPreamble().Length, StringComparison.Ordinal); //toto je zacatek connection filu uvnitr tohoto exchange file

                    // From here _path names the temp directory, not the archive.
                    _path = TempFileManager.CreateTempDir();

                    if (content.Length == 0)
                    {
                        FlexMessageBox.ShowText(FlexMessageBox.Type.Error, LrsImportWrongFormat);
                        return false;
                    }

                    // A result of -1 (no second declaration) falls to the else branch.
                    if (connectionFileStart > 0)
                    {
                        File.WriteAllText(IOTools.Build(_path, FunctionFile), content.Substring(0, connectionFileStart));
                        File.WriteAllText(IOTools.Build(_path, ConnectionFile), content.Substring(connectionFileStart));
                    }
                    else
                    {
                        File.WriteAllText(IOTools.Build(_path, FunctionFile), content);
                        // A connections file with only a root element is written, so the
                        // connections file can still be loaded.
                        File.WriteAllText(IOTools.Build(_path, ConnectionFile), @"<?xml version=""1.0"" encoding=""utf-8""?><QuadatoPxfRoot/>");
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns an empty string when the attribute is absent.
        /// </summary>
        public static string GetAttributeValue(XElement e, string attrName)
        {
            XAttribute attr = e.Attribute(attrName);
            if (attr == null) return String.Empty;

            return attr.Value ?? String.Empty;
        }

        /// <summary>
        /// The attribute text is passed to MultiLangString with ';' as its separator, and
        /// MultiLangString.Empty is returned when it is absent.
        /// </summary>
        public static MultiLangString GetMultiLangAttributeValue(XElement e, string attrName)
        {
            XAttribute attr = e.Attribute(attrName);
            return attr == null ? MultiLangString.Empty : new MultiLangString(attr.Value ?? String.Empty, ';');
        }

        /// <summary>
        /// A missing or non-numeric attribute gives defaultValue; e.g. "12" gives 12 and "abc"
        /// gives -1.
        /// </summary>
        public static int GetIntAttributeValue(XElement e, string attrName, int defaultValue = -1)
        {
            int value;
            if (!int.TryParse(GetAttributeValue(e, attrName), out value)) return defaultValue;
            return value;
        }

        /// <summary>
        /// Only the integer 1 counts as true; "2", "true" or a missing attribute give false.
        /// </summary>
        public static bool GetBoolAttributeValue(XElement e, string attrName)
        {
            int value;
            if (!int.TryParse(GetAttributeValue(e, attrName), out value)) return false;

            return value == 1;
        }

        /// <summary>
        /// The loaded document is passed through PXFExportImport.DecodeDocument. Any load or decode
        /// exception is logged and yields null, which callers hand on to the parsers.
        /// </summary>
        public static XDocument LoadPlatformFile(string filePath)
        {
            try
            {
                XDocument doc = XDocument.Load(filePath);
                return PXFExportImport.DecodeDocument(doc);
            }
            catch (Exception e)
            {
                RedPillMod.Fail("user.alpha", e.ToString());
                return null;
            }
        }

        internal static List<string> GetListOfConnectionPointDesignations(string connectionPointDesignationString)
        {
            // A null array from GetCPDarray becomes an empty list.
            return PinInfo.GetCPDarray(connectionPointDesignationString, P8Separators.InConnectionDesignationProperty).EmptyIfNull().ToList();
        }

        /// <summary>
        /// Creates one PinID per connection point designation, each with the same designation,
        /// plug, index and level values, so no designations means an empty list.
        /// </summary>
        public static PinIdList AssembleListOfPinIds(string terminalPinDesignation = "", string plugDt = "", string contactCoilIndex = "", string level = "", string connectionPointDesignations = "")
        {
            PinIdList pinList = new PinIdList();
            var cpdList = GetListOfConnectionPointDesignations(connectionPointDesignations);

            pinList.AddRange(cpdList.Select(cpd => new PinID(terminalPinDesignation, plugDt, contactCoilIndex, level, cpd)));

            return pinList;
        }
    }
}
