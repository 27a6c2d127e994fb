/*
 * Shows a tree of NameRuleSymbol items inside the drop-down of the ComboBox named DropDownButton,
 * and commits leaves to SelectedItem. Pressing Enter on a focused leaf or releasing the mouse on
 * one sets SelectedItem, raises the bubbling OnSelectedItemChanged event and closes the drop-down;
 * parents expand instead. The private field itemIsExpanded tracks the one item kept expanded:
 * expanding another collapses it, and moving the pointer outside its direct children starts a 500
 * ms timer that collapses it. isOnDropDownOpened spans from DropDownOpened to the end of its
 * deferred render-priority callback. OpenByKeyboard is set by key presses and cleared on close.
 * Either flag stops a tree selection change from closing the drop-down.
 */
using Elravo.UI.Core.DisplayObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// 階層構造のあるComboBoxです。
    /// </summary>
    public partial class ComboBox4HierarchicalStructure : UserControl
    {
        /// <summary>
        /// 階層展開中のアイテムを取得・設定します。
        /// </summary>
        private TreeViewItem itemIsExpanded;

        /// <summary>
        /// ツリーメニューが開閉中か?
        /// </summary>
        private bool isOnDropDownOpened;

        /// <summary>
        /// Delays collapsing itemIsExpanded. MouseEnter stores the entered TreeViewItem in Tag and
        /// starts the timer, and entering the expanded item or one of its children stops it again.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _delayTimer;
        // 展開中の階層を閉じるまでの遅延時間
        private const int DelayMilliseconds = 500;

        /// <summary>
        /// キーボードで開いたかどうかを取得・設定します。
        /// </summary>
        private bool OpenByKeyboard;

        /// <summary>
        /// 選択されているアイテム
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), 
            typeof(object), 
            typeof(ComboBox4HierarchicalStructure),
            new FrameworkPropertyMetadata(default(object?), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedItemPropertyChanged));

        /// <summary>
        /// 選択されているアイテムが変わった時に発火するイベントです。
        /// </summary>
        public static readonly RoutedEvent OnSelectedItemChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(OnSelectedItemChanged), 
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), 
            typeof(ComboBox4HierarchicalStructure));

        /// <summary> コンストラクタ </summary>
        public ComboBox4HierarchicalStructure()
        {
            this.InitializeComponent();
            _delayTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(DelayMilliseconds) };
            _delayTimer.Tick += (s, e) =>
            {
                // Stopping first makes each Start produce at most one tick.
                _delayTimer.Stop();
                // The tick acts only when an item is being tracked, Tag holds a TreeViewItem, and
                // both data contexts are NameRuleSymbol; otherwise it does nothing.
                if (itemIsExpanded?.DataContext is NameRuleSymbol expandedSymbol
                    && _delayTimer.Tag is TreeViewItem enteredItem
                    && enteredItem.DataContext is NameRuleSymbol enteredSymbol)
                {
                    // 展開中の階層の下か、展開中のアイテム自身ならそのまま
                    var child = expandedSymbol.Children?.FirstOrDefault(x => x.AutomationID == enteredSymbol.AutomationID);
                    // Only direct children count, matched by AutomationID. Example: with P
                    // expanded over C1 and C2, a tick whose Tag is C2 or P keeps P open, while a
                    // sibling Q collapses P.
                    if (child != null || itemIsExpanded == enteredItem)
                    {
                        return;
                    }

                    // Clearing the field as well lets the next Expanded event start tracking
                    // afresh.
                    itemIsExpanded.IsExpanded = false;
                    itemIsExpanded = null;
                }
            };
        }

        public object? SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }

            set
            {
                // Any value that is not a NameRuleSymbol, including null, is stored as null.
                var item = value as NameRuleSymbol;
                // MarkSelected runs here before SetValue, and the property-changed callback runs
                // it again when the value differs. This is harmless because it only ever sets
                // flags to true.
                MarkSelected(item);
                SetValue(SelectedItemProperty, item);
            }
        }

        /// <summary>
        /// Flags a leaf and its top-level parent as selected. Example: for leaf B2 under top-level
        /// B, both B and B2 get IsSelected = true. Other items are never cleared here.
        /// </summary>
        private void MarkSelected(NameRuleSymbol? item)
        {
            if (item != null)
            {
                // Here null or empty Children counts as a leaf; a parent passed in is left
                // untouched.
                if (item.Children is null || item.Children.Count() is 0)
                {
                    if (ItemsSource is IEnumerable<NameRuleSymbol> enumerable)
                    {
                        // Only the top level of ItemsSource is searched, so a leaf nested two
                        // levels deep gets no parent flagged.
                        var temp = enumerable
                            .FirstOrDefault(x => x.Children is { } nameRuleSymbols
                            && nameRuleSymbols.Contains(item));
                        if (temp is not null)
                        {
                            temp.IsSelected = true;
                        }
                    }
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Marks a leaf and its parent as selected when the value is set without the wrapper.
        /// </summary>
        private static void SelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBox4HierarchicalStructure)d).MarkSelected(e.NewValue as NameRuleSymbol);
        }

        /// <summary>
        /// 選択されているアイテムが変わった時に発火するイベントです。
        /// </summary>
        public event RoutedEventHandler OnSelectedItemChanged
        {
            add { AddHandler(OnSelectedItemChangedEvent, value); }
            remove { RemoveHandler(OnSelectedItemChangedEvent, value); }
        }

        /// <summary>
        /// 依存プロパティ: Items
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(ComboBox4HierarchicalStructure),
                new PropertyMetadata(null)); // メニューのリスト

        public IEnumerable? ItemsSource
        {
            get
            {
                return (IEnumerable?)GetValue(ItemsSourceProperty);
            }

            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// 依存プロパティ: IsAdvanceRule
        /// </summary>
        public static readonly DependencyProperty IsAdvanceRuleProperty =
            DependencyProperty.Register(
                nameof(IsAdvanceRule),
                typeof(bool),
                typeof(ComboBox4HierarchicalStructure),
                new PropertyMetadata(false));

        public bool IsAdvanceRule
        {
            get
            {
                return (bool)GetValue(IsAdvanceRuleProperty);
            }

            set
            {
                SetValue(IsAdvanceRuleProperty, value);
            }
        }


        /// <summary>
        /// 依存プロパティ: IsImprinter
        /// </summary>
        public static readonly DependencyProperty IsImprinterProperty =
            DependencyProperty.Register(
                nameof(IsImprinter),
                typeof(bool),
                typeof(ComboBox4HierarchicalStructure),
                new PropertyMetadata(false));

        public bool IsImprinter
        {
            get
            {
                return (bool)GetValue(IsImprinterProperty);
            }
            set
            {
                SetValue(IsImprinterProperty, value);
            }
        }

        /// <summary>
        /// ツリーで選択されたアイテムが変わった時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var newValue = e.NewValue as NameRuleSymbol;
            var oldValue = e.OldValue as NameRuleSymbol;
            // The previous tree selection is unflagged first, so at most the new node stays
            // flagged by this step.
            if (oldValue != null)
            {
                oldValue.IsSelected = false;
            }
            if (newValue == null)
            {
                return;
            }

            newValue.IsSelected = true;

            // Any non-null Children, even an empty list, is treated as a parent: SelectedItem
            // stays unchanged and only flags beneath it are refreshed.
            if (newValue?.Children != null)
            {
                UpdateSelectedStatus(newValue.Children);
                return;
            }

            // Assigning the property flags the leaf and its parent through MarkSelected.
            SelectedItem = newValue;

            // The drop-down closes only when the selection came neither from the keyboard nor from
            // the opening sequence, and a previous selection existed. The first selection in the
            // tree therefore leaves it open.
            if (OpenByKeyboard == false)
            {
                if (oldValue != null && isOnDropDownOpened == false)
                {
                    DropDownButton.IsDropDownOpen = false;
                }
            }

            // Refreshes flags across the whole tree so leaves other than the new one are cleared.
            if (ItemsSource is IEnumerable<NameRuleSymbol> enumerable)
            {
                UpdateSelectedStatus(enumerable);
            }
        }

        /// <summary>
        /// 展開した時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // Set before any focus moves, so selection changes raised while opening do not close
            // the drop-down.
            isOnDropDownOpened = true;// 開いた

            var combobox = sender as ComboBox;
            var foundNameRuleSymbolitem = SelectedItem;  //選択してある値

            // Replaces a selected leaf with its top-level parent, matched by AutomationID, because
            // only top-level containers exist in the tree at first; without a match the selection
            // itself is used.
            if(this.ItemsSource is IEnumerable<NameRuleSymbol> nameRuleSymbols)
            {
                if (this.SelectedItem is NameRuleSymbol selectedSymbol)
                {
                    foreach (var item in nameRuleSymbols)
                    {
                        var temp = item.Children?.FirstOrDefault(x => x.AutomationID.Equals(selectedSymbol.AutomationID));
                        if (temp != null)
                        {
                            foundNameRuleSymbolitem = item;
                            break;
                        }
                    }
                }
            }

            // Reaches the tree through the ComboBox template part PART_Popup. Nothing happens
            // unless that popup's child is a TreeView.
            var popup = combobox?.Template?.FindName("PART_Popup", combobox) as Popup;
            if (popup != null)
            {
                var tree = popup.Child;
                var macroTree = tree as TreeView;
                if (macroTree != null)
                {

                    // Deferred to render priority so that the item containers of the just-opened
                    // popup have been generated before they are looked up.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Without a selection, the first top-level container is the target.
                        var ListSelectedItem = foundNameRuleSymbolitem != null ? (macroTree.ItemContainerGenerator.ContainerFromItem(foundNameRuleSymbolitem) as TreeViewItem) : (macroTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem);
                        if (ListSelectedItem == null)
                        {
                            // Fallback for a selection that is a nested leaf: scans expanded
                            // top-level containers for a child equal to SelectedItem by reference.
                            for (int index = 0; index < macroTree.Items.Count; index++)
                            {
                                var tempItem = macroTree.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
                                if (tempItem != null && tempItem.HasItems && tempItem.IsExpanded)
                                {
                                    foreach (var item in tempItem.Items)
                                    {
                                        if (this.SelectedItem == item)
                                        {
                                            ListSelectedItem = tempItem.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) as TreeViewItem;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // ListSelectedItemが取れない場合(検索してない1回目の場合)あるのでそれの対応
                        if (ListSelectedItem == null)
                        {
                            // Covers the case where nothing was found, for example a selection
                            // made before the tree was searched.
                            ListSelectedItem = macroTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                        }

                        if (ListSelectedItem == null)
                        {
                            // Nothing can be focused, so the opening phase ends here.
                            isOnDropDownOpened = false;
                            return;
                        }

                        // A leaf reached this way becomes the selection, so opening on the first
                        // item selects it.
                        if (!ListSelectedItem.HasItems)
                        {
                            SelectedItem = ListSelectedItem.DataContext as NameRuleSymbol;
                        }

                        // Focus puts keyboard navigation inside the tree. The flag is cleared only
                        // afterwards, so selection changes it triggers cannot close the drop-down.
                        ListSelectedItem.Focus();
                        isOnDropDownOpened = false;  //開き終わった
                    }), DispatcherPriority.Render, null);
                }
            }
        }

        private void DropDownButton_DropDownClosed(object sender, EventArgs e)
        {
            // Later mouse selections may close the drop-down again.
            OpenByKeyboard = false;
        }

        /// <summary>
        /// Recursively resyncs IsSelected flags with SelectedItem by AutomationID. Example: with
        /// A{A1} and B{B1,B2} and B2 selected, A is left as it was, A1 and B1 are cleared, B is
        /// flagged and B2 is kept. Does nothing without a NameRuleSymbol selection.
        /// </summary>
        private void UpdateSelectedStatus(IEnumerable<NameRuleSymbol> enumerable)
        {
            var selcetedItem = SelectedItem as NameRuleSymbol;
            if (enumerable == null || selcetedItem == null)
            {
                return;
            }

            foreach (var item in enumerable)
            {
                // 親か？
                if (item.Children != null)
                {
                    var children = item.Children;
                    var temp = children.FirstOrDefault(x => x.AutomationID.Equals(selcetedItem.AutomationID));
                    // Parents are flagged when they contain the selection, but never unflagged
                    // here.
                    if (temp is not null)
                    {
                        item.IsSelected = true;
                    }

                    // Recurses so nested leaves are cleared too. The collapse check below also
                    // runs at each level.
                    UpdateSelectedStatus(item.Children);
                    continue;
                }

                // 子供か？
                if (item.AutomationID == selcetedItem.AutomationID)
                {
                    continue;
                }

                // Any leaf whose AutomationID differs from the selection loses its flag.
                item.IsSelected = false;
            }

            // 親ツリーの"展開されているか"をfalse
            if (itemIsExpanded != null && itemIsExpanded.IsSelected == false)
            {
                // Collapses the tracked item when its container is no longer selected, and forgets
                // it.
                itemIsExpanded.IsExpanded = false;
                itemIsExpanded = null;
            }
        }

        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ComboBoxが開いているとき
            if (DropDownButton.IsDropDownOpen == true)
            {
                // Any key pressed while open marks the session as keyboard-driven until
                // DropDownClosed.
                OpenByKeyboard = true;
                // Enterが押されたとき
                if (e.Key == Key.Return)
                {
                    if (Keyboard.FocusedElement is TreeViewItem element)
                    {
                        // Enter on a leaf commits it and closes the drop-down. Enter on a parent
                        // is swallowed so that it neither selects nor closes.
                        var focusDataComtext = element.DataContext as NameRuleSymbol;
                        if (focusDataComtext != null)
                        {
                            // Childrenがnullか数で親フォルダは選択しない
                            if (focusDataComtext.Children == null ||
                                focusDataComtext.Children.Count() == 0)
                            {
                                //子供じゃなかったら
                                SelectedItem = focusDataComtext;
                                // The routed event is raised after SelectedItem has been updated,
                                // so handlers see the new value.
                                var eventSet = new RoutedEventArgs(OnSelectedItemChangedEvent, this);
                                RaiseEvent(eventSet);
                                DropDownButton.IsDropDownOpen = false;
                            }
                            else
                            {
                                //選択しない
                                e.Handled = true;
                            }

                        }
                    }
                }
            }
        }

        private void TreeViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (DropDownButton.IsDropDownOpen == true)
            {
                if (sender is TreeViewItem item)
                {
                    // Applies only to Right arrow on an item with at least one child; the key is
                    // handled in every such case, so the TreeView's default Right handling does
                    // not run.
                    var dataContext = item.DataContext as NameRuleSymbol;
                    // 親フォルダが選択された
                    if (dataContext != null && 
                        e.Key == Key.Right &&
                        dataContext.Children != null &&
                        dataContext.Children.Count() != 0)
                    {
                        if (item.IsExpanded == true)
                        {
                            // The children are shown in a TreeView inside the item's template part
                            // named PopupHost.
                            var popup = item?.Template?.FindName("PopupHost", item) as Popup;
                            var tree = popup?.Child;
                            var macroTree = tree as TreeView;
                            if (macroTree != null)
                            {
                                popup.Focus();
                                // Deferred so that the popup's first container exists. That
                                // container is then selected through SelectedItem, whatever its
                                // type, and focused.
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    var treeViewItem = macroTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
                                    if (treeViewItem != null)
                                    {
                                        SelectedItem = treeViewItem.DataContext;
                                        treeViewItem?.Focus();
                                    }
                                }), DispatcherPriority.Render, null);
                            }
                            else
                            {
                                item.IsEnabled = true;
                            }
                        }
                        else
                        {
                            // The first Right press only expands; a second press moves into the
                            // children.
                            item.IsExpanded = true;
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        private void TreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item != null)
            {
                // Clicks on the expander toggle are left to the TreeViewItem's own handling.
                if (e.OriginalSource is ToggleButton)
                {
                    return;
                }

                //　アイテムが子持ち　かつ　展開されていない
                if (item.HasItems && item.IsExpanded == false)
                {
                    // The first release on a collapsed parent expands it and stops further
                    // processing.
                    item.IsExpanded = true;
                    e.Handled = true;
                    return;
                }

                //　子なし　かつ　コンボボックスが開いている
                if (item.HasItems == false && DropDownButton.IsDropDownOpen == true)
                {
                    // Committing a leaf needs the drop-down to be open; a release with it closed
                    // does nothing.
                    SelectedItem = item.DataContext;
                    var eventSet = new RoutedEventArgs(OnSelectedItemChangedEvent, this);
                    RaiseEvent(eventSet);
                    DropDownButton.IsDropDownOpen = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Treeviewのアイテムがダブクリされた時実行
        /// Expanded派生してる想定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Every double-click on an item is marked handled, and nothing else is done.
            e.Handled = true;
        }

        /// <summary>
        /// マウスポインタが TreeViewItem 領域に入ったとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewItem_MouseEnter(object sender, MouseEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item != null)
            {
                // Entering from the expander toggle is ignored, leaving any timer as it is.
                if (e.OriginalSource is ToggleButton)
                {
                    return;
                }

                // 1つ目以外を開こうとしたとき、すでに開いている階層の下か判断する
                if (itemIsExpanded != null && item != itemIsExpanded)
                {
                    // Only direct children of the expanded item keep it open, matched by
                    // AutomationID; grandchildren are treated as outside.
                    var comp1 = itemIsExpanded.DataContext as NameRuleSymbol;
                    if (comp1 != null )
                    {
                        var comp2 = item.DataContext as NameRuleSymbol;
                        if (comp2 != null)
                        {
                            var temp = comp1.Children?.FirstOrDefault(x => x.AutomationID == comp2.AutomationID);
                            if (temp != null)   // 下の場合はそのまま
                            {
                                // 展開したら折りたたまれる選択肢から外れる
                                _delayTimer.Stop();
                                return;
                            }
                            else                // 外の場合は遅延させる
                            {
                                // Tag lets the tick re-check the entered item after the delay.
                                // Returning to the expanded item or a child stops the timer in
                                // time.
                                _delayTimer.Tag = item;
                                _delayTimer.Start();
                                return;
                            }
                        }
                    }
                }
                else if (item == itemIsExpanded)
                {
                    // 展開したら折りたたまれる選択肢から外れる
                    _delayTimer.Stop();
                    return;
                }
            }
        }

        /// <summary>
        /// treeviewitemが展開された時
        /// </summary>
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item != null)
            {
                // Expanding a second item collapses the tracked one, so only one item stays open
                // at a time.
                if (itemIsExpanded != null && itemIsExpanded != item)
                {
                    itemIsExpanded.IsExpanded = false;
                }

                itemIsExpanded = item;
            }
        }

        private void TreeViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item != null)
            {
                if (e.OriginalSource is ToggleButton)
                {
                    return;
                }
                //メニューアイテム(項目)クリック
                if (item.HasItems == false)
                {
                    // A leaf press raises the event before any change to SelectedItem made here.
                    // The selection itself is set by the tree's selection change or on button
                    // release.
                    var eventSet = new RoutedEventArgs(OnSelectedItemChangedEvent, this);
                    RaiseEvent(eventSet);
                }
            }
        }
    }
}
