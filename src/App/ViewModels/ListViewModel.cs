/*
 * View model exposing a list of LabelItem entries through the bindable property M, plus Brush and
 * Selected properties. The constructor fills Items with eight labels, configures a private image
 * brush and stores the Items list as the value of M. ResetItems refills that same list, and
 * changes to Selected are logged.
 */
using App.Brushes;
using ImageBrushes;
using App.Bindings2;
using App.Items3;
using App.Collections;
using global::App.Bindings.Sources;
using global::Dependency;
using Logging;
using System.Collections;
using System.Collections.Generic;

namespace App.ViewModels 
{
    class ListViewModel : ViewModelBase
    {
        public static readonly BindableProperty MProperty = BindableProperty.Register("M", typeof(IEnumerable), typeof(ListViewModel), new PropertyMetadata(null));
        public static readonly BindableProperty BrushProperty = BindableProperty.Register("Brush", typeof(BrushBase), typeof(ListViewModel), new PropertyMetadata(null));
        public static readonly BindableProperty SelectedProperty = BindableProperty.Register("Selected", typeof(object), typeof(ListViewModel), new PropertyMetadata(null));
        public static void Dummy() { }

        /// <summary>
        /// M always returns this same list, so replacing its contents never changes the object M
        /// refers to.
        /// </summary>
        public ObservableList<LabelItem> Items = new ObservableList<LabelItem>();
        public IEnumerable M { get { return Items; } }
        public string Name { get { return "aaa"; } }

        private ImageBrush imageBrush = new ImageBrush();

        public void ResetItems()
        {
            // Clear raises a single Reset notification, followed by one Add for each of the two
            // new items.
            Items.Clear();
            Items.Add(new LabelItem("aaa"));
            Items.Add(new LabelItem("bbb"));

        }

        public ListViewModel()
        {
            Items.Add(new LabelItem("aaa"));
            Items.Add(new LabelItem("bbb"));
            Items.Add(new LabelItem("bbb"));
            Items.Add(new LabelItem("bbb"));
            Items.Add(new LabelItem("aaa"));
            Items.Add(new LabelItem("bbb"));
            Items.Add(new LabelItem("bbb"));
            Items.Add(new LabelItem("bbb"));
            imageBrush.Atlas = "Main";
            imageBrush.Sprite = "fasong";
            // Runs after the items are added, so the value stored for M is the already filled list
            // object.
            SetValue(MProperty, M);
        }

        protected override void OnPropertyChanged(BindableProperty p, object oldValue, object newValue)
        {
            base.OnPropertyChanged(p, oldValue, newValue);

            // Compared by reference with the static registration; only Selected changes are
            // logged, at error level.
            if (p == SelectedProperty)
            {
                DebugLog.LogError(newValue);
            }
        }

    }
}
