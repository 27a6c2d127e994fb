/*
 * Tracks the progress of linking a device to an account, for the view to bind to. OnNext advances
 * the step count, and OnFailed and OnCompleted set flags that are never cleared. The setters are
 * private, so only these three methods change the state, and each change raises a notification.
 */
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスとアカウントを結び付ける進み具合
    /// </summary>
    public class BocBolLinkProgressViewModel : MvxViewModel
    {
        private int step;
        private bool isFailed;
        private bool isCompleted;

        /// <summary> 終わった段階の数 </summary>
        public int Step
        {
            get { return step; }
            private set { SetProperty(ref step, value); }
        }

        /// <summary> 失敗した </summary>
        public bool IsFailed
        {
            get { return isFailed; }
            private set { SetProperty(ref isFailed, value); }
        }

        /// <summary> すべて終わった </summary>
        public bool IsCompleted
        {
            get { return isCompleted; }
            private set { SetProperty(ref isCompleted, value); }
        }

        /// <summary> 次の段階に進んだ </summary>
        public void OnNext()
        {
            // The increment goes through the private setter, so the view is notified of the new
            // count.
            Step++;
        }

        public void OnFailed()
        {
            IsFailed = true;
        }

        public void OnCompleted()
        {
            IsCompleted = true;
        }
    }
}
