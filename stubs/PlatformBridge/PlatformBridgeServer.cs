// Stand-in for the QUADATO platform bridge server (a server that drives the P8 application): not rebuilt here.
// It reads projects (.hpdex exchange files here) with the library's own P8ImportParser and hands them over with
// the library's own Serializer, as the real server exports a P8 project; its other actions do the plain part of
// the real work on the files they name.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using QUADATO.Harness.Common.Persistence.Serialization;
using QUADATO.Harness.Core.Platform;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;

namespace QUADATO.Harness.API.PlatformBridge.Core
{
    public class PlatformBridgeServer
    {
        private Dictionary<string, string> _activeLibrary;

        public static PlatformBridgeServer Instance { get; } = new PlatformBridgeServer();

        /// <summary>
        /// The platform installation that the server drives
        /// </summary>
        public string QuadatoBinPath { get; set; }

        public bool IsConnected => QuadatoBinPath != null && Directory.Exists(QuadatoBinPath);

        public Message ExecuteAction(string actionName, Dictionary<string, string> parameters)
        {
            if (!IsConnected)
            {
                return Failed($"The platform bridge is not connected to a platform installation ('{QuadatoBinPath}').");
            }

            try
            {
                switch (actionName)
                {
                    case "ChangeLibrary": return ChangeLibrary(parameters);
                    case "ChangeLibraryWithConnectionString": return ChangeLibraryWithConnectionString(parameters["ConnString"]);
                    case "GetActiveLibrary":
                        return _activeLibrary == null ? Failed("No parts library is active.") : Successful(new Dictionary<string, string>(_activeLibrary));
                    case "XHLoadPlatformProjectData":
                        return WriteProject(parameters, path => Complete(new P8ImportParser().LoadPlatformProjectData(path, bool.Parse(parameters["Import3dFunctions"]))));
                    case "XHLoadImportFilter": return WriteProject(parameters, path => new P8ImportParser().LoadImportFilter(path));
                    case "GetHandlesFromMacro": return ReadMacro(parameters, "MacroHandlesBytes", name => new Quadato3DMacro { Name = name });
                    case "LocalCpp": return ReadMacro(parameters, "LocalCppBytes", name => new ConnectionPointsPattern { Name = name });
                    case "XGedConvertMacroToStepAction":
                        return WriteStep(parameters["ExportPath"], parameters["ExportFilename"], $"{parameters["PartNumber"]} {parameters["PartVariant"]}");
                    case "Placements3DToStep": return WriteEnclosureStep(parameters);
                    case "GetEnumValues": return GetEnumValues(parameters["EnumName"]);
                    case "PathMap": return Successful(GetPathMap());
                    default: return Failed($"The platform bridge does not know the action '{actionName}'.");
                }
            }
            catch (Exception e)
            {
                return Failed($"The action '{actionName}' failed: {e.Message}");
            }
        }

        private Message ChangeLibrary(Dictionary<string, string> parameters)
        {
            bool withCredentials = parameters.ContainsKey("user") && parameters.ContainsKey("passwd");
            _activeLibrary = new Dictionary<string, string>
            {
                { "ServerPath", parameters["ServerPath"] },
                { "DbName", parameters["DbName"] },
                { "SqlAuthType", withCredentials ? "1" : "0" }
            };
            if (withCredentials)
            {
                _activeLibrary["user"] = parameters["user"];
                _activeLibrary["passwd"] = parameters["passwd"];
            }

            return Successful();
        }

        private Message ChangeLibraryWithConnectionString(string connectionString)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            _activeLibrary = new Dictionary<string, string>
            {
                { "ServerPath", builder.DataSource },
                { "DbName", builder.InitialCatalog },
                { "ConnString", connectionString },
                { "SqlAuthType", builder.IntegratedSecurity ? "0" : "1" }
            };
            if (!builder.IntegratedSecurity)
            {
                _activeLibrary["user"] = builder.UserID;
                _activeLibrary["passwd"] = builder.Password;
            }

            return Successful();
        }

        // The real server always fills every list of the project's objects
        private static PlatformObjects Complete(PlatformObjects objects)
        {
            if (objects != null)
            {
                objects.Harnesses = objects.Harnesses ?? new List<Function>();
                objects.Functions = objects.Functions ?? new List<Function>();
                objects.ParentFunctions = objects.ParentFunctions ?? new List<Function>();
                objects.ArtificialFunctions = objects.ArtificialFunctions ?? GetArtificialFunctions(objects.ParentFunctions);
                objects.Connections = objects.Connections ?? new List<Connection>();
                objects.Functions3D = objects.Functions3D ?? new HpDFunction3DList();
            }

            return objects;
        }

