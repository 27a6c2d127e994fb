/*
 * Places each unselect button over the upper-right corner of its photo when the button becomes
 * visible. The handler takes the nearest Grid ancestor and, inside it, the Image whose name is
 * Image in any letter case. It then sets the button's top and right margins from the size
 * difference between grid and image, because the displayed photos vary in size.
 */
using Elravo.UI.Wpf.Views.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// SelectPhotoPoolView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectPhotoPoolView : UserControl
    {
        public SelectPhotoPoolView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示状態が変わったときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void unselectButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var unselectButton = sender as Button;

            //非表示時は調整しない
            if (unselectButton.Visibility != Visibility.Visible) return;

            var parts = FindParts(unselectButton);

            AdjustUnselectButtonPosition(unselectButton, parts.Item1, parts.Item2);
        }

        /// <summary>
        /// 部品を探索して返します。
        /// </summary>
        /// <param name="unselectButton">解除ボタン</param>
        /// <returns>親グリッドと画像</returns>
        private Tuple<Grid, Image> FindParts(Button unselectButton)
        {
            var ancestorGrid = unselectButton.FindVisualAncestor<Grid>();

            // The name match ignores case, so an element named image or IMAGE is also found.
            var image = ancestorGrid.Descendants<Image>().Where(i => string.Equals(i.Name, "Image", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            return new Tuple<Grid, Image>(ancestorGrid, image);
        }

        /// <summary>
        /// 解除ボタンの位置を画像の位置に応じて調整する。
        /// </summary>
        /// <param name="unselectButton">解除ボタン</param>
        /// <param name="ancestorGrid">親要素</param>
        /// <param name="image">画像</param>
        private void AdjustUnselectButtonPosition(Button unselectButton, Grid ancestorGrid, Image image)
        {
            //表示する画像ファイルは大きさがまちまちになってしまう。
            //aは画像が左右に寄っている量（内側の余白込み）、bは画像が上下に寄っている量。
            double a = (ancestorGrid.ActualWidth - image.ActualWidth) / 2 - unselectButton.Width / 2 + 2; // +2はデザイナーで重ねて配置されていたボタンがちょっと中に入っているので、それに合わせる
            // Example: a 200×150 grid, a 160×120 image and a 20×20 button give a = 20 − 10 + 2 =
            // 12 and b = 15 − 10 + 2 = 7. The button uses its declared Width and Height, not its
            // rendered size.
            double b = (ancestorGrid.ActualHeight - image.ActualHeight) / 2 - unselectButton.Height / 2 + 2;

            //解除ボタンを画像から少しはみ出るように移動
            unselectButton.Margin = new Thickness(0, b, a, 0);
        }
    }
}
