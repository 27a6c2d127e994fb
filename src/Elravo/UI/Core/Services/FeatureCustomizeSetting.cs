using System.Runtime.Serialization;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 機能カスタマイズ設定 (設定ファイルとレジストリから読み込む)
    /// </summary>
    [DataContract]
    public class FeatureCustomizeSetting
    {
        /// <summary>対応機種表に無い機種も選択できる</summary>
        [DataMember]
        public bool CanSelectAllDevice { get; set; }
    }
}
