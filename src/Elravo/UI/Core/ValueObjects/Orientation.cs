/*
 * Names the two orientations an image can have: portrait and landscape.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画像の向き
    /// </summary>
    public enum Orientation
    {
        Portrait,
        LandScape,
    }
}
