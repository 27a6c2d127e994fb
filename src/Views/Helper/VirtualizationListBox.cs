/*
 * Abstract ListBox that keeps item images decoded only while their containers overlap the visible
 * area of its ScrollViewer, and releases the rest, at the width each subclass returns from
 * DecodePixelWidth. One static pass, HandleVirtualization, runs on load, on every ScrollChanged
 * and on every CollectionChanged of a notifying ItemsSource. Loaded and Unloaded subscribe and
 * unsubscribe the handlers in turn, removing each one before adding it, so repeated loading never
 * stacks duplicates. TargetUpdated moves the CollectionChanged subscription when ItemsSource is
 * rebound; WPF raises it only for bindings with NotifyOnTargetUpdated set.
 */
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ValueObjects;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Views.Helper
{
    /// <summary>
    /// リストボックスの仮想化ヘルパークラス
    /// </summary>
    public abstract class VirtualizationListBox : ListBox
    {
        /// <summary>
        /// First ScrollViewer in the template, found on Loaded or, if it is absent then, on a later
        /// collection change.
        /// </summary>
        private ScrollViewer scrollViewer;
        /// <summary>
        /// ItemsSource as last seen, kept so its CollectionChanged handler can be removed when the
        /// source is replaced or the control unloads.
        /// </summary>
        private INotifyCollectionChanged collection;
        /// <summary>
        /// True while ScrollChanged is subscribed on scrollViewer; it prevents a second
        /// subscription and tells the collection handler to look up the ScrollViewer again.
        /// </summary>
        private bool scrollChangedRegistered;

        /// <summary>
        /// 仮想化用デコード幅取得プロパティ
        /// </summary>
        protected abstract int DecodePixelWidth { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VirtualizationListBox()
        {
            // イベントハンドラー登録
            Loaded += VirtualizationListBox_Loaded;
            // Unloaded removes every handler, including itself and TargetUpdated, and registers
            // Loaded again; the Loaded handler registers them again and then removes itself.
            Unloaded += VirtualizationListBox_Unloaded;
            TargetUpdated += VirtualizationListBox_TargetUpdated;
        }

        /// <summary>
        /// 読込時の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizationListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // スクロールビュー取得
            scrollViewer = this.Descendants<ScrollViewer>().FirstOrDefault();
            // Null when the template has not produced a ScrollViewer yet; the first pass then
            // waits for a collection change.
            if (scrollViewer != null)
            {
                // 読込時処理
                scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                scrollChangedRegistered = true;
                // Null event args mark a pass not caused by scrolling; HandleVirtualization never
                // reads them.
                HandleVirtualization(this, scrollViewer, null, this.DecodePixelWidth);
            }

            // 変更イベントハンドラー更新
            UpdateCollectionChangedEvent();

            // Removing before adding leaves exactly one subscription, whether the handler came
            // from the constructor or was removed by Unloaded.
            TargetUpdated -= VirtualizationListBox_TargetUpdated;
            TargetUpdated += VirtualizationListBox_TargetUpdated;
            Unloaded -= VirtualizationListBox_Unloaded;
            Unloaded += VirtualizationListBox_Unloaded;

            // 読込時イベントハンドラー削除
            this.Loaded -= VirtualizationListBox_Loaded;
        }

        /// <summary>
        /// 解放時の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizationListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // The flag is reset so that the next Loaded or collection change subscribes
            // ScrollChanged again.
            if (scrollViewer != null && scrollChangedRegistered)
            {
                scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
                scrollChangedRegistered = false;
            }
            // The field keeps the collection, so on the next load UpdateCollectionChangedEvent
            // subscribes it again or switches to a new ItemsSource.
            if (collection != null)
            {
                collection.CollectionChanged -= VirtualizationListBox_CollectionChanged;
            }
            TargetUpdated -= VirtualizationListBox_TargetUpdated;
            Unloaded -= VirtualizationListBox_Unloaded;
            Loaded -= VirtualizationListBox_Loaded;
            // Loaded is re-armed here because its handler unsubscribes itself after running.
            Loaded += VirtualizationListBox_Loaded;
        }

        /// <summary>
        /// データバインド元の情報を更新します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizationListBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (e.Property == ItemsControl.ItemsSourceProperty)
            {
                UpdateCollectionChangedEvent();
            }
        }

        /// <summary>
        /// コレクションの情報を更新します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizationListBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Covers a ScrollViewer that did not exist at load; once it is found, later changes
            // reuse it without another lookup.
            if (!scrollChangedRegistered)
            {
                scrollViewer = this.Descendants<ScrollViewer>().FirstOrDefault();
                if (scrollViewer != null)
                {
                    // 変更時処理
                    scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                    scrollChangedRegistered = true;
                }
            }

            if (scrollViewer != null)
            {
                // 変更時処理
                HandleVirtualization(this, scrollViewer, null, this.DecodePixelWidth);
            }

        }

        /// <summary>
        /// スクロールビューの情報を更新します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            HandleVirtualization(this, (FrameworkElement)sender, e, this.DecodePixelWidth);
        }

        /// <summary>
        /// 変更イベントの更新処理を行います。
        /// </summary>
        private void UpdateCollectionChangedEvent()
        {
            // Unsubscribing the old source first stops a replaced collection from still triggering
            // passes.
            if (collection != null)
            {
                collection.CollectionChanged -= VirtualizationListBox_CollectionChanged;
            }

            // A source that does not implement INotifyCollectionChanged leaves collection null
            // with nothing subscribed, so only scrolling triggers passes.
            collection = this.ItemsSource as INotifyCollectionChanged;
            if (collection != null)
            {
                collection.CollectionChanged += VirtualizationListBox_CollectionChanged;
            }
        }

        /// <summary>
        /// 表示対象の仮想化処理を行います。
        /// </summary>
        /// <param name="listBox"></param>
        /// <param name="scrollViewer"></param>
        /// <param name="eventArgs"></param>
        /// <param name="decodePixelWidth"></param>
        private static void HandleVirtualization(ListBox listBox, FrameworkElement scrollViewer, ScrollChangedEventArgs eventArgs, int decodePixelWidth)
        {
            // スクロールビューの表示領域を取得
            Rect currentViewPort = new Rect(new Point(0, 0), scrollViewer.RenderSize);
            // Counts every item, including items without a container, which still advance it.
            var index = 0;
            // 縦横比が最も大きいアイテムのインデックス番号取得
            var maxAspectRatioItemIndex = GetMaxAspectRatioItemIndex(listBox);
            // The viewport is the ScrollViewer's render size at its own origin, and each container
            // is mapped into that space before the overlap test.
            foreach (var item in listBox.Items)
            {
                // 仮想化可能表示対要素モデルへキャスト
                var vItem = item as IVirtualizableImageItem;
                // 表示対象要素取得
                var itemContainer = (FrameworkElement)listBox.ItemContainerGenerator.ContainerFromItem(vItem);
                // Items with no generated container, such as those virtualized away, keep their
                // image state unchanged in this pass.
                if (itemContainer != null)
                {
                    // 表示要素が更新されている事を最新化する
                    listBox.UpdateLayout();

                    // 表示対象要素をスクロールビューの領域に変形
                    Rect rect = itemContainer.TransformToAncestor(scrollViewer)
                                     .TransformBounds(new Rect(new Point(0, 1), itemContainer.RenderSize));

                    // The item with the largest height-to-width ratio is loaded even off screen
                    // and is never unloaded here; with item 3 the tallest, scrolling it out of
                    // view leaves its image decoded.
                    if (index == maxAspectRatioItemIndex)
                    {
                        if (vItem.Image == null)
                        {
                            vItem.LoadImage(decodePixelWidth);
                        }
                        index++;
                        continue;
                    }


                    // スクロールビューの表示領域と重複しているかどうか
                    if (currentViewPort.IntersectsWith(rect))
                    {
                        // 画像情報が設定されていない場合には画像を読み込む
                        if (vItem.Image == null)
                        {
                            // Loading only when Image is null avoids decoding again on every
                            // scroll event; the else branch calls UnloadImage on every off-screen
                            // item, loaded or not.
                            vItem.LoadImage(decodePixelWidth);
                        }
                    }
                    else
                    {
                        // 画像情報が登録済みの場合には画像を解放する
                        vItem.UnloadImage();
                    }

                    // index grows in both branches, so it stays the item's position in Items, the
                    // same numbering GetMaxAspectRatioItemIndex returns.
                    index++;
                }
                else
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// 縦横比が最も大きいアイテムのインデックス番号取得を取得します。
        /// </summary>
        /// <param name="listBox"></param>
        /// <returns></returns>
        private static int GetMaxAspectRatioItemIndex(ListBox listBox)
        {
            // Starting at 0 and -1 means a list whose sizes are all empty returns -1, which no
            // index matches, so no item is kept loaded.
            var maxAspectRatio = 0d;
            var maxAspectRatioItemIndex = -1;
            var currentItemIndex = 0;
            foreach (var item in listBox.Items)
            {
                var vItem = item as IVirtualizableImageItem;
                var size = vItem.GetImageSize();
                // Empty sizes are skipped but still advance the index, so the result is the
                // item's position in the list.
                if (size.isEmpty()) { currentItemIndex++; continue; }
                // Height over width: 100x300 gives 3.0 and beats 100x200 at 2.0, and the strict
                // comparison below keeps the earliest item on a tie.
                var aspectRatio = (double)size.Height / (double)size.Width;
                if (aspectRatio > maxAspectRatio)
                {
                    maxAspectRatio = aspectRatio;
                    maxAspectRatioItemIndex = currentItemIndex;
                }

                currentItemIndex++;
            }

            return maxAspectRatioItemIndex;
        }
    }
}
