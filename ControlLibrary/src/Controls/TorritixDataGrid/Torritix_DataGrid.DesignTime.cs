/*
 * Seeds a newly placed grid in the WPF designer: it clears any fixed size, stretches it across its
 * container and pins it to the top. It then adds three columns bound by XPath to ID, Name and
 * Slot, and sets a row-details template that shows Name. The designer calls InitializeDefaults
 * once on the new model item, and every change goes through ModelItem properties so it lands in
 * the edited markup.
 */
using System;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design;
using System.Windows.Controls;
using ControlLibrary.Controls.TorritixDataGrid;
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    internal class Torritix_DataGridDefaults : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // NaN is WPF's automatic size, so the grid takes its size from layout rather than from
            // a fixed box.
            item.Properties["Width"].SetValue(Double.NaN);
            item.Properties["Height"].SetValue(Double.NaN);
            item.Properties["HorizontalAlignment"].SetValue(HorizontalAlignment.Stretch);
            item.Properties["VerticalAlignment"].SetValue(VerticalAlignment.Top);

            // The ID column is a text column, so its cells render the bound value as text.
            ModelItem customerID = ModelFactory.CreateItem(context, typeof(DataGridTextColumn));
            ModelItem companyName = ModelFactory.CreateItem(context, typeof(DataGridTextColumn));
            ModelItem contactName = ModelFactory.CreateItem(context, typeof(DataGridTextColumn));

            customerID.Properties["Header"].SetValue("ID");
            companyName.Properties["Header"].SetValue("Name");
            contactName.Properties["Header"].SetValue("Slot");

            // Bindings are given as markup text using XPath rather than Path, so rows are read as
            // XML nodes with children named ID, Name and Slot.
            customerID.Properties["Binding"].SetValue("{Binding XPath=ID}");
            companyName.Properties["Binding"].SetValue("{Binding XPath=Name}");
            contactName.Properties["Binding"].SetValue("{Binding XPath=Slot}");

            // Columns appear in the order they are added: ID, Name, Slot.
            item.Properties["Columns"].Collection.Add(customerID);
            item.Properties["Columns"].Collection.Add(companyName);
            item.Properties["Columns"].Collection.Add(contactName);

            ModelItem dataTemplateDetail = ModelFactory.CreateItem(context, typeof(DataTemplate));
            ModelItem details = ModelFactory.CreateItem(context, typeof(TextBlock));

            details.Properties["Text"].SetValue("{Binding XPath=Name}");

            // The TextBlock becomes the template's root, so each row's details area shows only
            // that row's Name.
            dataTemplateDetail.Properties["VisualTree"].SetValue(details);

            item.Properties["RowDetailsTemplate"].SetValue(dataTemplateDetail);
        }
    }
}
