/*
 * Loads the .hpdex file named first on the command line, prints its adapted lines as an indented
 * tree and builds a PXF document for its function and connection lines. The PXF goes to the file
 * named by a second argument, or to the console when there is none. Main runs the steps in order,
 * PrintTree recurses over child lines, and ExportPxf gathers the converter items of all lines into
 * one PxfRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QUADATO.Harness.PlatformCore.DataModels;
using QUADATO.Harness.PlatformCore.DataModels.Extensions;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.ProjectProperties;
using QUADATO.Harness.PlatformCore.Pxf;
using QUADATO.Harness.PlatformCore.XmlElements;

namespace ImportHpdex
{
    /// <summary>
    /// Imports a P8 project from an .hpdex exchange file, prints the lines of its import data model as a tree
    /// and writes the PXF export of its function and connection lines.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit code 2 means a wrong argument count, 1 a failed import and 0 success.
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: ImportHpdex.exe <file.hpdex> [pxf output file]");
                return 2;
            }

            var project = new P8ImportParser().LoadPlatformProjectData(args[0]);
            if (project == null)
            {
                Console.Error.WriteLine("Cannot import " + args[0] + ": it must be an existing gzip file with the extension .hpdex.");
                return 1;
            }

            // Materialized once because the list is walked twice, once for the tree roots and once
            // for the export filter.
            var lines = new DataModelAdaptor().Adapt(project.GetAllSupportedFunctionsAndConnections()).ToList();
            // Lines without a parent are printed as roots, and PrintTree reaches every other line
            // through their children.
            foreach (var root in lines.Where(line => line.GetParentLine() == null))
            {
                PrintTree(root, 0);
            }

            var pxf = ExportPxf(lines.Where(line => line is FunctionLine || line is ConnectionLine).Cast<ObjectLine>());
            if (args.Length == 2)
            {
                pxf.Save(args[1]);
                Console.WriteLine("PXF written to " + args[1]);
            }
            else
            {
                Console.WriteLine(pxf);
            }
            return 0;
        }

        private static void PrintTree(BaseLine line, int level)
        {
            // Indents two spaces per level, so a root's grandchild at level 2 starts after four
            // spaces.
            Console.WriteLine(new string(' ', 2 * level) + line.GetName() + " (" + line.ImportType + ")");
            foreach (var child in line.GetChildrenLines())
            {
                PrintTree(child, level + 1);
            }
        }

        private static XDocument ExportPxf(IEnumerable<ObjectLine> lines)
        {
            var root = new PxfRoot();
            var items = lines.SelectMany(line => line.GetPxfConverter().ExportPxfItems()).Where(item => item != null).ToList();

            // The config element is added before any item. Its definitions come from the distinct
            // attribute names of all items in ordinal order, so keys b, A, b give A then b, and
            // the order does not depend on item order.
            root.AddElement(root.Config);
            foreach (var name in items.SelectMany(item => item.Attributes.Keys).Distinct().OrderBy(name => name, StringComparer.Ordinal))
            {
                root.Config.AddDefinition(P8PropertyIds.GetP8PropertyByName(name));
            }
            items.ForEach(root.AddElement);

            return PXFExportImport.EncodeDocument(new XDocument(root.ToXElement()));
        }
    }
}
