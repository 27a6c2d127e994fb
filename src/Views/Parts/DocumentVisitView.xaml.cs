/*
 * Code-behind for a user control whose list box scrolls back to its first item whenever a binding
 * update changes that first item. The previous first item is kept in a field and compared with
 * Equals, so an update that leaves the first item unchanged keeps the current scroll position.
 * When an update leaves the list empty, a check is queued on the dispatcher to run after the
 * current update. If the list box still has focus and the grid holding textBlock is visible, focus
 * moves to textBlock.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// DocumentVisitView.xaml の相互作用ロジック
    /// </summary>
    public partial class DocumentVisitView : UserControl
    {
        #region メンバー変数
        /// <summary>
        /// 文書を指定するリストボックスの先頭のアイテム
        /// </summary>
        private object preFirstItem = null;
        #endregion // メンバー変数

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DocumentVisitView()
        {
            // Loads the XAML layout, including the listBox and textBlock fields that the handler
            // uses.
            InitializeComponent();
        }
        #endregion // コンストラクタ

        #region イベントハンドラー
        /// <summary>
        /// ListBoxがターゲットとなっている双方向バインドで、ソース側（リスナー側）のプロパティが更新された際に発生します。
        /// </summary>
        /// <param name="sender">ListBoxがターゲットとなっている双方向バインドで、ソース側（リスナー側）のプロパティは「ListBox.Item」になる。</param>
        /// <param name="e">イベント引数</param>
        private void ListBox_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // 項目が存在し、数が1つ以上で、先頭の項目が前回の先頭の項目と異なる場合
            if (listBox.Items != null
             && listBox.Items.Count > 0
             && !listBox.Items[0].Equals(preFirstItem))
            {
                // 前回の先頭の項目に設定
                preFirstItem = listBox.Items[0];
                // 項目が表示されるようにスクロール
                listBox.ScrollIntoView(listBox.Items[0]);
            }// if

            // 項目が存在しない場合
            if (listBox.Items == null || listBox.Items.Count == 0)
            {
                // ~ 注意 ~

                // [説明]
                // UIとの整合性をとるため、メインスレッドで処理を実行します。

                // ディスパッチャのキューに新しい操作を追加し、指定したメソッドを非同期に実行します。
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    // リストボックスにフォーカスが当たり
                    // テキストボックスの親（グリッド）が表示状態の場合
                    if (listBox.IsFocused && (textBlock.Parent as Grid).Visibility == Visibility.Visible)
                    {
                        // テキストボックスがフォーカスを取得
                        textBlock.Focus();
                    }// if
                }));
            }// if
        }
        #endregion // イベントハンドラー
    }
}
