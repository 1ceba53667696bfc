/*
 * Exercises the shared platform bridge against a fake installation tree built under a temporary
 * ProgramFiles folder. The constructor creates one installation's Bin folder, points the
 * ProgramFiles variable at the temporary root, gives that Bin path to the bridge and attaches a
 * trace listener whose text the Log property reads back. Dispose undoes those steps in reverse and
 * deletes the tree. The tests compare a bridge import with the direct parser, follow library
 * switching and restoring through the log and the active library, check macro reading and STEP
 * export, query platform facts, and check which installation folders count as supported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QUADATO.Harness.Core.Library;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.P8Objects;
using Connection = QUADATO.Harness.PlatformCore.P8Objects.Connection;
using LibraryConnection = QUADATO.Harness.Core.Library.Connection;
using QUADATO.Harness.PlatformCore.PlatformApi;
using Xunit;

namespace QUADATO.Harness.PlatformCore.Tests
{
    // The bridge, its server and the ProgramFiles variable are process-wide: these tests run one after another
    [Collection("Platform bridge")]
    public class PlatformBridgeTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance gives each test its own root, so leftovers from one test
        /// cannot satisfy another's installation lookup.
        /// </summary>
        private readonly string _programFiles = Path.Combine(Path.GetTempPath(), "pf-" + Guid.NewGuid());
        private readonly string _binPath;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// the override and Dispose can put it back.
        /// </summary>
        private readonly string _oldProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles");
        /// <summary>
        /// Receives every trace message written while the test runs; tests read it through Log to
        /// check what the bridge reported.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        private readonly TraceListener _listener;

        public PlatformBridgeTests()
        {
            // The folder is created before ProgramFiles and the bridge are pointed at it, so the
            // installation already exists when they look for it.
            _binPath = CreateInstallation("Electric P8", "2.9.2");
            Environment.SetEnvironmentVariable("ProgramFiles", _programFiles);
            // The bridge is one shared instance, so each test sets the bin path again; the import
            // test clears it and another sets a missing path.
            Api.SetQuadatoBinPath(_binPath);
            _listener = new TextWriterTraceListener(_log);
            // Trace.Listeners is global, so the listener must be removed in Dispose or later tests
            // would keep writing into this test's writer.
            Trace.Listeners.Add(_listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(_listener);
            Environment.SetEnvironmentVariable("ProgramFiles", _oldProgramFiles);
            // The recursive delete also removes the export and macro folders the tests create
            // under the root.
            Directory.Delete(_programFiles, true);
        }

        private static PlatformBridgeApi Api => PlatformBridgeApi.Instance;

        /// <summary>
        /// Builds root\QUADATO\variant\version\Bin; the installation test reads the variant and
        /// version back from the Bin folder's two parent folder names.
        /// </summary>
        private string CreateInstallation(string variant, string version)
        {
            string bin = Path.Combine(_programFiles, "QUADATO", variant, version, "Bin");
            Directory.CreateDirectory(bin);
            return bin;
        }

        [Fact]
        public void ImportsAnExchangeFileThroughTheBridgeAsTheDirectImportDoes()
        {
            // A snapshot of the .tmp files taken before the import, so the final check looks only
            // at files that appeared during it.
            var tempFiles = Directory.GetFiles(Path.GetTempPath(), "*.tmp");
            string project = HpdexTestProject.Create();

            var imported = Api.LoadPlatformProjectData(project, false);

            // Describe yields one string per function or connection in list order, so this one
            // comparison checks the same objects, order, parents, children and connection ends.
            Assert.Equal(Describe(new P8ImportParser().LoadPlatformProjectData(project)), Describe(imported));
            var functions = imported.GetAllSupportedFunctionsAndConnections().OfType<Function>().ToList();
            // Each child's parent must be the very function instance from the imported list, not
            // an equal copy.
            Assert.All(functions, f => Assert.All(f.Children, child => Assert.Same(f, (Function)child.Parent)));
            Assert.All(imported.Connections, c => Assert.Contains((Function)c.SourceConnectionEnd.Function, functions));
            Assert.All(imported.Connections.OfType<CableConnection>(), c => Assert.Contains((Function)c.CableDefinition, imported.Functions));
            // No temp file created during the import may still contain text naming
            // PlatformObjects.
            Assert.DoesNotContain(Directory.GetFiles(Path.GetTempPath(), "*.tmp").Except(tempFiles), f => File.ReadAllText(f).Contains(nameof(PlatformObjects)));

            Assert.Equal(new[] { "H1", "H2" }, Api.LoadImportFilter(project).Harnesses);

            // a project that cannot be read: the bridge's message is logged, and no dialog blocks
            Assert.Null(Api.LoadPlatformProjectData(project + ".missing", false));
            Assert.Contains("could not be read", Log);
            // With the bin path cleared the bridge is not connected, so the next call returns null
            // and logs why.
            Api.SetQuadatoBinPath(null);
            Assert.Null(Api.LoadImportFilter(project));
            Assert.Contains("Failed to get import filter from Platform (The platform bridge is not connected", Log);
        }

        /// <summary>
        /// Any object that is not a Function is cast to Connection and would throw otherwise; the
        /// null-conditional leaves the cable id blank for plain connections.
        /// </summary>
        private static IEnumerable<string> Describe(PlatformObjects objects)
        {
            return objects.GetAllSupportedFunctionsAndConnections().Select(o => o is Function f
                ? $"{f.FullObjectId} {f.FullDt} parent {((Function)f.Parent)?.FullObjectId} children {string.Join(",", f.Children.Select(c => c.FullObjectId))}"
                : $"{o.FullObjectId} {o.FullName} {((Connection)o).SourceConnectionEnd.ComposeFullName()} {((Connection)o).TargetConnectionEnd.ComposeFullName()} {((Function)(o as CableConnection)?.CableDefinition)?.FullObjectId}");
        }

        [Fact]
        public void ChangesThePartsLibraryAndReadsItBack()
        {
            // With no user name or password the library uses Windows authentication and its user
            // name stays null.
            Assert.True(Api.ChangeLibrary("srv1", "lib1", null, null));
            var library = Api.GetActiveQuadatoLibrary();
            Assert.Equal(("srv1", "lib1", SqlAuthenticationType.SqlWindowsAuthentication, null), (library.ServerPath, library.DatabaseName, library.AuthenticationType, library.UserName));

            // Giving credentials switches the authentication type to SQL authentication.
            Assert.True(Api.ChangeLibrary("srv2", "lib2", "user", "secret"));
            library = Api.GetActiveQuadatoLibrary();
            Assert.Equal(("srv2", "lib2", SqlAuthenticationType.SqlAuthentication, "user", "secret"),
                (library.ServerPath, library.DatabaseName, library.AuthenticationType, library.UserName, library.Password));

            // Server and database are taken from Data Source and Initial Catalog, and the
            // connection string is kept exactly as given.
            Assert.True(Api.ChangeLibraryWithConnectionString("Data Source=srv3;Initial Catalog=lib3;Integrated Security=True"));
            library = Api.GetActiveQuadatoLibrary();
            Assert.Equal(("srv3", "lib3", "Data Source=srv3;Initial Catalog=lib3;Integrated Security=True"), (library.ServerPath, library.DatabaseName, library.ConnectionString));
            // An empty connection string is refused with false.
            Assert.False(Api.ChangeLibraryWithConnectionString(""));
        }

        [Fact]
        public void AnActionOfAPartSwitchesToItsLibraryForTheCallAndBackAfterwards()
        {
            string exportDir = Directory.CreateDirectory(Path.Combine(_programFiles, "export")).FullName;
            // The home library uses SQL credentials, which is why the restore message below names
            // the user.
            Api.ChangeLibrary("home", "lib", "user", "secret");
            var other = new LibraryConnection { ServerPath = "other", DatabaseName = "parts", AuthenticationType = SqlAuthenticationType.SqlWindowsAuthentication };

            // Passing a library connection makes the bridge switch to that library for this one
            // call and switch back afterwards; both steps are logged.
            Assert.True(Api.GetStepOfAPart("P-1", "1", exportDir, "part", other));

            Assert.Contains("Trying to change QUADATO library to other.parts with Windows authentication.", Log);
            Assert.Contains("Changing QUADATO library back to home.lib using username user.", Log);
            var library = Api.GetActiveQuadatoLibrary();
            Assert.Equal(("home", "lib", "user"), (library.ServerPath, library.DatabaseName, library.UserName));
            // The export writes the given file name plus .stp, and its PRODUCT entry holds the
            // part number and version separated by a space.
            Assert.Contains("PRODUCT('P-1 1'", File.ReadAllText(Path.Combine(exportDir, "part.stp")));

            // with SQL authentication the credentials go along; a library given by connection string is restored by it
            Api.ChangeLibraryWithConnectionString("Data Source=home;Initial Catalog=lib;User ID=u;Password=p");
            other = new LibraryConnection { ServerPath = "other", DatabaseName = "parts", AuthenticationType = SqlAuthenticationType.SqlAuthentication, UserName = "u2", Password = "p2" };
            Assert.True(Api.GetStepOfAPart("P-1", "1", exportDir, "part", other));
            Assert.Contains("Trying to change QUADATO library to other.parts with username u2.", Log);
            Assert.Contains("Changing QUADATO library back to home.lib using connection string.", Log);
            // The connection string comes back unchanged, not rebuilt from its parts.
            Assert.Equal("Data Source=home;Initial Catalog=lib;User ID=u;Password=p", Api.GetActiveQuadatoLibrary().ConnectionString);
        }

        [Fact]
        public void ReadsMacrosAndExportsStepsUnlessAFolderOrThePlatformIsMissing()
        {
            string macro = Path.Combine(_programFiles, "X1.ema");
            File.WriteAllText(macro, "macro");
            // The macro's name is the file name without its extension.
            Assert.Equal("X1", Api.ReadQuadatoMacro("P-1", "1", macro, null).Name);
            Assert.Equal("X1", Api.GetLocalConnectionPoints(macro).Name);
            Assert.Null(Api.GetLocalConnectionPoints(macro + ".missing"));

            // without a macro path, the part's macro is the file named by its part number in the installation's Macros folder
            string macros = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(_binPath), "Macros")).FullName;
            File.WriteAllText(Path.Combine(macros, "HSG-3F.ema"), "macro");
            Assert.Equal("HSG-3F", Api.ReadQuadatoMacro("HSG-3F", "1", null, null).Name);
            Assert.Null(Api.ReadQuadatoMacro("HSG-4F", "1", null, null));
            Assert.Contains("The part 'HSG-4F' has no macro", Log);

            string exportDir = Directory.CreateDirectory(Path.Combine(_programFiles, "steps")).FullName;
            // An export folder that does not exist yields false and is logged.
            Assert.False(Api.GetStepOfAPart("P-1", "1", Path.Combine(exportDir, "missing"), "part", null));
            Assert.Contains("does not exist", Log);

            // each function's STEP file names its part; an id that the project does not hold gets none
            var steps = Api.GetEnclosureSteps(HpdexTestProject.Create(), "space", new[] { "17/10", "17/999", "17/20" }, exportDir, true);
            // The result is keyed by function id in input order, with the unknown id left out.
            Assert.Equal(new[] { "17/10", "17/20" }, steps.Keys.ToArray());
            Assert.Contains("PRODUCT('CON-3P'", File.ReadAllText(steps["17/10"].Single()));
            Assert.Contains("PRODUCT('CABLE-2X0.5'", File.ReadAllText(steps["17/20"].Single()));
            Assert.Contains("exporting function 17/999 to STEP file has failed", Log);

            // Pointing ProgramFiles at a folder that does not exist leaves no installation to
            // find; Dispose restores the real value afterwards.
            Environment.SetEnvironmentVariable("ProgramFiles", Path.Combine(_programFiles, "none"));
            Assert.False(Api.IsP8Available);
            // Although the bridge's bin path is still set, the test expects each of these calls to
            // fail once no installation is found.
            Assert.False(Api.GetStepOfAPart("P-1", "1", exportDir, "part", null));
            Assert.Null(Api.GetLocalConnectionPoints(_binPath));
            Assert.Null(Api.ReadQuadatoMacro("P-1", "1", _binPath, null));
        }

        [Fact]
        public void TellsThePlatformFacts()
        {
            Assert.True(Api.IsP8Available);
            Assert.True(Api.IsConnected);
            // A bin path that does not exist disconnects the bridge, and the path map is then
            // empty.
            Api.SetQuadatoBinPath(Path.Combine(_programFiles, "missing"));
            Assert.False(Api.IsConnected);
            Assert.Empty(Api.GetPathMap());
            Api.SetQuadatoBinPath(_binPath);

            var pathMap = Api.GetPathMap();
            Assert.Equal(_binPath, pathMap["$(BIN)"]);

            // An enum is looked up by name and yields value and name pairs; an unknown name gives
            // an empty result instead of an error.
            var categories = Api.GetEnumValuesAndNames("DocumentType");
            Assert.Contains(Tuple.Create(1, "Circuit"), categories);
            Assert.Empty(Api.GetEnumValuesAndNames("NoSuchEnum"));

            string tempDir = PlatformBridgeApi.GetTempDirWithinTempDir();
            Assert.True(Directory.Exists(tempDir));
            // The directory is created directly inside GetTempDir.
            Assert.Equal(PlatformBridgeApi.GetTempDir(), Path.GetDirectoryName(tempDir));
        }

        [Fact]
        public void FindsOnlySupportedInstallations()
        {
            // The constructor's installation is removed so only the folders made below count.
            Directory.Delete(Path.Combine(_programFiles, "QUADATO"), true);
            CreateInstallation("Electric P8", "2.10.0");
            CreateInstallation("Pro Panel", "2.8.9");
            // Neither of these two version folders is accepted, so no platform is found.
            Assert.False(Api.IsP8Available);

            CreateInstallation("Pro Panel", "2.9.1");
            CreateInstallation("Electric P8", "2.9.0");
            CreateInstallation("Electric P8", "2.9.5");
            Assert.True(Api.IsP8Available);
            // Bin paths come back grouped by variant and newest version first; for example
            // ...\2.9.5\Bin becomes "variant/2.9.5" by taking the version folder and its parent.
            Assert.Equal(new[] { "Electric P8/2.9.5", "Electric P8/2.9.0", "Pro Panel/2.9.1" },
                PlatformUtils.GetQuadatoBinPaths().Select(p => Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(p))) + "/" + Path.GetFileName(Path.GetDirectoryName(p))));
        }


        private string Log
        {
            get
            {
                // The listener may buffer, so it is flushed before the writer's text is read.
                _listener.Flush();
                return _log.ToString();
            }
        }
    }
}
