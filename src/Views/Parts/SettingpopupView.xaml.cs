/*
 * Draws a speech-balloon outline for the setting popup once the control loads. It finds which
 * button in the enclosing ListBox hosts it, sizes the balloon from the bound
 * SettingDisplayObject's parameter count and type, and adds a white body, a blurred grey shadow
 * and an invisible base shape to three panels declared in the XAML. The enclosing Popup gets
 * custom placement below its target and a horizontal offset computed from the balloon width. Paths
 * are built only while PopupPath is still empty, so repeated Loaded events do not stack
 * duplicates. BalloonManager supplies the outline strings, which are parsed into Geometry objects.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
	/// <summary>
	/// SettingpopupView.xaml の相互作用ロジック
	/// </summary>
	public partial class SettingPopupView : UserControl
    {
        /// <summary>
        /// Command exposed as a dependency property so the hosting XAML can bind it; it defaults to
        /// null and this code-behind only stores it, never invoking it.
        /// </summary>
        public ICommand ParameterSelectedCommand { get { return (ICommand)this.GetValue(ParameterSelectedCommandProperty); } set { SetValue(ParameterSelectedCommandProperty, value); } }
        public static readonly DependencyProperty ParameterSelectedCommandProperty = DependencyProperty.Register("ParameterSelectedCommand", typeof(ICommand), typeof(SettingPopupView),new UIPropertyMetadata(null) );

        /// <summary>
        /// Width of one parameter button; the balloon widths and all the offset helpers below are
        /// derived from it.
        /// </summary>
        private static readonly double parameterButtonWidth = 164;
        /// <summary>
        /// Horizontal margin added once on each side of the button row when sizing the non-text
        /// balloons.
        /// </summary>
        private static readonly double sideMargin = 8;

        public SettingPopupView()
        {
            this.InitializeComponent();            
            // Drawing waits for Loaded because the Button, ListBox and Popup ancestors and the
            // inherited DataContext are only reachable once the control is in the tree; Loaded can
            // fire again later, hence the empty-panel check.
            Loaded += UserControl_Loaded;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            int index = GetIndexOfListBox();

            //ポップアップを表示
            DownBalloonView.Visibility = Visibility.Visible;

            //矢印の先端位置を指定
            if (PopupPath.Children<Path>().Count() == 0)
            {
                // If the DataContext is not a SettingDisplayObject no outline is drawn, although
                // the balloon view has already been made visible.
                var gridScanKeySetting = this.DataContext as Elravo.UI.Core.DisplayObjects.SettingDisplayObject;
                if (gridScanKeySetting!=null)
                {
                    SetPopupPath   (index, gridScanKeySetting);
                }    
            }
        }

        /// <summary>
        /// Returns the hosting button's position among the Button descendants of its ListBox, e.g.
        /// the third one gives 2; it returns 0 when there is no button, no ListBox or no match, so
        /// those cases fall back to the first-button layout.
        /// </summary>
        private int GetIndexOfListBox()
        {
            //リストの上にあるパラメータボタンを取得
            Button button = this.FindLogicalAncestor<Button>();
            //親ListBoxを取得
            ListBox listBox = button?.FindVisualAncestor<ListBox>();
            if (button ==null || listBox == null)
            {
                return 0;
            }
            //ListBox内のButtonからインデックスを取得
            var descendantListBox = listBox.Descendants<Button>()
                 .Select((obj, ix) => new { obj, ix })
                 .FirstOrDefault(o => o.obj == button);

            return descendantListBox?.ix ?? 0;
        }

        /// <summary>
        /// Chooses the text-list layout when the first parameter is Text or there are more than
        /// three; First() runs before the count check and throws InvalidOperationException on an
        /// empty collection, so at least one parameter is required.
        /// </summary>
        private bool IsTextListBox(Elravo.UI.Core.DisplayObjects.SettingDisplayObject settingDisplayObject)
        {
            return settingDisplayObject.SettingParameterDisplayObjectCollection.First().SettingType == Elravo.UI.Core.ValueObjects.SettingType.Text ||
                            settingDisplayObject.SettingParameterDisplayObjectCollection.Count > 3;
        }

        /// <summary>
        /// Requires a Popup ancestor, since popup is dereferenced without a null check; the shadow
        /// is drawn overheightSize taller than the body and the base is 4 wider and 15 taller than
        /// the shadow.
        /// </summary>
        private void SetPopupPath(int index, Elravo.UI.Core.DisplayObjects.SettingDisplayObject settingDisplayObject)
        {
            
            Geometry baseGeometry;
            Geometry shadowGeometry;
            var popup = GetPopupObject();

            var balloonManager = new BalloonManager();
            var path = new Path();



            double shadowSize = 1;

            double popupPathWidth;
            double popupPathHeight;
            double height;
            
            const double overheightSize = 2;
            
            var parameterlength = settingDisplayObject.SettingParameterDisplayObjectCollection.Count;
            // Text layout: fixed width 260 and height 38 plus 25 per parameter, e.g. four
            // parameters give 38 + 100 = 138 for the body and 140 for the shadow.
            if (IsTextListBox(settingDisplayObject) )
            {                
                popupPathWidth = 260;                
                const double parameterButtonHeight = 25;

                popupPathHeight = 38 + parameterButtonHeight * parameterlength;


                height = popupPathHeight + overheightSize;
            }
            else if(parameterlength <= 2 )
            {
                // Reached only with one or two parameters, because zero already throws in
                // IsTextListBox: two buttons side by side, plus 8 on each side and
                // BalloonManager's shadow size on both edges.
                popupPathWidth = parameterButtonWidth * 2 + sideMargin * 2 + BalloonManager.ShadowSize * 2;
                popupPathHeight = 113;


                height = popupPathHeight + overheightSize;
            }
            else
            {
                // Reached only with exactly three parameters, since more than three take the text
                // layout; e.g. 164 * 3 + 16 = 508, plus twice the shadow size.
                popupPathWidth = parameterButtonWidth * 3 + sideMargin * 2 + BalloonManager.ShadowSize*2 ;
                popupPathHeight = 113;

                height = popupPathHeight + overheightSize;
            }


            // Being 4 wider than the body makes baseOffset and popupPathOffset both 2, which
            // centres body and shadow inside the base.
            double baseWidth = popupPathWidth + 4;
            double baseHeight = height + 15;

            double baseOffset = (baseWidth - popupPathWidth) / 2;
            double popupPathOffset = (baseWidth - popupPathWidth) / 2;
            baseGeometry = Geometry.Parse(balloonManager.
                GetBaseBody(baseWidth, baseHeight));
            // All cases set the same centred placement and tail; indexes past 3 are drawn the
            // same way.
            switch (index)
            {
                case 0:
                    //左ボタン
                    popup.HorizontalOffset = GetPopupCenterHorizontalOffset(baseWidth);
                    // The popup is placed below its target, and the offset is the one that centres
                    // a baseWidth-wide balloon over a single button (see
                    // GetPopupCenterHorizontalOffset).
                    popup.CustomPopupPlacementCallback = BottomPlacePopup;
                    popup.Placement = PlacementMode.Custom;

                    // The shadow uses the taller height and the body uses popupPathHeight; both
                    // put the upward tail at half the body width, e.g. 130 for the 260-wide text
                    // balloon.
                    shadowGeometry = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, height, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth),shadowSize, baseOffset));

                    path.Data = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, popupPathHeight, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, popupPathOffset));

                    break;
                case 1:
                    //中央ボタン                    
                    popup.HorizontalOffset = GetPopupCenterHorizontalOffset(baseWidth);
                    popup.CustomPopupPlacementCallback = BottomPlacePopup;
                    popup.Placement = PlacementMode.Custom;

                    shadowGeometry = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, height, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth),shadowSize, baseOffset));

                    path.Data = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, popupPathHeight, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, popupPathOffset));
                    break;
                case 2:
                    //右ボタン
                    popup.HorizontalOffset = GetPopupCenterHorizontalOffset(baseWidth);
                    popup.CustomPopupPlacementCallback = BottomPlacePopup;
                    popup.Placement = PlacementMode.Custom;
                    shadowGeometry = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, height, TriangleDirection.Up,
                         GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, baseOffset));

                    path.Data = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, popupPathHeight, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, popupPathOffset));

                    break;
                case 3:
                default:
                    //四番目のボタン
                    popup.HorizontalOffset = GetPopupCenterHorizontalOffset(baseWidth);
                    popup.CustomPopupPlacementCallback = BottomPlacePopup;
                    popup.Placement = PlacementMode.Custom;

                    shadowGeometry = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, height, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, baseOffset));

                    path.Data = Geometry.Parse(balloonManager.GetPopupPathData(popupPathWidth, popupPathHeight, TriangleDirection.Up,
                        GetTriangleCenterHorizontalOffset(popupPathWidth), shadowSize, popupPathOffset));
                    break;
            }
            path.Fill = System.Windows.Media.Brushes.White;
            path.Stroke = System.Windows.Media.Brushes.Gray;
            // With zero thickness the gray stroke is not drawn, so only the white fill shows.
            path.StrokeThickness = 0;

            PopupPath.Children.Add(path);

            var shadowPath = new Path();
            shadowPath.Fill = System.Windows.Media.Brushes.Gray;
            shadowPath.Data = shadowGeometry;

            // A Gaussian blur of radius 6 softens the gray shape into a drop shadow.
            var shadowEffect = new System.Windows.Media.Effects.BlurEffect();
            shadowEffect.Radius = 6;
            shadowEffect.KernelType = System.Windows.Media.Effects.KernelType.Gaussian;
            shadowPath.Effect = shadowEffect;
            PopupPathShadow.Children.Add(shadowPath);


            var basePath = new Path();
            basePath.Data = baseGeometry;
            // Fully transparent, so the larger base shape is not seen but still takes part in
            // layout and hit testing.
            basePath.Opacity = 0.0f;
            basePath.Fill = System.Windows.Media.Brushes.Silver;
            PopupBase.Children.Add(basePath);
        }

        private double GetPopupCenterHorizontalOffset(double popupWidth)
        {
            // Shifts left by half the popup width minus half a button width so the two centres
            // line up: 264 wide gives -(132 - 82) = -50.
            return 0 - (popupWidth / 2 - parameterButtonWidth / 2);
        }

        private double GetPopupLeftHorizontalOffset(double popupWidth)
        {
            // Lines the popup's right edge up with a button's right edge: 264 wide gives -(264 -
            // 164) = -100.
            return 0 - (popupWidth  - parameterButtonWidth);
        }

        private double GetTriangleCenterHorizontalOffset(double popupWidth)
        {
            return popupWidth / 2 ;
        }

        private double GetTriangleRightHorizontalOffset(double popupWidth)
        {
            // Puts the tail over the centre of a button at the body's right end: 260 wide gives
            // 260 - 82 = 178.
            return popupWidth - parameterButtonWidth / 2;
        }

        //親Popupを取得
        private Popup GetPopupObject()
        {
            //LogicalTreeHelperから
            return this.FindLogicalAncestor<Popup>();
        }

        private CustomPopupPlacement[] BottomPlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            // Puts the popup's top-left at the target's bottom-left; the vertical primary axis
            // tells WPF to move it vertically if a screen edge would hide it.
            var ttp = new CustomPopupPlacement(new Point(0, targetSize.Height), PopupPrimaryAxis.Vertical);
            return new[] { ttp };
        }

        private CustomPopupPlacement[] TopPlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            // Moves the popup up by its own height so its bottom edge meets the target's top edge.
            var ttp = new CustomPopupPlacement(new Point(0, -popupSize.Height), PopupPrimaryAxis.Vertical);
            return new[] { ttp };            
        }
    }
}
