/*
 * Builds the scan choices the screen shows from a device's scan capability, its device info, and
 * whether the scan was started from the device button. Color, resolution and duplex lists are
 * copied as given. Document sizes are wrapped as UIDocumentSize, with auto-detect put first when
 * the device supports it. Carrier sheet and continuous scan are turned off per model through
 * DeviceTableService.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定の選択肢 (デバイスのスキャン能力から作る)
    /// </summary>
    public class UIScanDisplayCapability
    {
        /// <summary> 原稿サイズ(自動検知ができれば先頭に自動検知) </summary>
        public IList<UIDocumentSize> UIDocumentSizeList { get; set; } = new List<UIDocumentSize>();

        public IList<ScanColorType> ScanColorTypeList { get; set; } = new List<ScanColorType>();

        public IList<Resolution> ResolutionList { get; set; } = new List<Resolution>();

        public IList<Duplex> DuplexList { get; set; } = new List<Duplex>();

        /// <summary> 重送検知ができる </summary>
        public bool CanMultiFeedDetection { get; set; }

        /// <summary> キャリアシートができる </summary>
        public bool CanCarrieSheet { get; set; }

        /// <summary> ADFでのプラスチックカードができる </summary>
        public bool CanADFPlasticCard { get; set; }

        /// <summary> カードスロットでのプラスチックカードができる </summary>
        public bool CanCardSlotPlasticCard { get; set; }

        /// <summary> 連続スキャンができる </summary>
        public bool CanContinuousScan { get; set; }

        /// <summary> ADFでの600dpiプラスチックカードができる </summary>
        public bool CanADF600DPIPlasticCard { get; set; }

        /// <summary> 文字の太字化ができる </summary>
        public bool CanThickText { get; set; }

        /// <summary> ドット文字の補正ができる </summary>
        public bool CanDotTextCombine { get; set; }

        /// <summary> ノイズ除去ができる </summary>
        public bool CanNoiseReduction { get; set; }

        /// <summary> 罫線除去ができる </summary>
        public bool CanRuledLineRemoval { get; set; }
    

        /// <summary>
        /// デバイスのスキャン能力から作る。キャリアシートと連続スキャンは、機種表で止められている機種では選ばせない。
        /// プッシュスキャン(デバイスのボタンから始めるスキャン)では、連続スキャンを選ばせない
        /// </summary>
        public static UIScanDisplayCapability CreateUIScanDisplayCapability(ScanCapability capability, DeviceInfoCapability deviceInfo, bool isPushScan)
        {
            var deviceTable = new DeviceTableService();
            // Select is deferred, so the standard sizes are wrapped only when ToList runs below.
            var documentSizes = capability.DocumentSizesList.Select(UIDocumentSize.CreateStandardSize);
            if (capability.CanAutoSizeDetection)
            {
                // Example: the sizes A4 and Letter with auto detection give auto-detect, A4,
                // Letter, in that order.
                documentSizes = new[] { UIDocumentSize.CreateAutoDetectionSize() }.Concat(documentSizes);
            }
            // Among the Can flags, the factory sets only carrier sheet and continuous scan; the
            // other Can flags stay false. A null deviceInfo passes a null model name to the table
            // checks. For a push scan the continuous scan check short-circuits, so the table is
            // not asked and the flag is false.
            return new UIScanDisplayCapability
            {
                UIDocumentSizeList = documentSizes.ToList(),
                ScanColorTypeList = capability.ScanColorTypesList.ToList(),
                ResolutionList = capability.ResolutionsList.ToList(),
                DuplexList = capability.DuplexesList.ToList(),
                CanCarrieSheet = !deviceTable.ShouldDisableCarrieSheetMode(deviceInfo?.ModelName),
                CanContinuousScan = !isPushScan && !deviceTable.ShouldDisableContinuousScan(deviceInfo?.ModelName),
            };
        }
    }
}
