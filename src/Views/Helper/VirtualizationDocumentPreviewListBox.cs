namespace Elravo.UI.Wpf.Views.Helper
{
    /// <summary>
    /// 文書プレビューリストボックスのヘルパークラス
    /// </summary>
    public class VirtualizationDocumentPreviewListBox : VirtualizationListBox
    {
        /// <summary>
        /// 仮想化用デコード幅取得プロパティ
        /// </summary>
        protected override int DecodePixelWidth { get => 400; }
    }
}
