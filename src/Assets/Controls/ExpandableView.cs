/*
 * A vertical stack that shows a header and, below it, content built from a template, toggled by
 * tapping the header. Each real change of IsExpanded raises StatusChanged twice: a passing status
 * (Expanding or Collapsing) before the content is touched, and a settled one after it. Spacing is
 * zeroed so header and content meet flush.
 */
using System;
using Xamarin.Forms;

namespace TormeVia.Assets.Controls
{
    public enum ExpandStatus
    {
        Expanding,
        Expanded,
        Collapsing,
        Collapsed
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(ExpandStatus status) => Status = status;

        public ExpandStatus Status { get; }
    }

    /// <summary>
    /// A header (PrimaryView) that shows or hides, on tap, the content SecondaryViewTemplate builds.
    /// The content is built on the first expand and kept.
    /// </summary>
    public class ExpandableView : StackLayout
    {
        private View _primaryView;
        private View _secondaryView;
        private bool _isExpanded;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public ExpandableView()
        {
            Spacing = 0;
        }

        public View PrimaryView
        {
            get => _primaryView;
            set
            {
                if (_primaryView != null)
                    Children.Remove(_primaryView);
                _primaryView = value;
                // Index 0 keeps the header above the content, even when the header is set after
                // the content already exists.
                Children.Insert(0, value);
                value.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) });
            }
        }

        public DataTemplate SecondaryViewTemplate { get; set; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(value ? ExpandStatus.Expanding : ExpandStatus.Collapsing));
                // The content is built only on the first expand and never rebuilt; with no
                // template, expanding only raises the two events.
                if (value && _secondaryView == null && SecondaryViewTemplate != null)
                {
                    _secondaryView = (View)SecondaryViewTemplate.CreateContent();
                    Children.Add(_secondaryView);
                }
                // Collapsing hides the content rather than removing it, so what it holds survives
                // until the next expand.
                if (_secondaryView != null)
                    _secondaryView.IsVisible = value;
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(value ? ExpandStatus.Expanded : ExpandStatus.Collapsed));
            }
        }
    }
}
