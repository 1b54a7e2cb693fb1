/*
 * Provides one DataSnapViewModel that every locator instance shares through a static field. It is
 * created on first need and released by ClearMain or Cleanup.
 */
using GalaSoft.MvvmLight;

namespace DataSnap.ViewModel
{
    public class ViewModelLocator
    {

        #region STATIC

        static DataSnapViewModel _main;
        #endregion STATIC
        #region CTOR
        public ViewModelLocator()
        {
            CreateMain();
        }
        #endregion CTOR

        public static DataSnapViewModel MainStatic
        {
            get
            {
                // Rebuilds the view model after ClearMain has released it, so Main never returns
                // null.
                if (_main == null)
                {
                    CreateMain();
                }
                return _main;
            }
        }

        public DataSnapViewModel Main
        {
            get
            {
                return MainStatic;
            }
        }


        public static void ClearMain()
        {
            // Cleanup runs before the reference is dropped, and the next access builds a fresh
            // instance.
            _main.Cleanup();
            _main = null;
        }

        public static void CreateMain()
        {
            if (_main == null)
            {
                _main = new DataSnapViewModel();
            }
        }

        public static void Cleanup()
        {
            ClearMain();
        }
    }
}
