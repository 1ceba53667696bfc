/*
 * Base for converters that turn one data-model line into exchange-file items: ExportPxfItems asks
 * the subclass for a single main item and wraps it as a sequence. Subclasses build their item and
 * call FillCommonAttributes to copy the build number, object id, designation, deletion flag and
 * function definition numbers from the line before adding their own attributes.
 */
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.PlatformCore.Interfaces;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.PlatformCore.XmlElements;

namespace QUADATO.Harness.PlatformCore.DataModels.Converters
{
    public abstract class BaseLineConverter<TLine> : IPxfConverter where TLine : ObjectLine
    {
        protected readonly TLine _line;

        protected BaseLineConverter(TLine line)
        {
            _line = line;
        }

        public IEnumerable<PxfItemBase> ExportPxfItems()
        {
            return ExportMainPxfItem().Enumerate();
        }

        protected abstract PxfItemBase ExportMainPxfItem();

        protected TLine GetLine() => _line;

        protected PxfItemBase FillCommonAttributes(PxfItemBase pxfItem)
        {
            TLine line = GetLine();
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.Build, line.BuildNumber);
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.P8Id, (string)line.FullObjectId);
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.FullDT, line.FullDt);
            // bool.ToString gives True or False, so lowering it writes true or false.
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.MarkedForDeletion, line.MarkedForDeletion.ToString().ToLower());
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.FunctionCategory, line.FunctionCategory.ToString());
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.FunctionGroup, line.FunctionGroup.ToString());
            pxfItem.AddAttribute(ProjectProperties.P8PropertyIds.FunctionId, line.FunctionId.ToString());
            // Returns the item it was given, so a caller may chain the call or ignore the result.
            return pxfItem;
        }
    }
}
