/*
 * Gives the file types a scan can be saved as. The three overloads take no argument, a device scan
 * capability, or a push scan key type, and each returns a List of FileType.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;
using FileType = Elravo.UI.Core.ValueObjects.FileType;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャンで保存できるファイル形式
    /// </summary>
    public interface IScanFileTypeService
    {
        List<FileType> GetScanFileTypeList();
        List<FileType> GetScanFileTypeList(ScanCapability scanCapability);
        List<FileType> GetScanFileTypeList(PushScanSettingInfo.Types.ScanKeyType scanKeyType);
    }
}
