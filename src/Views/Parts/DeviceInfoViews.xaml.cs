/*
 * Code-behind for a user control that shows one device's information. It exposes dependency
 * properties that a parent sets or binds to size the image, place the margins, set the device-name
 * font size and show or hide each button, and every button visibility starts as Collapsed.
 * ForCurrentDevice chooses between two layouts: one for the current device and one for an entry in
 * a device list. The read-only properties below compute heights, wrapping, alignment and button
 * margins from it each time they are read. HeightOfLocation also reads the DataContext, which must
 * be a DeviceInfoDisplayObject or null.
 */
using System.Windows;
using System.Windows.Controls;
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// DeviceInfoView.xaml の相互作用ロジック
    /// </summary>
    public partial class DeviceInfoView : UserControl
    {

        #region 外部からの変更を受け付けるプロパティ
        /// <summary>
        /// 画像の幅
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(DeviceInfoView),
            new PropertyMetadata(80.0));
        /// <summary>
        /// Defaults to 80 device-independent units, the same as the default image height, so an
        /// unset control shows an 80 by 80 image area.
        /// </summary>
        public double ImageWidth
        {
            // GetValue returns the local, bound or default value, and the cast to double holds
            // because the property is registered with that type.
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// 画像の高さ
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty =
           DependencyProperty.Register("ImageHeight", typeof(double), typeof(DeviceInfoView),
            new PropertyMetadata(80.0));
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }
        
        /// <summary>
        /// 画像のマージン
        /// </summary>
        public static readonly DependencyProperty ImageMarginProperty =
            DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(DeviceInfoView),
             new PropertyMetadata(new Thickness(0)));
        /// <summary>
        /// Defaults to zero on every side, and DescriptionMargin has the same default.
        /// </summary>
        public Thickness ImageMargin
        {
            get { return (Thickness)GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        /// <summary>
        /// 説明のマージン
        /// </summary>
        public static readonly DependencyProperty DescriptionMarginProperty =
            DependencyProperty.Register("DescriptionMargin", typeof(Thickness), typeof(DeviceInfoView),
             new PropertyMetadata(new Thickness(0)));
        public Thickness DescriptionMargin
        {
            get { return (Thickness)GetValue(DescriptionMarginProperty); }
            set { SetValue(DescriptionMarginProperty, value); }
        }

        /// <summary>
        /// 機器名のフォントサイズ
        /// </summary>
        public static readonly DependencyProperty DeviceNameFontSizeProperty =
            DependencyProperty.Register("DeviceNameFontSizeProperty", typeof(double), typeof(DeviceInfoView),
            new PropertyMetadata(14.0));
        /// <summary>
        /// Defaults to 14 unless a parent sets or binds another size.
        /// </summary>
        public double DeviceNameFontSize
        {
            get { return (double)GetValue(DeviceNameFontSizeProperty); }
            set { SetValue(DeviceNameFontSizeProperty, value); }
        }

        /// <summary>
        /// 現在の機器か
        /// </summary>
        public static readonly DependencyProperty ForCurrentDeviceProperty =
            DependencyProperty.Register("ForCurrentDevice", typeof(bool), typeof(DeviceInfoView),
            new PropertyMetadata(false));
        /// <summary>
        /// Defaults to false, so a control placed without setting this gets the device-list layout
        /// from every derived property below.
        /// </summary>
        public bool ForCurrentDevice
        {
            get { return (bool)GetValue(ForCurrentDeviceProperty); }
            set { SetValue(ForCurrentDeviceProperty, value); }
        }

        /// <summary>
        /// 機器一覧の機器一覧ボタンの表示状態
        /// </summary>
        public static readonly DependencyProperty DeviceListButtonsVisibilityProperty =
            DependencyProperty.Register("DeviceListButtonsVisibility", typeof(Visibility), typeof(DeviceInfoView),
            new PropertyMetadata(Visibility.Collapsed)); 
        /// <summary>
        /// Collapsed by default, so a parent must set Visible for these buttons to appear.
        /// </summary>
        public Visibility DeviceListButtonsVisibility
        {
            get { return (Visibility)GetValue(DeviceListButtonsVisibilityProperty); }
            set { SetValue(DeviceListButtonsVisibilityProperty, value); }
        }

        /// <summary>
        /// 各機器の機器情報の高さ調整
        /// </summary>
        public double HeightOfDeviceInfo
        {
            // Returns NaN, which WPF treats as automatic sizing, for the current device, and a
            // fixed 74 for a list entry so every entry in the list takes the same height.
            get
            {
                // 機器情報
                return ForCurrentDevice ? double.NaN : 74;
            }
        }

        /// <summary>
        /// 場所の高さ調整
        /// </summary>
        public double HeightOfLocation
        {
            // Reads Location from the DataContext. A null DataContext yields null through ?. and
            // so a height of 0, while a DataContext of any other type throws on the cast. For
            // example, a non-empty Location with ForCurrentDevice false gives 41, the same
            // Location for the current device gives NaN (automatic), and an empty Location gives 0
            // in either layout.
            get
            {
                // 場所が存在する場合
                if (!string.IsNullOrEmpty(((DeviceInfoDisplayObject)DataContext)?.Location))
                {
                    // 機器一覧
                    return ForCurrentDevice ? double.NaN : 41;
                }
                // 場所が存在しない場合
                return 0;
            }
        }

        /// <summary>
        /// 場所の折り返し調整
        /// </summary>
        public TextWrapping TextWrappingOfLocation
        {
            // The current device's location may wrap onto more lines, while a list entry keeps it
            // on one line, which fits the fixed 41 height given by HeightOfLocation.
            get
            {
                // 機器一覧
                return ForCurrentDevice ? TextWrapping.WrapWithOverflow : TextWrapping.NoWrap;
            }
        }

        /// <summary>
        /// 更新情報の左右位置調整
        /// </summary>
        public HorizontalAlignment HorizontalAlignmentOfUpdate
        {
            // Centers the update information for the current device and left-aligns it in a list
            // entry.
            get
            {
                // 機器一覧
                return ForCurrentDevice ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// 削除ボタンの配置（直近ボタンを押しているか）
        /// </summary>
        public static readonly DependencyProperty DeleteButtonVisibilityProperty =
            DependencyProperty.Register("DeleteButtonVisibilityProperty", typeof(Visibility), typeof(DeviceInfoView),
            new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Collapsed by default; a parent shows the delete button by setting this to Visible.
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get { return (Visibility)GetValue(DeleteButtonVisibilityProperty); }
            set { SetValue(DeleteButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// スキャンキー設定ボタンの表示状態
        /// </summary>
        public static readonly DependencyProperty ScanKeySettingButtonsVisibilityProperty =
            DependencyProperty.Register("ScanKeySettingButtonsVisibility", typeof(Visibility), typeof(DeviceInfoView),
            new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Collapsed by default, like the other button visibilities of this control.
        /// </summary>
        public Visibility ScanKeySettingButtonsVisibility
        {
            get { return (Visibility)GetValue(ScanKeySettingButtonsVisibilityProperty); }
            set { SetValue(ScanKeySettingButtonsVisibilityProperty, value); }
        }

        /// <summary>
        /// スキャン設定ボタンのマージン
        /// </summary>
        public Thickness MarginOfScanKeySettingButtons
        {
            // Adds a 10-unit right margin only for the current device; a list entry gets no
            // margin. A new Thickness is built on each read.
            get
            {
                // 機器一覧
                return ForCurrentDevice
                    ? new Thickness(0, 0, 10, 0)
                    : new Thickness(0);
            }
        }

        /// <summary>
        /// ワークフローコマンド機器一覧画面の機器設定ボタンの表示状態
        /// </summary>
        public static readonly DependencyProperty SetButtonVisibilityProperty =
           DependencyProperty.Register("SetButtonVisibilityProperty", typeof(Visibility), typeof(DeviceInfoView),
           new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Collapsed by default; whether the button can be clicked once shown is governed
        /// separately by IsEnabledSetButton.
        /// </summary>
        public Visibility SetButtonVisibility
        {
            get { return (Visibility)GetValue(SetButtonVisibilityProperty); }
            set { SetValue(SetButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// ワークフローコマンド機器一覧画面の機器設定ボタンの有効無効
        /// </summary>
        public static readonly DependencyProperty IsEnabledSetButtonProperty =
            DependencyProperty.Register("IsEnabledSetButtonProperty", typeof(bool), typeof(DeviceInfoView),
           new PropertyMetadata(true));
        /// <summary>
        /// Unlike the visibility properties, this defaults to true, so the set button is enabled
        /// when shown unless a parent turns it off.
        /// </summary>
        public bool IsEnabledSetButton
        {
            get { return (bool)GetValue(IsEnabledSetButtonProperty); }
            set { SetValue(IsEnabledSetButtonProperty, value); }
        }

        /// <summary>
        /// 機器設定ボタンの表示状態
        /// </summary>
        public static readonly DependencyProperty EditButtonVisibilityProperty =
            DependencyProperty.Register("EditButtonVisibilityProperty", typeof(Visibility), typeof(DeviceInfoView),
            new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Collapsed by default, so the edit button stays hidden until a parent sets Visible.
        /// </summary>
        public Visibility EditButtonVisibility
        {
            get { return (Visibility)GetValue(EditButtonVisibilityProperty); }
            set { SetValue(EditButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// 解除ボタンの表示状態
        /// </summary>
        public static readonly DependencyProperty ReleaseButtonVisibilityProperty =
            DependencyProperty.Register("ReleaseButtonVisibilityProperty", typeof(Visibility), typeof(DeviceInfoView),
            new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Collapsed by default, so the release button stays hidden until a parent sets Visible.
        /// </summary>
        public Visibility ReleaseButtonVisibility
        {
            get { return (Visibility)GetValue(ReleaseButtonVisibilityProperty); }
            set { SetValue(ReleaseButtonVisibilityProperty, value); }
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeviceInfoView()
        {
            // Loads the XAML layout; the defaults registered above apply until a parent sets or
            // binds these properties.
            InitializeComponent();
        }
        #endregion
    }
}
