using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Galrono.WPF.Controls
{
    /// <summary>
    /// First/previous/next/last buttons and "n of m" over the current position of ItemsSource's
    /// collection view.
    /// </summary>
    public class RecordNavigator : StackPanel
    {
        private readonly TextBlock _position = new TextBlock { Margin = new Thickness(6, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };
        private IEnumerable _itemsSource;
        private ICollectionView _view;

        public RecordNavigator()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(MakeButton("|<", () => _view.MoveCurrentToFirst()));
            // Guarded so Previous stops at the first item instead of moving before it, where
            // CurrentPosition would become -1.
            Children.Add(MakeButton("<", () => { if (_view.CurrentPosition > 0) _view.MoveCurrentToPrevious(); }));
            Children.Add(_position);
            // Likewise Next stops at the last item instead of moving past the end.
            Children.Add(MakeButton(">", () => { if (_view.CurrentPosition < Count - 1) _view.MoveCurrentToNext(); }));
            Children.Add(MakeButton(">|", () => _view.MoveCurrentToLast()));
            ShowPosition();
        }

        private Button MakeButton(string text, System.Action move)
        {
            Button button = new Button { Content = text, MinWidth = 24 };
            // A click does nothing until ItemsSource has supplied a view, so the move actions may
            // assume _view is set.
            button.Click += (s, e) => { if (_view != null) move(); };
            return button;
        }

        private int Count
        {
            // Counts by walking the whole view on each call, so it counts only what the view
            // exposes, after any filter.
            get { int n = 0; if (_view != null) foreach (object item in _view) n++; return n; }
        }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Unhook the old view first so a replaced source no longer updates this display.
                if (_view != null)
                    _view.CurrentChanged -= OnCurrentChanged;
                _itemsSource = value;
                _view = value == null ? null : CollectionViewSource.GetDefaultView(value);
                if (_view != null)
                    _view.CurrentChanged += OnCurrentChanged;
                ShowPosition();
            }
        }

        public void MoveRecordTo(int index)
        {
            if (_view != null)
                _view.MoveCurrentToPosition(index);
        }

        public void MoveRecordToLast()
        {
            if (_view != null)
                _view.MoveCurrentToLast();
        }

        private void OnCurrentChanged(object sender, System.EventArgs e)
        {
            ShowPosition();
        }

        private void ShowPosition()
        {
            // A negative CurrentPosition means there is no current item, which shows as "0 of 0",
            // the same as having no view.
            _position.Text = _view == null || _view.CurrentPosition < 0 ? "0 of 0" : string.Format("{0} of {1}", _view.CurrentPosition + 1, Count);
        }
    }
}
