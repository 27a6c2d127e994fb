namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定の選択肢 (デバイスのスキャン能力から作る)
    /// </summary>
    public class UIScanDisplayCapability
    {
        /// <summary> 重送検知ができる </summary>
        public bool CanMultiFeedDetection { get; set; }

        /// <summary> キャリアシートができる </summary>
        public bool CanCarrieSheet { get; set; }

        /// <summary> ADFでのプラスチックカードができる </summary>
        public bool CanADFPlasticCard { get; set; }

        /// <summary> カードスロットでのプラスチックカードができる </summary>
        public bool CanCardSlotPlasticCard { get; set; }

        /// <summary> 連続スキャンができる </summary>
        public bool CanContinuousScan { get; set; }

        /// <summary> ADFでの600dpiプラスチックカードができる </summary>
        public bool CanADF600DPIPlasticCard { get; set; }

        /// <summary> 文字の太字化ができる </summary>
        public bool CanThickText { get; set; }

        /// <summary> ドット文字の補正ができる </summary>
        public bool CanDotTextCombine { get; set; }

        /// <summary> ノイズ除去ができる </summary>
        public bool CanNoiseReduction { get; set; }

        /// <summary> 罫線除去ができる </summary>
        public bool CanRuledLineRemoval { get; set; }
    }
}
