/*
 * Shows one modal message dialog at a time. Its view model, its listener and an attention-getting
 * flash animation all reach it through shared fields. Show records the listener and the placement
 * choice, builds the window through CreateWindow (which picks an owner), and blocks on ShowDialog;
 * if showing throws, it logs the open windows, removes the owner and shows again. Dismiss closes
 * and forgets the window, CheckIsShowing reports whether it is visible, and StartAnimation flashes
 * the current window, so it needs a window from Show. SetNeedSetOwnerHome makes later dialogs use
 * the main window as their owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class MessageDialogService : IMessageDialogService, IMessageWithAnimationService
    {
        /// <summary>
        /// CreateWindow reads this field, so Show must set it before calling CreateWindow.
        /// </summary>
        private bool isShowCenterScreen = false;
        private IMessageDialogListener listener;
        private Window messageBox;
        /// <summary>
        /// When true, dialogs are owned by the main window instead of the active window.
        /// </summary>
        private bool needSetOwnerHome;

        public void Show(IMessageDialogListener listener, MessageDialogType type, string title, string message, List<MessageDialogButton> buttons, bool shouldShowSupportSiteButton = false, string url = "", Action dialogClosedAciton = null, bool shouldShowOpenButton = false, string openButtonTitle = "", Action openCommandAction = null, bool isShowCenterScreen = false, bool shouldShowWindowCloseButton = true)
        {
            try
            {
                // Order matters here: CreateWindow, called next, reads this field to choose the
                // startup location.
                this.isShowCenterScreen = isShowCenterScreen;
                this.listener = listener;
                messageBox = CreateWindow();
                // The view model receives this service, giving it access to GetListener and
                // Dismiss.
                messageBox.DataContext = new MessageDialogViewModel(this)
                {
                    MessageType = type,
                    Title = title,
                    Message = message,
                    Buttons = buttons,
                    ShouldShowSupportSiteButton = shouldShowSupportSiteButton,
                    Url = url,
                    DialogClosedAction = dialogClosedAciton,
                    ShouldShowOpenButton = shouldShowOpenButton,
                    OpenButtonTitle = openButtonTitle,
                    OpenCommandAction = openCommandAction,
                    ShouldShowWindowCloseButton = shouldShowWindowCloseButton,
                };
                // Blocks until the dialog closes. Dismiss sets messageBox to null, so the field
                // may be null once this returns.
                messageBox.ShowDialog();
            }
            catch (Exception ex)
            {
                // Records every open window's name, owner, active state and data context for the
                // log, to help identify which owner relationship failed.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Current Windows ");
                foreach (Window _window in Application.Current.Windows)
                {
                    sb.Append("Name : [" + _window.Name + "]  ");
                    sb.Append("Owner : [" + (_window.Owner?.Name ?? "No owner") + "]  ");
                    sb.Append($"{nameof(_window.IsActive)} : [{_window.IsActive}]  ");
                    sb.AppendLine($"{nameof(_window.DataContext)} : [{_window.DataContext}]  ");
                }

                LogOutput.LogWriteAsync(LogOutput.Event.ApplicationError, $"In Show {sb}", 8u).ConfigureAwait(false);
                LogOutput.LogWriteAsync(LogOutput.Event.FatalError, $"Exception in Show Dialog {ex.Message}[{messageBox?.Owner?.Name ?? "No Owner"}], {messageBox?.Owner?.IsActive}", 8u, null, new object[] { ex, messageBox, messageBox?.Owner }).ConfigureAwait(false);
                // It often raise an exception when owner is not set correctly. to avoid wrong owner host, Remove the ownership.
                messageBox.Owner = null;
                // This second attempt runs without an owner and is not guarded, so an exception
                // here reaches the caller.
                messageBox.ShowDialog();
            }
        }

        private Window CreateWindow()
        {
            var messageBox = new MessageDialogView();
            try
            {
                if (needSetOwnerHome == false)
                {
                    // The owner is chosen in this order: the active window, else the last open
                    // window that has a data context, else the main window. The new dialog cannot
                    // pick itself, because it is not yet active and its data context is set only
                    // after CreateWindow returns.
                    messageBox.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ??
                                       Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null) ??
                                       Application.Current.MainWindow;
                }
                else
                {
                    messageBox.Owner = Application.Current.MainWindow;
                }
                // Logged on every creation with the chosen owner's name, under the
                // ApplicationError event at level 1.
                LogOutput.LogWriteAsync(LogOutput.Event.ApplicationError, $"In CreateWindow : Owner is [{(messageBox)?.Owner?.Name ?? "No Owner"}]", 1u).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Reached when assigning the owner throws. The dialog is then left without an
                // owner, and the window list is logged.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Current Windows ");
                foreach (Window _window in Application.Current.Windows)
                {
                    sb.Append("Name : [" + _window.Name + "]  ");
                    sb.Append("Owner : [" + (_window.Owner?.Name ?? "No owner") + "]  ");
                    sb.Append($"{nameof(_window.IsActive)} : [{_window.IsActive}]  ");
                    sb.AppendLine($"{nameof(_window.DataContext)} : [{_window.DataContext}]  ");
                }

                LogOutput.LogWriteAsync(LogOutput.Event.ApplicationError, $"In CreateWindow {sb}", 8u).ConfigureAwait(false);
                // It often raise an exception when owner is not set correctly. to avoid wrong owner host, Remove the ownership.
                messageBox.Owner = null;
                LogOutput.LogWriteAsync(LogOutput.Event.FatalError, "Exception in CreateWindow by " + ex.Message, 8u, null, new object[] { ex, Application.Current.Windows }).ConfigureAwait(false);
            }
            // These settings apply on both paths. Show's isShowCenterScreen chooses between
            // centering on the screen and centering on the owner.
            messageBox.ShowInTaskbar = false;
            messageBox.WindowStartupLocation =
                isShowCenterScreen ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            return messageBox;
        }

        /// <summary>
        /// Returns the listener passed to the most recent Show call.
        /// </summary>
        public IMessageDialogListener GetListener()
        {
            return listener;
        }

        public void Dismiss()
        {
            // A second call does nothing, because the field is cleared after Close.
            if (messageBox != null)
            {
                messageBox.Close();
                messageBox = null;
            }
        }

        /// <summary>
        /// Flashes the dialog for about two seconds. Three brush colors swing between white and
        /// gray, the border thickness and the close-button enabled state toggle every 0.1 s, and
        /// Topmost is forced to true. The method reads messageBox, so it needs a dialog from Show
        /// that Dismiss has not yet cleared.
        /// </summary>
        public void StartAnimation()
        {
            // Create a Storyboard to hold the animations.
            List<string> propertyList = new List<string>();
            propertyList.Add("NonActiveGlowBrush");
            propertyList.Add("GlowBrush");
            propertyList.Add("TitleForeground");

            Storyboard storyboard = new Storyboard();
            // framesInSecond is the number of toggle keyframes (20) and oneFrameSpeed is the step
            // between them in seconds. Together they span 20 × 0.1 = 2 s.
            var framesInSecond = 20;
            var oneFrameSpeed = .1;
            // Each color animation lasts 0.1 s, doubled to 0.2 s by AutoReverse and repeated 10
            // times, so it totals 2 s. An active dialog fades white to gray and back; an inactive
            // one fades gray to white and back. FillBehavior.Stop restores the original color
            // afterwards.
            foreach (var property in propertyList)
            {
                // BackgroundColor Animation
                var colorAnimation = new ColorAnimation()
                {
                    From = messageBox.IsActive ? Colors.White : Colors.Gray,
                    To = messageBox.IsActive ? Colors.Gray : Colors.White,
                    Duration = new Duration(TimeSpan.FromSeconds(oneFrameSpeed)),
                    AutoReverse = true,
                    RepeatBehavior = new RepeatBehavior(10),
                    FillBehavior = FillBehavior.Stop
                };
                // This default is overwritten by the switch for each of the three listed names.
                PropertyPath colorAnimationPath = new PropertyPath("(NonActiveGlowBrush).(SolidColorBrush.Color)");
                switch (property)
                {
                    case "NonActiveGlowBrush":
                        colorAnimationPath = new PropertyPath("(NonActiveGlowBrush).(SolidColorBrush.Color)");
                        break;
                    case "GlowBrush":
                        colorAnimationPath = new PropertyPath("(GlowBrush).(SolidColorBrush.Color)");
                        break;
                    case "TitleForeground":
                        colorAnimationPath = new PropertyPath("(TitleForeground).(SolidColorBrush.Color)");
                        break;
                }
                // Each path names a brush property of the dialog window itself and animates that
                // brush's Color.
                Storyboard.SetTarget(colorAnimation, messageBox);
                Storyboard.SetTargetProperty(colorAnimation, colorAnimationPath);
                storyboard.Children.Add(colorAnimation);
            }

            // BorderThickness animation
            ObjectAnimationUsingKeyFrames borderThicknessAnimation = new ObjectAnimationUsingKeyFrames
            {
                BeginTime = TimeSpan.FromSeconds(0),
                FillBehavior = FillBehavior.Stop
            };

            // Keyframe i sits at i × 0.1 s. Frames with even i set a thickness of 0.5 and odd ones
            // set 0: i=0 gives 0.5 at 0 s, i=1 gives 0 at 0.1 s, and so on up to i=19 at 1.9 s.
            for (int i = 0; i < framesInSecond; i++)
            {
                borderThicknessAnimation.KeyFrames.Add(new DiscreteObjectKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(i * oneFrameSpeed)),
                    Value = new Thickness(((i + 1) % 2) == 0 ? 0 : .5)
                });
            }

            PropertyPath borderThicknessPath = new PropertyPath("BorderThickness");
            Storyboard.SetTarget(borderThicknessAnimation, messageBox);
            Storyboard.SetTargetProperty(borderThicknessAnimation, borderThicknessPath);
            storyboard.Children.Add(borderThicknessAnimation);

            // IsCloseButtonEnabled animation
            BooleanAnimationUsingKeyFrames isCloseButtonEnabledAnimation = new BooleanAnimationUsingKeyFrames
            {
                BeginTime = TimeSpan.FromSeconds(0),
                FillBehavior = FillBehavior.Stop
            };

            // Same cadence as the border. Frame i=0 sets the opposite of the window's IsActive
            // state as captured now, i=1 sets that state, and the two keep alternating.
            for (int i = 0; i < framesInSecond; i++)
            {
                isCloseButtonEnabledAnimation.KeyFrames.Add(new DiscreteBooleanKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(i * oneFrameSpeed)),
                    Value = ((i + 1) % 2) == 0 ? messageBox.IsActive : (!messageBox.IsActive)
                });
            }

            PropertyPath isCloseButtonEnabledPath = new PropertyPath("IsCloseButtonEnabled");
            Storyboard.SetTarget(isCloseButtonEnabledAnimation, messageBox);
            Storyboard.SetTargetProperty(isCloseButtonEnabledAnimation, isCloseButtonEnabledPath);
            storyboard.Children.Add(isCloseButtonEnabledAnimation);

            // Topmost animation
            BooleanAnimationUsingKeyFrames topmostAnimation = new BooleanAnimationUsingKeyFrames
            {
                BeginTime = TimeSpan.FromSeconds(0),
                FillBehavior = FillBehavior.Stop
            };
            // A single keyframe at 0 s raises the dialog to Topmost. FillBehavior.Stop lets
            // Topmost return to its own value once this timeline ends.
            topmostAnimation.KeyFrames.Add(new DiscreteBooleanKeyFrame
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0)),
                Value = true
            });

            PropertyPath topmostPath = new PropertyPath("Topmost");
            Storyboard.SetTarget(topmostAnimation, messageBox);
            Storyboard.SetTargetProperty(topmostAnimation, topmostPath);
            storyboard.Children.Add(topmostAnimation);

            // Start the storyboard.
            storyboard.Stop();
            // Animations bind to the window captured in this call. Calling StartAnimation again
            // builds a new storyboard, and Begin's default handoff replaces the animations already
            // running on the same properties.
            storyboard.Begin();
        }

        public bool CheckIsShowing()
        {
            // False before any Show and after Dismiss; true only while the current window is
            // visible.
            return messageBox != null && messageBox.IsVisible;
        }

        /// <summary>
        /// Affects only dialogs created after this call, because CreateWindow reads the flag each
        /// time.
        /// </summary>
        public void SetNeedSetOwnerHome(bool NeedSetOwnerHome)
        {
            needSetOwnerHome = NeedSetOwnerHome;
        }
    }
}
