/*
 * Builds the scan-setting panel for one device. Load turns the device's scan capability and a
 * default ScanParam into a display capability and a validated default setting, then
 * ApplyAdvancedSetting makes that the current setting and rebuilds the rows. The rows hold the
 * user's choices for paper size, colour, resolution and duplex, and CurrentSetting holds
 * everything else. SyncCurrentSetting copies the row choices into CurrentSetting before the
 * advanced dialog opens and before GetScanParam merges the result over the defaults. Until Load
 * runs, capability and defaultSetting are empty objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン設定パネル: デバイスでできる原稿サイズ、カラー、解像度、両面の選択と、詳細スキャン設定
    /// </summary>
    public class ScanParametersPanelViewModel : MvxViewModel, IAdvancedScanSettingDialogListener
    {
        /// <summary>
        /// パネルをどこで使うか
        /// </summary>
        public enum ScanSettingMode
        {
            /// <summary> プリセットの設定 </summary>
            PresetMode,
            /// <summary> ワークフロー設定の詳細設定 </summary>
            AdvancedSetting_WorkflowSetting,
            /// <summary> 別のワークフロー設定の詳細設定 </summary>
            AdvancedSetting_AnotherWorkflowSetting,
        }

        /// <summary>
        /// Starts as an empty list so that bindings and SyncCurrentSetting have something to
        /// iterate before Load runs.
        /// </summary>
        private IList<SettingDisplayObject> parameterListItemsSource = new List<SettingDisplayObject>();
        private UIScanDisplayCapability capability = new UIScanDisplayCapability();
        /// <summary>
        /// Raw capability, used for validation in Load and for GetScanParam; the display capability
        /// above only feeds the rows and the advanced dialog.
        /// </summary>
        private UIScanCapability scanCapability = new UIScanCapability();
        /// <summary>
        /// Validated defaults from Load; they are passed to the advanced dialog alongside the
        /// current values.
        /// </summary>
        private UIScanDisplaySetting defaultSetting = new UIScanDisplaySetting();
        /// <summary>
        /// Stays false until Load finishes, so the settings are hidden while the device's
        /// capability is still unknown.
        /// </summary>
        private bool scanUiSettingsVisibility;

        /// <summary>スキャンするデバイス</summary>
        public DeviceInfoCapability DeviceInfoCapability { get; set; }

        /// <summary>アプリの名前</summary>
        public string AppName => Mvx.Resolve<IDisplayStringService>().GetString("APP_APPLICATION_NAME");

        /// <summary>設定を出すか (デバイスのスキャンの機能がわかってから)</summary>
        public bool ScanUiSettingsVisibility
        {
            get => scanUiSettingsVisibility;
            private set => SetProperty(ref scanUiSettingsVisibility, value);
        }

        /// <summary>選べる設定項目</summary>
        public IList<SettingDisplayObject> ParameterListItemsSource
        {
            get => parameterListItemsSource;
            private set => SetProperty(ref parameterListItemsSource, value);
        }

        /// <summary>今の設定 (詳細スキャン設定で変える)</summary>
        public UIScanDisplaySetting CurrentSetting { get; private set; } = new UIScanDisplaySetting();

        /// <summary>詳細スキャン設定のダイアログを開く</summary>
        public IMvxCommand AdvancedSettingCommand => new MvxCommand(() =>
        {
            // Row choices are copied first so the dialog opens with what the user just picked, not
            // with the last applied value.
            SyncCurrentSetting();
            // CurrentSetting itself is not handed over: the dialog gets a new UIScanDisplaySetting
            // built from it, together with the display capability and the validated defaults.
            Mvx.Resolve<IAdvancedScanSettingDialogService>().Show(this, capability, new UIScanDisplaySetting(CurrentSetting), defaultSetting, this,
                PresetSettingType.None, AdvancedScanSettingCategory.BasicScan, ScanMode.Others);
        });

        /// <summary>
        /// デバイスのスキャンの機能と既定のスキャン設定から、選べる設定項目を並べる
        /// </summary>
        public void Load(DeviceInfoCapability deviceInfo, ScanCapability scanCapability, ScanParam defaultScanParam)
        {
            DeviceInfoCapability = deviceInfo;
            capability = UIScanDisplayCapability.CreateUIScanDisplayCapability(scanCapability, deviceInfo, false);
            this.scanCapability = UIScanCapability.CreateUIScanCapability(scanCapability);
            // The default ScanParam is checked against the device's raw capability before it
            // becomes a display setting, so this line has to run after scanCapability is assigned
            // above.
            defaultSetting = Mvx.Resolve<IScanDisplaySettingGenerateService>().Generate(new ScanSettingValidator().Validate(defaultScanParam, this.scanCapability));
            // capability must already be set at this point, because ApplyAdvancedSetting rebuilds
            // the rows from it.
            ApplyAdvancedSetting(defaultSetting);
            // The panel is shown only after the rows exist, so it never appears with an empty
            // list.
            ScanUiSettingsVisibility = true;
        }

        /// <summary>
        /// 詳細スキャン設定で保存した設定を今の設定にし、設定項目を並べ直す
        /// </summary>
        public void ApplyAdvancedSetting(UIScanSetting setting)
        {
            // The incoming setting is converted to a display setting and replaces CurrentSetting
            // outright, so any row choice not yet synced is discarded.
            CurrentSetting = Mvx.Resolve<IScanDisplaySettingGenerateService>().Generate(setting);
            // Assigning a new list raises a property change, and that is how the view learns about
            // the new rows.
            ParameterListItemsSource = CreateSettingRows(capability, CurrentSetting);
        }

        /// <summary>
        /// デバイスが選べる設定項目 (原稿サイズ、カラー、解像度、両面) を、設定の値を選んだ行にする
        /// </summary>
        public static IList<SettingDisplayObject> CreateSettingRows(UIScanDisplayCapability capability, UIScanDisplaySetting setting)
        {
            var displayNameService = Mvx.Resolve<IDisplayNameService>();
            var localizeService = Mvx.Resolve<ILocalizeService>();
            // A row is made only for the setting types the filtering service keeps for this
            // capability, in the order it returns them. An empty result gives an empty list.
            return Mvx.Resolve<ISettingTypeFilteringService>().Filtering(capability).Select(settingType =>
            {
                switch (settingType)
                {
                    case SettingType.SCAN_PAPER_SIZE:
                        // Paper sizes need the localize service to be named, unlike the other
                        // lists.
                        return SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.UIDocumentSizeList, setting.UIDocumentSize, size => displayNameService.Get(size, localizeService));
                    case SettingType.SCAN_COLOR_TYPE:
                        return SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.ScanColorTypeList, setting.ScanColorType, displayNameService.Get);
                    case SettingType.SCAN_RESOLUTION:
                        return SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.ResolutionList, setting.Resolution, displayNameService.Get);
                    default:
                        // Every type other than the three above lands here and is treated as
                        // duplex.
                        return SettingDisplayObject.Create(settingType, displayNameService.Get(settingType), capability.DuplexList, setting.Duplex, displayNameService.Get);
                }
            }).ToList();
        }

        /// <summary>
        /// スキャンの設定: 既定の設定に、今の設定 (選んだ原稿サイズ、カラー、解像度、両面と詳細スキャン設定) のすべてを入れたもの
        /// </summary>
        public ScanParam GetScanParam(ScanParam defaultScanParam)
        {
            // Without this sync, choices made in the rows since the last Load or
            // ApplyAdvancedSetting would be lost.
            SyncCurrentSetting();
            // The builder starts from the caller's defaults. The current setting's parameters,
            // produced against the raw capability, are merged on top of them.
            return ScanParam.CreateBuilder(defaultScanParam).MergeFrom(CurrentSetting.GetScanParam(scanCapability, PresetSettingType.None)).Build();
        }

        /// <summary> 選んだ値を今の設定に写す </summary>
        private void SyncCurrentSetting()
        {
            CopySelectedValues(ParameterListItemsSource, CurrentSetting);
        }

        /// <summary> 行で選んだ値を設定に写す </summary>
        public static void CopySelectedValues(IEnumerable<SettingDisplayObject> rows, UIScanDisplaySetting setting)
        {
            // Rows with nothing selected are skipped, which leaves that field of the setting as it
            // was. The setting is changed in place.
            foreach (var row in rows.Where(s => s.SelectedParameter != null))
            {
                // Value is cast by SettingType below, so a row's values must be of the type its
                // list was built from in CreateSettingRows.
                var value = row.SelectedParameter.Value;
                switch (row.SettingType)
                {
                    case SettingType.SCAN_PAPER_SIZE:
                        setting.UIDocumentSize = (UIDocumentSize)value;
                        break;
                    case SettingType.SCAN_COLOR_TYPE:
                        setting.ScanColorType = (ScanColorType)value;
                        break;
                    case SettingType.SCAN_RESOLUTION:
                        setting.Resolution = (Resolution)value;
                        break;
                    default:
                        // Matches the default branch of CreateSettingRows: any other type is read
                        // as duplex.
                        setting.Duplex = (Duplex)value;
                        break;
                }
            }
        }
    }
}
