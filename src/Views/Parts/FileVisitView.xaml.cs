/*
 * Code-behind for a user control whose list box scrolls to its first item after a binding update
 * only when that item differs, by Equals, from the first item remembered in a field. An update
 * that keeps the same first item therefore keeps the scroll position. Unlike the document view, an
 * empty list needs no extra focus handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// FileVisitView.xaml の相互作用ロジック
    /// </summary>
    public partial class FileVisitView : UserControl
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
        public FileVisitView()
        {
            // Loads the XAML layout, which supplies the listBox field that the handler uses.
            InitializeComponent();
        }
        #endregion //コンストラクタ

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
        }
        #endregion // イベントハンドラー
    }
}
