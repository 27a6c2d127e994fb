namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// Web ページの表示サイズ (ページのスクリプトが JSON で返す)
    /// </summary>
    public class WebPageSize
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
