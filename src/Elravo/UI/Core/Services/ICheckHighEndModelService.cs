/*
 * Declares a single call with no arguments and no return value, so its effect shows only in the
 * stored device data.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 保存されているデバイスが上位機種かを確かめ、記録し直す
    /// </summary>
    public interface ICheckHighEndModelService
    {
        void CheckHighEndModel();
    }
}
