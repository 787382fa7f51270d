/*
 * Holds the state of one BIOS grid row: whether the attribute is applied, its name and display
 * name, and its combobox options together with the selected index. Every property with a backing
 * field raises PropertyChanged when set. SelectedOption is a view over Options and SelectedIndex,
 * so both stay tied to the same position.
 */
namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    using Torritix.AMTPlugin.Presentation.ExtensionMethods;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Controls;

    public class BIOSDataGridRow : INotifyPropertyChanged
    {
        private bool _selectionsEnabled;
        private bool _rowIsEnabled;
        private bool _apply;
        private string _biosAttribute;
        private int _selectedIndex;
        private ObservableCollection<ComboBoxItem> _options;

        public bool SelectionsEnabled 
        {
            get { return _selectionsEnabled; }
            set 
            { 
                _selectionsEnabled = value;
                OnPropertyChanged("SelectionsEnabled");
            }
        }

        public BIOSDataGridRow(bool apply, string biosAttribute, string biosAttributeDisplayName, IEnumerable<ComboBoxItem> options)
        {
            this.Apply = apply;
            this.BiosAttribute = biosAttribute;
            // An empty display name falls back to the attribute name; a null one throws.
            this.BiosAttributeDisplayName = (biosAttributeDisplayName.Length == 0) ? biosAttribute : biosAttributeDisplayName;
                
            // The options sequence is enumerated again by the collection copy and by
            // GetSelectedIndex. The index depends only on position, so it still matches Options.
            if(options.IsEmpty())
            {
                this.Options = null;
                this.RowIsEnabled = false;
                this.SelectionsEnabled = false;
            }
            else
            {
                this.Options = new ObservableCollection<ComboBoxItem>(options);
                // With exactly one option, the row stays enabled but its choice cannot be changed.
                this.SelectionsEnabled = (Options.Count > 1);
                this.SelectedIndex = GetSelectedIndex(options);
                this.RowIsEnabled = true;
            }
        }

        /// <summary>
        /// The first selected option wins, and 0 is returned when none is selected. Example: for
        /// [Off, On(selected)] the result is 1.
        /// </summary>
        private static int GetSelectedIndex(IEnumerable<ComboBoxItem> options)
        {
            int index = 0;
            foreach (ComboBoxItem option in options)
            {
                if (option.IsSelected)
                {
                    return index;
                }
                index++;
            }

            return 0;
        }

        public bool RowIsEnabled
        {
            get { return _rowIsEnabled; }
            set 
            { 
                _rowIsEnabled = value;
                OnPropertyChanged("RowIsEnabled");
            }
        }

        public bool Apply
        {
            get { return _apply; }
            set 
            { 
                _apply = value;
                OnPropertyChanged("Apply");
            }
        }

        public string BiosAttribute
        {
            get { return _biosAttribute; }
            set 
            { 
                _biosAttribute = value;
                OnPropertyChanged("BiosAttribute");
            }
        }

        public string BiosAttributeDisplayName { get; set; }

        public ComboBoxItem SelectedOption
        {
            get 
            {
                try
                {
                    // Returns null through the catch when Options is null or SelectedIndex is out
                    // of range.
                    return Options[SelectedIndex];
                }
                catch
                {
                    return null;
                }
            }
            set 
            { 
                // Assigning null keeps the current index. A value not found in Options gives -1,
                // after which the getter returns null. Setting SelectedIndex directly does not
                // raise a SelectedOption notice.
                SelectedIndex = (value != null) ? Options.IndexOf(value) : SelectedIndex;
                OnPropertyChanged("SelectedOption");
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set 
            { 
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public ObservableCollection<ComboBoxItem> Options
        {
            get { return _options; }
            set { _options = value; OnPropertyChanged("Options"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
