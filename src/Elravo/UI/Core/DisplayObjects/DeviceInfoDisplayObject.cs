namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// デバイス情報の表示情報
    /// </summary>
    public class DeviceInfoDisplayObject
    {
        /// <summary> 設置場所 </summary>
        public string Location { get; set; }
    }
}
