/*
 * Turns mouse down, move and up events on a Canvas into ICommand calls for a view model. Each
 * handler packs four values into a MouseEventArgsUtil: the pointer position relative to the
 * canvas, the position relative to the application main window, the pressed button and the click
 * count. ExecuteCommand passes that object on only when the bound command exists and accepts it.
 * Handlers are hooked in OnAttached and all four are unhooked in OnDetaching, so the canvas holds
 * no subscription to the behavior after detaching.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Elravo.UI.Core.Util;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    public class CanvasMouseEventBehavior : Behavior<Canvas>
    {
        /// <summary>
        /// Each command is a dependency property so it can be bound in XAML; an unbound command
        /// stays null and its event is ignored.
        /// </summary>
        public static readonly DependencyProperty MouseDownCommandProperty =
            DependencyProperty.Register("MouseDownCommand", typeof(ICommand), typeof(CanvasMouseEventBehavior));

        public static readonly DependencyProperty MouseMoveCommandProperty =
            DependencyProperty.Register("MouseMoveCommand", typeof(ICommand), typeof(CanvasMouseEventBehavior));

        public static readonly DependencyProperty MouseUpCommandProperty =
            DependencyProperty.Register("MouseUpCommand", typeof(ICommand), typeof(CanvasMouseEventBehavior));

        public ICommand MouseDownCommand
        {
            get { return (ICommand)GetValue(MouseDownCommandProperty); }
            set { SetValue(MouseDownCommandProperty, value); }
        }

        public ICommand MouseMoveCommand
        {
            get { return (ICommand)GetValue(MouseMoveCommandProperty); }
            set { SetValue(MouseMoveCommandProperty, value); }
        }

        public ICommand MouseUpCommand
        {
            get { return (ICommand)GetValue(MouseUpCommandProperty); }
            set { SetValue(MouseUpCommandProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.MouseDown += OnCanvasMouseDown;
            this.AssociatedObject.MouseMove += OnCanvasMouseMove;
            this.AssociatedObject.MouseUp += OnCanvasMouseUp;
            this.AssociatedObject.MouseLeave += OnCanvasMouseLeave;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.MouseDown -= OnCanvasMouseDown;
            this.AssociatedObject.MouseMove -= OnCanvasMouseMove;
            this.AssociatedObject.MouseUp -= OnCanvasMouseUp;
            this.AssociatedObject.MouseLeave -= OnCanvasMouseLeave;
        }

        private void OnCanvasMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseEventArgsUtil arg = CreateCanvasMouseEventArgs(e);
            ExecuteCommand(MouseDownCommand, arg);
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            MouseEventArgsUtil arg = CreateCanvasMouseEventArgs(e);
            ExecuteCommand(MouseMoveCommand, arg);
        }

        private void OnCanvasMouseUp(object sender, MouseButtonEventArgs e)
        {
            MouseEventArgsUtil arg = CreateCanvasMouseEventArgs(e);
            ExecuteCommand(MouseUpCommand, arg);
        }

        private void OnCanvasMouseLeave(object sender, MouseEventArgs e)
        {
            MouseEventArgsUtil arg = CreateCanvasMouseEventArgs(e);
        }

        /// <summary>
        /// Both positions come from the same event, so X/Y and root X/Y differ only by where the
        /// canvas sits inside Application.Current.MainWindow.
        /// </summary>
        private MouseEventArgsUtil CreateCanvasMouseEventArgs(MouseEventArgs e)
        {
            var point = e.GetPosition(this.AssociatedObject);
            var rootPoint = e.GetPosition(Application.Current.MainWindow);
            // Only button events carry ClickCount, so a move always reports 1; a left double click
            // gives "Left" with 2.
            return new MouseEventArgsUtil(point.X, point.Y, rootPoint.X, rootPoint.Y,
                GetMouseButton(e), (e as MouseButtonEventArgs)?.ClickCount ?? 1);
        }

        /// <summary>
        /// Buttons are checked in a fixed order, so with left and right both held the result is
        /// "Left". During MouseUp the released button no longer reads as pressed, so releasing the
        /// only held button gives "None".
        /// </summary>
        private string GetMouseButton(MouseEventArgs e)
        {
            if(e.LeftButton == MouseButtonState.Pressed)
            {
                return "Left";
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                return "Right";
            }
            else if(e.MiddleButton == MouseButtonState.Pressed)
            {
                return "Middle";
            }
            else
            {
                return "None";
            }
        }

        /// <summary>
        /// CanExecute sees the same argument object that Execute gets, so a command can refuse, for
        /// example, moves with button "None".
        /// </summary>
        private void ExecuteCommand(ICommand command, MouseEventArgsUtil eventArgs)
        {
            if (command != null && command.CanExecute(eventArgs))
            {
                command.Execute(eventArgs);
            }
        }
    }
}
