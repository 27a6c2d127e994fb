/*
 * Declares starting an animation, checking whether it is showing, and setting an owner-home flag.
 */
namespace Elravo.UI.Wpf.Services
{
    public interface IMessageWithAnimationService
    {
        void StartAnimation();

        bool CheckIsShowing();

        void SetNeedSetOwnerHome(bool NeedSetOwnerHome);
    }
}
