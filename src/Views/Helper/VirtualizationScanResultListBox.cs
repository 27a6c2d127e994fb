namespace Elravo.UI.Wpf.Views.Helper
{
    /// <summary>
    ///スキャン結果リストボックスのヘルパークラス
    /// </summary>
    public class VirtualizationScanResultListBox : VirtualizationListBox
    {
        /// <summary>
        /// 仮想化用デコード幅取得プロパティ
        /// </summary>
        protected override int DecodePixelWidth { get => 700; }
    }
}
