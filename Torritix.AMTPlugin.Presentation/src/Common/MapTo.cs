using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Torritix.AMTPlugin.Presentation.Common
{
    //-----------------------------------------------------------------------------------
    // MapTo
    // The MapTo Markup extension takes row name and returns a Integer index value
    // into a grid. The return is typed to match Grid.Row element properties 
    // RowDefinition.Name and Grid.Row values
    //-----------------------------------------------------------------------------------
    [MarkupExtensionReturnType(typeof(int))]
    public class MapTo : MarkupExtension
    {
        private string _name;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MapTo()
        {
        }

        /// <summary>
        /// Alternative constructor 
        /// </summary>
        /// <param name="rowName">Element Name or element .Name= "rowName" tag </param>
        /// <example>
        ///    <RowDefinition Name="row0" Height="Auto"/>
        ///    <RowDefinition Name="row1" Height="Auto"/>
        ///    <RowDefinition Name="row2" Height="Auto"/> 
        ///    You would set the row like this
        ///    <UserControl Grid.Row="{common:MapTo row0}">
        /// </example>
        public MapTo(string rowName)
        {
            _name = rowName;
        }

        /// <summary>
        /// Sets the element name
        /// </summary>
        /// <example>
        ///     <UserControl Grid.Row="{common:MapTo ElementName=row0}">
        /// </example>
        public string ElementName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Get the row value
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Outside a target context, for example with no IProvideValueTarget, the extension
            // returns -1.
            IProvideValueTarget targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            int result = -1;

            if (targetProvider != null)
            {
                FrameworkElement targetObject = targetProvider.TargetObject as FrameworkElement;
                if (targetObject != null)
                {
                    // This dereferences Parent before the Grid check, so an element with no parent
                    // throws here rather than producing the message below.
                    string parentName = targetObject.Parent.ToString();
                    Grid parentGrid = targetObject.Parent as Grid;
                    if (parentGrid != null)
                    {
                        result = GetRowIndex(parentGrid);
                    }
                    else
                    {
                        // The element must be a direct child of a Grid; nesting it inside any
                        // other panel throws at load time.
                        throw new System.NullReferenceException("Grid was not found as the parent of element " + _name + ":" + parentName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The row is looked up by name in the grid's name scope. IndexOf then gives its position,
        /// so "row2" in the documented example resolves to 2.
        /// </summary>
        private int GetRowIndex(Grid parent)
        {
            int result = -1;
            if (parent != null)
            {
                // Find the row via the nameScope
                RowDefinition row = parent.FindName(_name) as RowDefinition;

                // Find the row in the rowdefinition collecton
                if (row != null)
                {
                    result = parent.RowDefinitions.IndexOf(row);
                }
                else
                {
                    // An unknown row name throws rather than quietly returning -1 or row 0.
                    throw new System.NullReferenceException("RowDefinition was not found for name " + _name);
                }
            }
            return result;
        }
    }
}