        // The parents that the grouping made up, wherever they stand in the tree of devices
        private static List<Function> GetArtificialFunctions(List<Function> parentFunctions)
        {
            var functions = new List<Function>();
            void Collect(Function function)
            {
                functions.Add(function);
                function.Children?.ForEach(Collect);
            }

            parentFunctions.ForEach(Collect);
            return functions.Where(f => f.FullObjectId.IsArtificial).Distinct().ToList();
        }

        private static Message WriteProject(Dictionary<string, string> parameters, Func<string, object> read)
        {
            object project = read(parameters["ProjectPath"]);
            if (project == null)
            {
                return Failed($"The project '{parameters["ProjectPath"]}' could not be read.");
            }

            string xmlFile = Path.GetTempFileName();
            using (var stream = File.Create(xmlFile))
            {
                Serializer.Serialize(project, stream);
            }

            return Successful(new Dictionary<string, string> { { "XmlFile", xmlFile } });
        }

        // Without a macro path, the part's macro from the parts library: the file of the installation's macros folder named by the part number
        private Message ReadMacro(Dictionary<string, string> parameters, string answerName, Func<string, object> read)
        {
            if (!parameters.TryGetValue("MacroPath", out var macroPath))
            {
                macroPath = GetPathMap().TryGetValue("$(MACROS)", out var macros)
                    ? Directory.GetFiles(macros).FirstOrDefault(file => Path.GetFileNameWithoutExtension(file) == parameters["PartNumber"])
                    : null;
                if (macroPath == null)
                {
                    return Failed($"The part '{parameters["PartNumber"]}' has no macro in the parts library.");
                }
            }

            if (!File.Exists(macroPath))
            {
                return Failed($"The macro '{macroPath}' does not exist.");
            }

            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(read(Path.GetFileNameWithoutExtension(macroPath)), stream);
                return Successful(new Dictionary<string, string> { { answerName, Convert.ToBase64String(stream.ToArray()) } });
            }
        }

        private static Message WriteEnclosureStep(Dictionary<string, string> parameters)
        {
            PlatformObjects project = new P8ImportParser().LoadPlatformProjectData(parameters["ProjectPath"]);
            if (project == null)
            {
                return Failed($"The project '{parameters["ProjectPath"]}' could not be read.");
            }

            string id = parameters["IDs"];
            Function function = project.Functions.FirstOrDefault(f => f.FullObjectId.Equals(new FullObjectId(id)));
            if (function == null)
            {
                return Failed($"The project '{parameters["ProjectPath"]}' has no function '{id}'.");
            }

            return WriteStep(parameters["ExportPath"], id.Replace('/', '_'), function.MainArticle.PartNumber);
        }

        private static Message WriteStep(string exportPath, string fileName, string partName)
        {
            if (!Directory.Exists(exportPath))
            {
                return Failed($"The export folder '{exportPath}' does not exist.");
            }

            File.WriteAllText(Path.Combine(exportPath, fileName + ".stp"),
                "ISO-10303-21;\nHEADER;\nFILE_DESCRIPTION(('QUADATO part'),'2;1');\n" +
                $"FILE_NAME('{fileName}.stp','{DateTime.Now:s}',(''),(''),'','QUADATO','');\nFILE_SCHEMA(('AUTOMOTIVE_DESIGN'));\nENDSEC;\n" +
                $"DATA;\n#1=PRODUCT('{partName}','{partName}','',());\nENDSEC;\nEND-ISO-10303-21;\n");
            return Successful();
        }

        private static Message GetEnumValues(string enumName)
        {
            Type enumType = typeof(Quadato.EplApi.DataModel.Function).Assembly.GetTypes()
                .FirstOrDefault(t => t.IsEnum && (t.Name == enumName || t.FullName == enumName));
            if (enumType == null)
            {
                return Failed($"The platform API has no enum '{enumName}'.");
            }

            return Successful(new Dictionary<string, string>
            {
                { "EnumValues", string.Join("¶", Enum.GetValues(enumType).Cast<object>().Select(v => Convert.ToInt32(v))) },
                { "EnumNames", string.Join("¶", Enum.GetNames(enumType)) }
            });
        }

        // The path variables of the installation: its Bin folder and the folders beside it
        private Dictionary<string, string> GetPathMap()
        {
            var pathMap = new Dictionary<string, string> { { "$(BIN)", QuadatoBinPath } };
            foreach (var folder in Directory.GetDirectories(Path.GetDirectoryName(Path.GetFullPath(QuadatoBinPath).TrimEnd(Path.DirectorySeparatorChar))))
            {
                pathMap[$"$({Path.GetFileName(folder).ToUpperInvariant()})"] = folder;
            }

            return pathMap;
        }

        private static Message Successful(Dictionary<string, string> parameters = null)
        {
            return new Message(Result.Successful, null, parameters);
        }

        private static Message Failed(string message)
        {
            return new Message(Result.Failed, message);
        }
    }
}
