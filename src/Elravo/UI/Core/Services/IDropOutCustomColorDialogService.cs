/*
 * Declares a colour-choice dialog: ShowDialog takes the current DropOutCustomColor and a listener,
 * and the listener's ColorSelected receives the chosen colour.
 */
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 除去する色を選ぶダイアログ
    /// </summary>
    public interface IDropOutCustomColorDialogService
    {
        void ShowDialog(DropOutCustomColor color, IDropOutCustomColorDialogServiceListener listener);
        void Dismiss();
    }

    /// <summary>
    /// 除去する色を選ぶダイアログを出した側
    /// </summary>
    public interface IDropOutCustomColorDialogServiceListener
    {
        void ColorSelected(DropOutCustomColor color);
    }
}
