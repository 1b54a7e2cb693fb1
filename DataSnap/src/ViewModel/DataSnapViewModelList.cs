/*
 * An observable list of DataSnapViewModel items that raises a collection Reset whenever any item
 * it holds raises PropertyChanged, so bound views refresh on item edits as well as on adds and
 * removals. The list listens to its own CollectionChanged to attach and detach item handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DataSnap.ViewModel
{
    public class DataSnapViewModelList : ObservableCollection<DataSnapViewModel>
    {

        public DataSnapViewModelList()
        {

            CollectionChanged += new NotifyCollectionChangedEventHandler(ContentCollectionChanged);
        }

        public void ContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items leaving (Remove, Replace) are unwatched and items arriving (Add, Replace) are
            // watched. Clear raises Reset with no items, so ClearItems unwatches them first.
            if (e.OldItems != null)
            {
                foreach (DataSnapViewModel item in e.OldItems)
                    //Removed items
                    item.PropertyChanged -= OnPropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (DataSnapViewModel item in e.NewItems)
                    //Added items
                    item.PropertyChanged += OnPropertyChanged;
            }
        }

        protected override void ClearItems()
        {
            foreach (DataSnapViewModel item in this)
                item.PropertyChanged -= OnPropertyChanged;
            // The base clear raises Reset with no OldItems, so without the loop above the removed
            // items would stay hooked and keep resetting this list.
            base.ClearItems();
        }

        /// <summary>
        /// Each item change becomes a Reset, so listeners re-read the whole list.
        /// ContentCollectionChanged also gets this Reset but changes nothing, since it carries no
        /// items.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCollectionChangedEventArgs args = new
                NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            this.OnCollectionChanged(args);
        }
    }
}
