using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DataSnap.ViewModel
{
    /// <summary>
    /// Collection of DataSnapViewModel items that turns any item's property change into a Reset
    /// notification, so bound views refresh when an entry changes as well as when entries are added
    /// or removed.
    /// </summary>
    public class DataSnapViewModelList : ObservableCollection<DataSnapViewModel>
    {

        public DataSnapViewModelList()
        {

            CollectionChanged += new NotifyCollectionChangedEventHandler(ContentCollectionChanged);
        }

        public void ContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove and Add are handled. Replace and Reset leave handlers as they are, so
            // items put in by Replace are not watched.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (DataSnapViewModel item in e.OldItems)
                    //Removed items
                    item.PropertyChanged -= OnPropertyChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (DataSnapViewModel item in e.NewItems)
                    //Added items
                    item.PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// A Reset tells listeners to reread the whole list. One changed item therefore redraws
        /// every row.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyCollectionChangedEventArgs args = new
                NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            this.OnCollectionChanged(args);
        }
    }
}
