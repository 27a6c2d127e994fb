/*
 * Carries whether enrollment in the member service succeeded, fixed at construction, for the
 * result view to show.
 */
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 会員サービスへの加入の結果
    /// </summary>
    public class BplusEnrollResultViewModel : MvxViewModel
    {
        public BplusEnrollResultViewModel(bool isEnrolled)
        {
            IsEnrolled = isEnrolled;
        }

        /// <summary> 加入した </summary>
        public bool IsEnrolled { get; }
    }
}
