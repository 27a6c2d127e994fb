/*
 * Lists file types where each alternate spelling is an alias with the same value, so Enum.Parse of
 * Pdf or PDF gives one member.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ファイルの種類。同じ種類の別の書き方は同じ値にする
    /// </summary>
    public enum FileType
    {
        Unknown,
        /// <summary>
        /// An alias does not advance the numbering: Unknown is 0, PNG is 1, and JPEG, which follows
        /// Png = PNG, is 2.
        /// </summary>
        PNG, Png = PNG,
        JPEG, Jpeg = JPEG,
        TIFF, Tiff = TIFF,
        BMP, Bmp = BMP, Bitmap = BMP,
        GIF,
        PDF, Pdf = PDF,
        PDFA, Pdfa = PDFA,
        SecurePdf,
        TXT, Txt = TXT, Text = TXT,
        RTF,
        XPS, Xps = XPS,
        DOC, MS_WORD = DOC,
        DOCX, OPENXML_DOCX = DOCX, MSWord = DOCX,
        XLS, VND_MS_EXCEL = XLS,
        XLSX, OPENXML_XLSX = XLSX, MsExcel = XLSX, MSExcel = XLSX,
        PPT, MS_POWER_POINT = PPT,
        PPTX, OPENXML_PPTX = PPTX, Pptx = PPTX, MSPowerPoint = PPTX,
        EXE,
        CSV,
        ANDROID_VCF,
        IOS_VCF,
    }
}
