/*
 * Lists the dialog kinds; their declared order fixes the implicit values 0 to 3.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ダイアログの種類
    /// </summary>
    public enum DialogType
    {
        Setting,
        MachineSetting,
        Destination,
        SaveAsMenu,
    }
}
