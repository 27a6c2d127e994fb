/*
 * The two directions, Up and Down, a triangle can point.
 */
namespace Elravo.UI.Wpf.Views.Helper
{
    public enum TriangleDirection
    {
        Up,
        Down,
    }
}
