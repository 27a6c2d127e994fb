/*
 * Gives lists of scan output file types: the full set, the full set narrowed by what a device can
 * do, or a set picked by push-scan key type. Every call builds a new list, so a caller can change
 * what it gets back without touching later results.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Wpf.Services
{
    public class ScanFileTypeService : IScanFileTypeService
    {
        public List<FileType> GetScanFileTypeList()
        {
            return GetFullList();
        }

        /// <summary>
        /// The full list always contains Pptx, so the result depends only on the capability:
        /// without ScanAdvancedFunction.Ppt the caller gets the other seven types, otherwise all
        /// eight.
        /// </summary>
        public List<FileType> GetScanFileTypeList(ScanCapability scanCapability)
        {
            List<FileType> scanFileTypeList = GetScanFileTypeList();

            if (scanFileTypeList.Contains(FileType.Pptx) && !scanCapability.AdvancedFunctionsList.Contains(ScanAdvancedFunction.Ppt))
            {
                scanFileTypeList.Remove(FileType.Pptx);
            }
            return scanFileTypeList;
        }

        /// <summary>
        /// Scan and Protocol keys get all eight types, Image gets the six-entry list, and Pdf or
        /// any other value gets Pdf, SecurePdf and Xps.
        /// </summary>
        public List<FileType> GetScanFileTypeList(PushScanSettingInfo.Types.ScanKeyType scanKeyType)
        {
            switch (scanKeyType)
            {
                case PushScanSettingInfo.Types.ScanKeyType.Scan:
                case PushScanSettingInfo.Types.ScanKeyType.Protocol:
                    return GetFullList();
                case PushScanSettingInfo.Types.ScanKeyType.Image:
                    return GetImageList();
                case PushScanSettingInfo.Types.ScanKeyType.Pdf:
                default:
                    return new List<FileType>
                    {
                        FileType.Pdf,
                        FileType.SecurePdf,
                        FileType.Xps,
                    };
            }
        }

        /// <summary>
        /// The order here is the order callers receive; the narrowing overload removes Pptx and
        /// keeps the rest in place.
        /// </summary>
        private List<FileType> GetFullList()
        {
            return new List<FileType>
            {
                FileType.Jpeg,
                FileType.Pdf,
                FileType.Pptx,
                FileType.Png,
                FileType.Tiff,
                FileType.SecurePdf,
                FileType.MsExcel,
                FileType.Xps,
            };
        }

        /// <summary>
        /// Six entries, the same types as the full list without SecurePdf and Xps, in a different
        /// order.
        /// </summary>
        private List<FileType> GetImageList()
        {
            return new List<FileType>
            {
                FileType.Jpeg,
                FileType.Png,
                FileType.Tiff,
                FileType.MsExcel,
                FileType.Pdf,
                FileType.Pptx,
            };
        }
    }
}
