using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// ファイル名のマクロの説明
    /// </summary>
    public class MacroHelpService : IMacroHelpService
    {
    }
}
