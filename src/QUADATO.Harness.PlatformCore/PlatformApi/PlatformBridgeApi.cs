/*
 * Turns project and library requests into named actions sent through the shared
 * PlatformBridgeServer, each carrying a string-to-string parameter dictionary and answered by a
 * Message whose Result and Parameters are read back. Bulk data returns either as base64 text
 * deserialized in memory or as the path of an XML file that is read, deserialized and then
 * deleted. For actions that resolve parts against a library, the nested ServerChangeWorker first
 * switches QUADATO to the library given by the caller's connection and is rolled back right after
 * the action, restoring the library that was active before. Two static helpers create temp folders
 * on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using QUADATO.Harness.API.PlatformBridge.Core;
using QUADATO.Harness.Common;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Persistence.Serialization;
using QUADATO.Harness.Core;
using QUADATO.Harness.Core.Controls;
using QUADATO.Harness.Core.Library;
using QUADATO.Harness.Core.Platform;
using QUADATO.Harness.Core.Settings;
using QUADATO.Harness.IO;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.ProjectImport;


namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    /// <summary>
    /// Has no instance fields; connection state and the bin path live in
    /// PlatformBridgeServer.Instance.
    /// </summary>
    public class PlatformBridgeApi : Singleton<PlatformBridgeApi>, IPlatformProject
    {
        /// <summary>
        /// Temporarily points QUADATO at the library described by a caller's connection and
        /// remembers the previously active one so Rollback can restore it; obtain it only through
        /// ConnectQuadatoLibToHpDLib, then call Rollback.
        /// </summary>
        private class ServerChangeWorker : IDisposable
        {
            /// <summary>
            /// The library active before the switch, as reported by GetActiveQuadatoLibrary;
            /// Rollback reconnects to it.
            /// </summary>
            private SqlServerCredentials LibraryInQuadato;
            /// <summary>
            /// Target credentials built from the caller's connection; when null nothing is
            /// switched.
            /// </summary>
            private SqlServerCredentials LibraryInHpD;

            /// <summary>
            /// True only after ChangeLibrary reported success; while false, Rollback does nothing
            /// and returns true.
            /// </summary>
            private bool _changed;
            private bool _disposed;

            /// <summary>
            /// Private, so instances come only from the factory method.
            /// </summary>
            private ServerChangeWorker()
            {
                _disposed = false;
            }

            ~ServerChangeWorker()
            {
                Dispose(false);
            }

            /// <summary>
            /// Switches only if target credentials exist, the current library is known, server or
            /// database differ, and both are non-empty; Windows authentication switches without
            /// user and password, otherwise both must be non-empty. E.g. active srvA.db1 and target
            /// srvA.db2 with Windows authentication calls ChangeLibrary("srvA", "db2", null, null).
            /// In every other case the worker is still returned, with Changed false.
            /// </summary>
            public static ServerChangeWorker ConnectQuadatoLibToHpDLib(QUADATO.Harness.Core.Library.Connection connection)
            {
                ServerChangeWorker worker = new ServerChangeWorker();

                worker.LibraryInHpD = SqlServerCredentials.FromConnection(connection);
                worker.Changed = false;

                if (worker.LibraryInHpD != null)
                {
                    // Read before switching so Rollback knows where to return.
                    worker.LibraryInQuadato = PlatformBridgeApi.Instance.GetActiveQuadatoLibrary();

                    if (worker.LibraryInQuadato != null)
                    {
                        // Same server and same database means there is nothing to switch, whatever
                        // the authentication settings.
                        if (worker.LibraryInQuadato.ServerPath != worker.LibraryInHpD.ServerPath ||
                            worker.LibraryInQuadato.DatabaseName != worker.LibraryInHpD.DatabaseName)
                        {
                            if (!String.IsNullOrEmpty(worker.LibraryInHpD.ServerPath) && !String.IsNullOrEmpty(worker.LibraryInHpD.DatabaseName))
                            {
                                if (worker.LibraryInHpD.AuthenticationType == SqlAuthenticationType.SqlWindowsAuthentication)
                                {
                                    worker.Changed = PlatformBridgeApi.Instance.ChangeLibrary(worker.LibraryInHpD.ServerPath, worker.LibraryInHpD.DatabaseName, null, null);
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(worker.LibraryInHpD.UserName) && !String.IsNullOrEmpty(worker.LibraryInHpD.Password))
                                    {
                                        worker.Changed = PlatformBridgeApi.Instance.ChangeLibrary(worker.LibraryInHpD.ServerPath, worker.LibraryInHpD.DatabaseName, worker.LibraryInHpD.UserName, worker.LibraryInHpD.Password);
                                    }
                                }
                            }
                        }
                    }
                }

                return worker;
            }

            /// <summary>
            /// Restores the earlier library, preferring its connection string, then any
            /// authentication type other than SqlAuthentication without credentials, then user name
            /// and password. Returns true if nothing was changed, otherwise the result of the
            /// reconnect; false when the earlier library is unknown.
            /// </summary>
            public bool Rollback()
            {
                if (!_changed)
                {
                    return true;
                }
                if (LibraryInQuadato != null)
                {
                    bool rolledBack;
                    // A reported connection string is used as-is and takes precedence over the
                    // separate server, database and credential fields.
                    if (!String.IsNullOrEmpty(LibraryInQuadato.ConnectionString))
                    {
                        Log.Write(
                            "Changing QUADATO library back to " + LibraryInQuadato.ServerPath + "." +
                            LibraryInQuadato.DatabaseName + " using connection string.", Log.VerbosityLevel.INFO);
                        rolledBack = PlatformBridgeApi.Instance.ChangeLibraryWithConnectionString(
                            LibraryInQuadato.ConnectionString);
                    }
                    else if (LibraryInQuadato.AuthenticationType != SqlAuthenticationType.SqlAuthentication)
                    {
                        Log.Write(
                            "Changing QUADATO library back to " + LibraryInQuadato.ServerPath + "." +
                            LibraryInQuadato.DatabaseName + ".", Log.VerbosityLevel.INFO);
                        rolledBack = PlatformBridgeApi.Instance.ChangeLibrary(
                            LibraryInQuadato.ServerPath,
                            LibraryInQuadato.DatabaseName,
                            null,
                            null);
                    }
                    else
                    {
                        Log.Write(
                            "Changing QUADATO library back to " + LibraryInQuadato.ServerPath + "." +
                            LibraryInQuadato.DatabaseName + " using username " + LibraryInQuadato.UserName + ".",
                            Log.VerbosityLevel.INFO);
                        rolledBack = PlatformBridgeApi.Instance.ChangeLibrary(
                            LibraryInQuadato.ServerPath,
                            LibraryInQuadato.DatabaseName,
                            LibraryInQuadato.UserName,
                            LibraryInQuadato.Password);
                    }

                    if (!rolledBack)
                    {
                        Log.Error(
                            "Changing QUADATO library back to " + LibraryInQuadato.ServerPath + "." +
                            LibraryInQuadato.DatabaseName + " failed.", Log.VerbosityLevel.INFO);
                    }

                    return rolledBack;
                }
                else
                {
                    Log.Error(
                        "Library has been change, trying to rollback, but information about library to which QUADATO has been connected before is missing. Very strange. Rollback not performed.",
                        Log.VerbosityLevel.INFO);
                }

                return false;
            }

            /// <summary>
            /// Only the factory method sets this, from the result of ChangeLibrary.
            /// </summary>
            public bool Changed
            {
                get { return _changed; }
                private set { _changed = value; }
            }

            public void Dispose()
            {
                Dispose(false);
            }

            /// <summary>
            /// Runs its body once; with disposing true both credential objects are released, and
            /// finalization is suppressed on either path.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (_disposed)
                {
                    return;
                }
                if (disposing)
                {
                    LibraryInQuadato.Dispose();
                    LibraryInHpD.Dispose();
                }

                _disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Reads the bridge server's own state; no action is sent.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return PlatformBridgeServer.Instance.IsConnected;
            }
        }

        /// <summary>
        /// True when at least one QUADATO bin path is found; the macro, connection point and STEP
        /// methods return early without it.
        /// </summary>
        public bool IsP8Available
        {
            get
            {
                return PlatformUtils.GetQuadatoBinPaths().Any();
            }
        }

        /// <summary>
        /// Stored on the shared bridge server instance; GetStepOfAPart logs this value before
        /// exporting.
        /// </summary>
        public void SetQuadatoBinPath(string quadatoBinPath)
        {
            PlatformBridgeServer.Instance.QuadatoBinPath = quadatoBinPath;
        }

        /// <summary>
        /// Null or empty input returns false without contacting the bridge; otherwise success means
        /// the bridge answered Result.Successful.
        /// </summary>
        public bool ChangeLibraryWithConnectionString(string quadatoConnString)
        {
            if (quadatoConnString.IsNullOrEmpty())
            {
                return false;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "ConnString", quadatoConnString }
            };

            Message message = PlatformBridgeServer.Instance.ExecuteAction("ChangeLibraryWithConnectionString", parameters);

            return message.Result == Result.Successful;
        }

        /// <summary>
        /// Server and database are always sent; user and password are added only when both are
        /// non-empty, otherwise the request goes out without credentials, which the log records as
        /// Windows authentication.
        /// </summary>
        public bool ChangeLibrary(string server, string dbName, string user, string passwd)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "ServerPath", server },
                { "DbName", dbName }
            };

            if (!user.IsNullOrEmpty() && !passwd.IsNullOrEmpty())
            {
                Log.Write("Trying to change QUADATO library to " + server + "." + dbName + " with username " + user + ".");
                parameters["user"] = user;
                parameters["passwd"] = passwd;
            }
            else
            {
                Log.Write("Trying to change QUADATO library to " + server + "." + dbName + " with Windows authentication.");
            }

            Message message = PlatformBridgeServer.Instance.ExecuteAction("ChangeLibrary", parameters);

            Log.Write("Changing QUADATO library was " + (message.Result == Result.Successful ? "successful" : "unsucessful"));

            return message.Result == Result.Successful;
        }

        /// <summary>
        /// Builds credentials from the GetActiveLibrary reply and returns null unless the action
        /// succeeded and both ServerPath and DbName came back; connection string, user, password
        /// and authentication type are optional extras.
        /// </summary>
        public SqlServerCredentials GetActiveQuadatoLibrary()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            Message message = PlatformBridgeServer.Instance.ExecuteAction("GetActiveLibrary", parameters);

            string serverPath, dbName;
            if (message.Result == Result.Successful && message.Parameters.TryGetValue("ServerPath", out serverPath) &&
                message.Parameters.TryGetValue("DbName", out dbName))
            {
                SqlServerCredentials credentials = new SqlServerCredentials() { ServerPath = serverPath, DatabaseName = dbName };

                string connectionString;
                if (message.Parameters.TryGetValue("ConnString", out connectionString))
                {
                    credentials.ConnectionString = connectionString;
                }

                string userName;
                if (message.Parameters.TryGetValue("user", out userName))
                {
                    credentials.UserName = userName;
                }

                string password;
                if (message.Parameters.TryGetValue("passwd", out password))
                {
                    credentials.Password = password;
                }

                string authType;
                if (message.Parameters.TryGetValue("SqlAuthType", out authType))
                {
                    // SqlAuthType "0" maps to Windows authentication and "1" to SQL
                    // authentication; any other value leaves the new object's default untouched.
                    if (authType == "0")
                    {
                        credentials.AuthenticationType = SqlAuthenticationType.SqlWindowsAuthentication;
                    }
                    else if (authType == "1")
                    {
                        credentials.AuthenticationType = SqlAuthenticationType.SqlAuthentication;
                    }
                }

                return credentials;
            }
            return null;
        }

        /// <summary>
        /// Asks the bridge for the handles of a part's macro while QUADATO is switched to the
        /// connection's library, then deserializes the base64 reply into a Quadato3DMacro. Returns
        /// null when no bin path exists, the action fails, the bytes are missing or deserialization
        /// throws.
        /// </summary>
        public Quadato3DMacro ReadQuadatoMacro(string partNr, string partVariant,
            string macroPath, QUADATO.Harness.Core.Library.Connection connection)
        {
            if (!IsP8Available)
            {
                Log.Write("P8 not available (no bin paths).", Log.VerbosityLevel.INFO);
                return null;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "PartNumber", partNr },
                { "PartVariant", partVariant },
                { "PreserveProject", string.Empty }
            };

            // MacroPath is optional and left out of the request when null or empty.
            if (!macroPath.IsNullOrEmpty())
            {
                parameters["MacroPath"] = macroPath;
            }

            // The switch brackets only the action: rollback runs before the reply is examined, so
            // the earlier library is restored even when the action reports failure.
            ServerChangeWorker handlesWorker = ServerChangeWorker.ConnectQuadatoLibToHpDLib(connection);
            Message message = PlatformBridgeServer.Instance.ExecuteAction("GetHandlesFromMacro", parameters);
            handlesWorker.Rollback();
            handlesWorker.Dispose();

            if (message.Result == Result.Successful)
            {
                string macroHandlesBytes;

                if (message.Parameters.TryGetValue("MacroHandlesBytes", out macroHandlesBytes))
                {
                    byte[] bytes = Convert.FromBase64String(macroHandlesBytes);

                    // The decoded bytes are written into a growable stream, which must be rewound
                    // to position 0 because Write leaves the position at the end.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Seek(0, SeekOrigin.Begin);

                        // A deserialization error is logged with its exception and turned into a
                        // null result.
                        try
                        {
                            return Serializer.Deserialize<Quadato3DMacro>(stream);
                        }
                        catch (Exception e)
                        {
                            Log.Write("Exception while deserializing handles (class Quadato3DMacro).");
                            Log.WriteException(e);
                            return null;
                        }
                    }
                }
                else
                {
                    Log.Error("Platform bridge dit not return bytes with handles (class Quadato3DMacro.");
                }
            }
            else
            {
                Log.Write("Platform bridge did not return handles, message is '" + message.ResultMessage + "'");
            }

            return null;
        }

        /// <summary>
        /// Requests the local connection point pattern of a macro file without any library switch.
        /// Returns null for an empty path, no bin path, a failed action, missing bytes or a
        /// deserialization error; each case but the first is logged.
        /// </summary>
        public ConnectionPointsPattern GetLocalConnectionPoints(string macroPath)
        {
            if (String.IsNullOrEmpty(macroPath))
            {
                return null;
            }
            if (!IsP8Available)
            {
                Log.Write("P8 not available (no bin paths).", Log.VerbosityLevel.INFO);
                return null;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "MacroPath", macroPath }
            };

            Message message = PlatformBridgeServer.Instance.ExecuteAction("LocalCpp", parameters);
            if (message.Result == Result.Successful)
            {
                string localCppBytesStr;
                if (message.Parameters.TryGetValue("LocalCppBytes", out localCppBytesStr))
                {
                    // This stream wraps the decoded array directly and already starts at position
                    // 0, so no rewind is needed.
                    using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(localCppBytesStr)))
                    {
                        try
                        {
                            return Serializer.Deserialize<ConnectionPointsPattern>(stream);
                        }
                        catch (Exception e)
                        {
                            Log.Error("While deserializing ConnectionPointsPattern from platform bridge, following exception has been thrown: '" + e.Message + "'.", Log.VerbosityLevel.INFO);
                        }
                    }
                }
                else
                {
                    Log.Error("Platform bridge did not return ConnectionPointsPattern, although it returned success.", Log.VerbosityLevel.INFO);
                }
            }
            else
            {
                Log.Error("Failed to obtain local connection point pattern from macro " + macroPath + ". Reason: '" + message.ResultMessage + "'.", Log.VerbosityLevel.INFO);
            }

            return null;
        }

        /// <summary>
        /// Exports a part's STEP file into exportDir under the given base name while QUADATO is
        /// switched to the connection's library. The return value reflects only the bridge's
        /// Result; the exported file itself is not checked.
        /// </summary>
        public bool GetStepOfAPart(string partNr, string partVariant, string exportDir, string exportFileNameWithoutExt,
            QUADATO.Harness.Core.Library.Connection connection)
        {
            if (!IsP8Available)
            {
                Log.Write("P8 not available (no bin paths).", Log.VerbosityLevel.INFO);
                return false;
            }

            Log.Write("QUADATO path: " + PlatformBridgeServer.Instance.QuadatoBinPath, Log.VerbosityLevel.INFO);

            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "PartNumber", partNr },
                { "PartVariant", partVariant },
                { "ExportPath", exportDir },
                { "ExportFilename", exportFileNameWithoutExt }
            };

            // Rollback follows the action directly, before its result is looked at.
            ServerChangeWorker stepWorker = ServerChangeWorker.ConnectQuadatoLibToHpDLib(connection);
            Message message = PlatformBridgeServer.Instance.ExecuteAction("XGedConvertMacroToStepAction", parameters);
            stepWorker.Rollback();

            if (message.Result == Result.Successful)
            {
                return true;
            }
            else
            {
                Log.Error(
                    "Platform bridge failed to get step of a part '" + partNr + "' ('" + partVariant +
                    "'), message is '" + message.ResultMessage + "'.", Log.VerbosityLevel.INFO);

                // Besides logging, a non-empty bridge message is shown to the user in an error
                // box.
                if (!string.IsNullOrEmpty(message.ResultMessage))
                {
                    FlexMessageBox.ShowText(FlexMessageBox.Type.Error, message.ResultMessage);
                }

                return false;
            }
        }

        /// <summary>
        /// Runs one Placements3DToStep action per function identifier and attributes to that
        /// function every file in exportDir not already recorded, renaming each to a GUID so later
        /// iterations can tell files apart. Any file present in exportDir before the first export
        /// counts as output of the first function. Returns identifier to renamed paths; functions
        /// that failed or produced no file have no entry.
        /// </summary>
        public Dictionary<string, List<string>> GetEnclosureSteps(string projectPath, string layoutSpace, IEnumerable<string> functionIdentifiers, string exportDir, bool closeProject)
        {
            Log.StartTaskGroup("Getting STEPs of enclosure parts from QUADATO.");
            Dictionary<string, List<string>> functionFilesDict = new Dictionary<string, List<string>>();

            // Holds renamed paths of files already attributed to a function; GetFiles results are
            // compared against it.
            HashSet<string> exportedFiles = new HashSet<string>();

            List<string> functions = functionIdentifiers.ToList();
            for (int i = 0; i < functions.Count; i++)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    {"ProjectPath", projectPath},
                    {"LayoutSpace", layoutSpace},
                    {"ExportPath", exportDir},
                    {"IDs", functions[i]}
                };
                // CloseProject is false for all but the last function so the project stays open
                // between exports; the last one follows closeProject. E.g. three IDs with
                // closeProject true send False, False, True.
                if (i != functions.Count - 1)
                {
                    parameters.Add("CloseProject", false.ToString());
                }
                else
                {
                    if (closeProject)
                    {
                        parameters.Add("CloseProject", true.ToString());
                    }
                    else
                    {
                        parameters.Add("CloseProject", false.ToString());
                    }
                }

                Message message = PlatformBridgeServer.Instance.ExecuteAction("Placements3DToStep", parameters);

                if (message.Result == Result.Successful)
                {
                    // Anything in exportDir not yet recorded is taken as output of the current
                    // function.
                    List<string> exportedFilesInFunction = FlexIOBase.GetFiles(exportDir)
                        .Where(file => !exportedFiles.Contains(file))
                        .ToList();

                    if (exportedFilesInFunction.Count > 0)
                    {
                        List<string> addedFilesWithUniqueNames = new List<string>();
                        exportedFilesInFunction.ForEach(exportedFile =>
                        {
                            // The new name is a bare GUID in the same folder; since the old path
                            // disappears and the new one enters exportedFiles, the next iteration
                            // ignores it.
                            string exportedFileWithUniqueName = FlexIOBase.BuildPath(exportDir,Guid.NewGuid().ToString());
                            FlexIOBase.MoveFile(exportedFile, exportedFileWithUniqueName, OVER_MODE.OW);
                            addedFilesWithUniqueNames.Add(exportedFileWithUniqueName);
                        });

                        exportedFiles.AddRange(addedFilesWithUniqueNames);

                        // A repeated identifier appends to its existing list instead of replacing
                        // it.
                        if (!functionFilesDict.ContainsKey(functions[i]))
                        {
                            functionFilesDict[functions[i]] = new List<string>();
                        }

                        functionFilesDict[functions[i]].AddRange(addedFilesWithUniqueNames);

                        Log.Write(string.Format("Function {0} exported to {1} file(s).", functions[i], exportedFilesInFunction.Count));
                    }
                    else
                    {
                        Log.Error(
                            "Function " + functions[i] +
                            " did not create any file, although platform bridge returned success.",
                            Log.VerbosityLevel.INFO);
                    }
                }
                else
                {
                    Log.Error("Platform bridge reports that exporting function " + functions[i] + " to STEP file has failed.", Log.VerbosityLevel.INFO);
                }
            }
            // Closes the task group opened at the start of this method.
            Log.EndTaskGroup();
            return functionFilesDict;
        }

        /// <summary>
        /// The bridge writes the project data to an XML file and returns its path under XmlFile;
        /// that file is deserialized into PlatformObjects and then deleted. On failure null is
        /// returned, the message is logged and, if non-empty, shown in an error box.
        /// </summary>
        public PlatformObjects LoadPlatformProjectData(string projectPath, bool import3dFunctions)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "ProjectPath", projectPath },
                { "Import3dFunctions", import3dFunctions.ToString() },
            };
            Message message = PlatformBridgeServer.Instance.ExecuteAction("XHLoadPlatformProjectData", parameters);


            // Both a successful Result and the XmlFile key are required; a success without the
            // path is handled as a failure.
            if (message.Result == Result.Successful && message.Parameters.ContainsKey("XmlFile"))
            {
                try
                {
                    PlatformObjects projectObjects = null;
                    string xmlFilePath = message.Parameters["XmlFile"];
                    // The reader is closed before the delete below, so the file is no longer held
                    // open.
                    using (StreamReader sr = new StreamReader(xmlFilePath))
                    {
                        projectObjects = Serializer.Deserialize<PlatformObjects>(sr.BaseStream, SerializeFormat.Serializer);
                    }

                    // Reached only after deserialization succeeded; if reading throws, the catch
                    // returns null and the file is left in place.
                    FlexIOBase.DeleteFile(xmlFilePath, true);

                    return projectObjects;
                }
                catch (Exception e)
                {
                    Log.Error("Failed to get project data from Platform (" + e.Message + ").", Log.VerbosityLevel.INFO);
                    return null;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(message.ResultMessage))
                {
                    FlexMessageBox.ShowText(FlexMessageBox.Type.Error, message.ResultMessage);
                }
                Log.Error("Failed to get project data from Platform (" + message.ResultMessage + ").", Log.VerbosityLevel.INFO);
                return null;
            }
        }

        /// <summary>
        /// Same XML-file exchange as LoadPlatformProjectData, here for the project's import filter.
        /// </summary>
        public ProjectImportFilter LoadImportFilter(string projectPath)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "ProjectPath", projectPath }
            };
            Message message = PlatformBridgeServer.Instance.ExecuteAction("XHLoadImportFilter", parameters);

            if (message.Result == Result.Successful && message.Parameters.ContainsKey("XmlFile"))
            {
                try
                {
                    ProjectImportFilter importFilter = null;
                    string xmlFilePath = message.Parameters["XmlFile"];
                    using (StreamReader sr = new StreamReader(xmlFilePath))
                    {
                        importFilter = Serializer.Deserialize<ProjectImportFilter>(sr.BaseStream, SerializeFormat.Serializer);
                    }

                    FlexIOBase.DeleteFile(xmlFilePath, true);

                    return importFilter;
                }
                catch (Exception e)
                {
                    Log.Error("Failed to get import filter from Platform (" + e.Message + ").", Log.VerbosityLevel.INFO);
                    return null;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(message.ResultMessage))
                {
                    FlexMessageBox.ShowText(FlexMessageBox.Type.Error, message.ResultMessage);
                }
                Log.Error("Failed to get import filter from Platform (" + message.ResultMessage + ").", Log.VerbosityLevel.INFO);
                return null;
            }
        }

        /// <summary>
        /// Returns value and name pairs of a named enum, sent by the bridge as two '¶'-separated
        /// strings matched by position. E.g. values "0¶1" with names "Off¶On" give (0, "Off") and
        /// (1, "On"). A failed action or a missing string yields an empty list; a value that is not
        /// an integer makes int.Parse throw.
        /// </summary>
        public List<Tuple<int, string>> GetEnumValuesAndNames(string enumName)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "EnumName", enumName }
            };

            Message message = PlatformBridgeServer.Instance.ExecuteAction("GetEnumValues", parameters);
            if (message.Result == Result.Successful)
            {
                string enumValues;
                string enumNames;
                if (message.Parameters.TryGetValue("EnumValues", out enumValues) && message.Parameters.TryGetValue("EnumNames", out enumNames))
                {
                    string[] names = enumNames.Split("¶".ToCharArray());
                    string[] values = enumValues.Split("¶".ToCharArray());

                    int[] convertedValues = new int[values.Length];
                    for (int i = 0; i < convertedValues.Length; i++)
                    {
                        // All values are parsed before any pair is built, so one bad value throws
                        // before a partial result exists.
                        convertedValues[i] = int.Parse(values[i]);
                    }

                    List<Tuple<int, string>> result = new List<Tuple<int, string>>();
                    // Pairs are formed by index, one per name.
                    for (int i = 0; i < names.Length; i++)
                    {
                        result.Add(new Tuple<int, string>(convertedValues[i], names[i]));
                    }

                    return result;
                }
                return new List<Tuple<int, string>>();
            }
            return new List<Tuple<int, string>>();
        }

        /// <summary>
        /// On success the reply's own Parameters dictionary is returned as the path map, not a
        /// copy; on failure a new empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetPathMap()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Message message = PlatformBridgeServer.Instance.ExecuteAction("PathMap", parameters);

            if (message.Result != Result.Successful)
            {
                return new Dictionary<string, string>();
            }

            return message.Parameters;
        }

        /// <summary>
        /// Creates a new GUID-named folder under GetTempDir on each call, so every caller gets a
        /// distinct directory.
        /// </summary>
        public static string GetTempDirWithinTempDir()
        {
            string tempDir = FlexIOBase.BuildPath(GetTempDir(), Guid.NewGuid().ToString());
            if (!FlexIOBase.DirExists(tempDir))
            {
                FlexIOBase.CreateDir(tempDir);
            }
            return tempDir;
        }
        /// <summary>
        /// A per-application folder named "PlatformApi-" plus the application name under
        /// FlexIOBase's temp directory, created when absent and reused otherwise.
        /// </summary>
        public static string GetTempDir()
        {
            string dir = FlexIOBase.BuildPath(FlexIOBase.GetTempDir(), "PlatformApi-" + ApplicationInfo.ApplicationName);
            if (!FlexIOBase.DirExists(dir))
            {
                FlexIOBase.CreateDir(dir);
            }
            return dir;
        }
    }
}
