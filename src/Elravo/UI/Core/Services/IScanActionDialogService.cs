/*
 * Declares the post-scan action dialog. Show takes the caller as listener, the chosen ScanAction
 * and the scanned data, and GetListener returns that listener. The listener interface declares no
 * members.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャン後の動作のダイアログの結果を受け取る
    /// </summary>
    public interface IScanActionDialogListener
    {
    }

    /// <summary>
    /// スキャン後の動作(保存、アプリで開く、メール、クラウド、...)のダイアログ
    /// </summary>
    public interface IScanActionDialogService
    {
        void Show(IScanActionDialogListener listener, ScanAction scanAction, ScannedData scannedData);

        void Dismiss();

        IScanActionDialogListener GetListener();
    }
}
