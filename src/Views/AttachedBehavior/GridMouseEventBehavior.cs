/*
 * On every mouse move over a Grid, hit-tests the pointer position and passes the bound Command a
 * bool telling whether the topmost visual hit is a Canvas. The value is true only when the Canvas
 * itself is hit; a shape drawn on it, another child, or no hit at all gives false.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    public class GridMouseEventBehavior : Behavior<Grid>
    {
        public static readonly System.Windows.DependencyProperty CommandProperty =
            System.Windows.DependencyProperty.Register("Command", typeof(ICommand), typeof(GridMouseEventBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.MouseMove += OnGridMouseMove;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.MouseMove -= OnGridMouseMove;
        }

        private void OnGridMouseMove(object sender, MouseEventArgs e)
        {
            bool param = false;
            var result = VisualTreeHelper.HitTest(this.AssociatedObject, e.GetPosition(this.AssociatedObject));
            if(result != null)
            {
                param = result.VisualHit is Canvas;
            }


            // A null Command, or one that refuses the value, is skipped.
            if (Command?.CanExecute(param) ?? false)
            {
                Command.Execute(param);
            }
        }
    }
}
