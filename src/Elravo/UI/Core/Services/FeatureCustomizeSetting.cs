/*
 * Holds flags and values that change which features the app offers, marked as a DataContract so
 * that each DataMember property can be read back from a serialized form. The interface below
 * builds the object through a data store service. With DataContractSerializer, a member missing
 * from the input keeps its type default, so a bool reads false, the interval reads 0 and the two
 * environment strings read null.
 */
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

        /// <summary>既定の Web ページダイアログを閉じられる</summary>
        [DataMember]
        public bool CanCloseWebViewDefaultDialog { get; set; }

        /// <summary>Web ページダイアログの閉じるボタンを表示する</summary>
        [DataMember]
        public bool CanViewWebViewCloseButton { get; set; }

        /// <summary>サービスの紹介を出さない</summary>
        [DataMember]
        public bool DisableServiceReferrals { get; set; }

        /// <summary>B+ の紹介を出さない</summary>
        [DataMember]
        public bool DisableBplusReferrals { get; set; }

        /// <summary>パソコンの起動時に常駐させない</summary>
        [DataMember]
        public bool DisableResidentSetting { get; set; }

        /// <summary>新しいファームウェアの知らせを断ったあと、また知らせるまでの秒数</summary>
        [DataMember]
        public int FirmwareUpdateReconfirmIntervalSeconds { get; set; }

        /// <summary>サポートサーバーの環境(Prod, Qas, Dev。ないか読めなければ Prod)</summary>
        [DataMember]
        public string SSSConfig { get; set; }

        /// <summary>利用記録のサーバーの環境(Qas, Dev。ないかほかの値なら本番)</summary>
        [DataMember]
        public string BfirstConfig { get; set; }
    }

    /// <summary>
    /// 機能カスタマイズ設定の読み込み
    /// </summary>
    public interface IFeatureCustomizeSettingService
    {
        /// <summary>
        /// Takes the data store service as a parameter, so the caller chooses which store the
        /// setting is read from.
        /// </summary>
        FeatureCustomizeSetting LoadSetting(IDataStoreService service);
    }
}
