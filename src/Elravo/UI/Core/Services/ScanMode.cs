/*
 * Kinds of scan used to choose which settings screens appear, and kinds of preset setting. The
 * first member of each enum, Invalid and None, is the zero default.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャンの種類 (設定画面の出し分けに使う)
    /// </summary>
    public enum ScanMode
    {
        Invalid,
        SCAN_TYPE_SCAN,
        BasicScan,
        PushScan,
        LocalOperation,
        NoCaptureScan,
        Others,
        Workflow,
        LoadedAnotherWorkflow,
        FirmDefinedSetting,
    }

    /// <summary>
    /// プリセット設定の種類
    /// </summary>
    public enum PresetSettingType
    {
        None,
        Photo,
        Document,
        AfterPreset,
        CurrentInSettings,
    }
}
