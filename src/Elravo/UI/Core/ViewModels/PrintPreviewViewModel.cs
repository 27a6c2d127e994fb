using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷プレビュー画面
    /// </summary>
    public class PrintPreviewViewModel : MvxViewModel
    {
        private int column = 1;

        /// <summary>プレビューを並べる列数</summary>
        public int Column
        {
            get => column;
            set => SetProperty(ref column, value);
        }
    }
}
