using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 名前が使えるかの確認
    /// </summary>
    public interface INameValidationService
    {
        /// <summary> ファイル名のエラー(使えれば None) </summary>
        FileNameError ValidateFileName(string name, Func<char[]> additionalInvalidChars = null, bool shouldConvertMacro = false);
    }
}
