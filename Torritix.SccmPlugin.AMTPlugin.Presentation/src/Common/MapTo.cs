/*
 * Supplies a XAML markup extension that turns a row name into that row's index within the target
 * element's parent Grid. The name comes from the constructor argument or from ElementName.
 * ProvideValue finds the parent Grid, and GetRowIndex resolves the name inside it.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    #region Namespaces
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    #endregion

    /// <summary>
    /// Provides the integer index of the named grid row.  Use this to prevent
    /// the dependency on ROW index rather than row name.  Note that the row
    /// must have a local name.
    /// </summary>
    [MarkupExtensionReturnType(typeof(int))]
    public class MapTo : MarkupExtension
    {
        string _name;

        public MapTo() : base() { }

        public MapTo(string rowName)
            : base()
        {
            _name = rowName;
        }
        public string ElementName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns -1 when no IProvideValueTarget is available or the target is not a
        /// FrameworkElement. A FrameworkElement whose parent is not a Grid throws instead of
        /// returning a value.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget provideValueTarget = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));

            int rowIndex = -1;

            if (provideValueTarget != null)
            {
                FrameworkElement fe = provideValueTarget.TargetObject as FrameworkElement;
                if (fe != null)
                {
                    string parentName = fe.Parent.ToString();
                    Grid parent = fe.Parent as Grid;
                    if (parent != null)
                    {
                        //find the row
                        rowIndex = GetRowIndex(parent);
                    }
                    else
                    {
                        throw new NullReferenceException("Grid was not found as the parent of element " + _name + ":" + parentName);
                    }
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// FindName searches the grid's name scope, so the row must carry a name. With rows named
        /// Header and Body, Body yields 1. A name that resolves to nothing, or to something other
        /// than a RowDefinition, throws.
        /// </summary>
        int GetRowIndex(Grid parent)
        {
            int returnValue = -1;
            if (parent != null)
            {
                RowDefinition row = parent.FindName(_name) as RowDefinition;
                if (row != null)
                {
                    returnValue = parent.RowDefinitions.IndexOf(row);
                }
                else
                {
                    throw new NullReferenceException("RowDefinition was not found for name " + _name);
                }
            }

            return returnValue;
        }

         
    }
}
