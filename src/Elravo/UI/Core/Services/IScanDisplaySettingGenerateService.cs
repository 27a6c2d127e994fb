/*
 * Converts a scan setting into the display setting shown on screen with Generate, and converts it
 * back with GenerateBack.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャン設定と画面に出す設定値の変換
    /// </summary>
    public interface IScanDisplaySettingGenerateService
    {
        UIScanDisplaySetting Generate(UIScanSetting setting);

        UIScanSetting GenerateBack(UIScanDisplaySetting displaySetting);
    }
}
