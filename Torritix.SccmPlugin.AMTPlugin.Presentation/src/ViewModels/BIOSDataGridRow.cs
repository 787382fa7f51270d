/*
 * Holds one row of a BIOS settings grid as bindable state: an attribute name, its display label,
 * an apply flag, and a list of ComboBoxItem choices with the chosen index. The constructor derives
 * the enabled flags and the starting selection from the supplied options, using GetSelectedIndex
 * to find the first item already marked IsSelected. SelectedOption and SelectedIndex are two views
 * of the same stored index into Options. Every property except BiosAttributeDisplayName raises
 * PropertyChanged through OnPropertyChanged when set, so bound controls refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class BIOSDataGridRow : INotifyPropertyChanged
    {
        #region constructors

        public BIOSDataGridRow(bool apply, string biosAttribute, string biosAttributeDisplayName, IEnumerable<ComboBoxItem> options)
        {
            this.Apply = apply;
            this.BiosAttribute = biosAttribute;
            // An empty display name falls back to the raw attribute name, so ("BootMode", "")
            // shows "BootMode" in the grid.
            this.BiosAttributeDisplayName = biosAttributeDisplayName.Length == 0 ? biosAttribute : biosAttributeDisplayName;

            // With no options the row is disabled and Options stays null, so SelectedOption reads
            // null and SelectedIndex keeps its default of 0.
            if (options.IsEmpty())
            {
                this.Options = null;
                this.RowIsEnabled = false;
                this.SelectionsEnabled = false;
            }
            else
            {
                this.Options = new ObservableCollection<ComboBoxItem>(options);
                // A single option leaves nothing to choose, so selection is only enabled for rows
                // with two or more options.
                this.SelectionsEnabled = (this.Options.Count > 1);
                this.SelectedIndex = GetSelectedIndex(options); // get the item that is "selected"  
                this.RowIsEnabled = true;
            }
        }
        #endregion constructors

        #region methods

        /// <summary>
        /// Loop thru the options and determine which one was selected.  If none were selected, just return the first item.
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        private static int GetSelectedIndex(IEnumerable<ComboBoxItem> options)
        {
            // Returns the zero-based position of the first selected item: for [A, B selected, C
            // selected] the loop returns 1 at B and never reaches C.
            int i = 0;
            foreach ( ComboBoxItem o in options )
            {
                if (o.IsSelected)
                {
                    return i;
                }
                ++i;
            }
            return 0;  // just kluge so it returns first value since we didn't find a select item.
        }

        #endregion private methods

        #region properties

        private bool _selectionsEnabled;
        public bool SelectionsEnabled
        {
            get
            {
                return this._selectionsEnabled;
            }
            set
            {
                _selectionsEnabled = value;
                this.OnPropertyChanged("SelectionsEnabled");
            }
        }

        private bool _rowIsEnabled;
        public bool RowIsEnabled
        {
            get
            {
                return this._rowIsEnabled;
            }
            set
            {
                _rowIsEnabled = value;
                this.OnPropertyChanged("RowIsEnabled");
            }
        }

        private bool _apply;
        public bool Apply
        {
            get
            {
                return _apply;
            }
            set
            {
                this._apply = value;
                this.OnPropertyChanged("Apply");
            }
        }

        private String _biosAttribute;
        public String BiosAttribute
        {
            get
            {
                return this._biosAttribute;
            }
            set
            {
                this._biosAttribute = value;
                this.OnPropertyChanged("BiosAttribute");
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it after construction raises no PropertyChanged, unlike
        /// the other properties.
        /// </summary>
        public String BiosAttributeDisplayName { get; set; }

        public ComboBoxItem SelectedOption
        {
            get
            {
                try
                {
                    // Any failure here, such as Options being null or SelectedIndex being -1 or
                    // past the end, is caught and reported as no selection.
                    return this.Options[this.SelectedIndex];
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                // A null value keeps the current index, while an item not in Options makes IndexOf
                // return -1, after which the getter yields null; both paths still raise
                // SelectedOption after SelectedIndex has raised its own notification.
                this.SelectedIndex = value == null ? this.SelectedIndex : this.Options.IndexOf(value);
                this.OnPropertyChanged("SelectedOption");
            }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                this._selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
            }
        }

        private ObservableCollection<ComboBoxItem> _options;
        public ObservableCollection<ComboBoxItem> Options
        {
            get
            {
                return this._options;
            }
            set
            {
                this._options = value;
                this.OnPropertyChanged("Options"); 
            }
        }

        #endregion properties

        #region events

        /// <summary>
        ///  Allow a callee to know when the contents of this object has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is called anytime this object is changed.
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // When no handler is attached the event field is null, so the check skips raising it.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion events
    }
}
