/*
 * Stand-in for the WPF designer's extensibility types (Microsoft.Windows.Design.*), which only an
 * IDE's designer ships and no package serves. It holds the members ControlLibrary calls: the
 * Feature attribute on Torritix_DataGrid and the DefaultInitializer of Torritix_DataGrid.DesignTime.cs.
 * Only a designer calls them; nothing runs them at run time. The model is kept in memory: an item
 * has a type and named properties, each with a value and a collection of items.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design
{
    /// <summary>The designer's state handed to feature providers.</summary>
    public class EditingContext
    {
    }
}

namespace Microsoft.Windows.Design.Features
{
    /// <summary>Names a feature provider (such as a DefaultInitializer) for the class it is put on.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FeatureAttribute : Attribute
    {
        public FeatureAttribute(Type featureProviderType)
        {
            FeatureProviderType = featureProviderType;
        }

        public Type FeatureProviderType { get; private set; }
    }
}

namespace Microsoft.Windows.Design.Model
{
    /// <summary>Sets the first values of an item newly placed in the designer.</summary>
    public class DefaultInitializer
    {
        public virtual void InitializeDefaults(ModelItem item, EditingContext context)
        {
        }
    }

    /// <summary>An object of the edited markup: its type and its properties by name.</summary>
    public class ModelItem
    {
        public ModelItem(Type itemType)
        {
            ItemType = itemType;
            Properties = new ModelPropertyCollection();
        }

        public Type ItemType { get; private set; }

        public ModelPropertyCollection Properties { get; private set; }
    }

    /// <summary>The properties of an item; a name not seen before gives a new, unset property.</summary>
    public class ModelPropertyCollection
    {
        private readonly Dictionary<string, ModelProperty> _properties = new Dictionary<string, ModelProperty>();

        public ModelProperty this[string name]
        {
            get
            {
                ModelProperty property;
                if (!_properties.TryGetValue(name, out property))
                {
                    property = new ModelProperty();
                    _properties.Add(name, property);
                }
                return property;
            }
        }
    }

    /// <summary>One property of an item: a value, or a collection of items (such as Columns).</summary>
    public class ModelProperty
    {
        public ModelProperty()
        {
            Collection = new ModelItemCollection();
        }

        public object Value { get; private set; }

        public ModelItemCollection Collection { get; private set; }

        public void SetValue(object value)
        {
            Value = value;
        }
    }

    public class ModelItemCollection : List<ModelItem>
    {
    }

    /// <summary>Creates the model item of a new object of a type.</summary>
    public static class ModelFactory
    {
        public static ModelItem CreateItem(EditingContext context, Type itemType)
        {
            return new ModelItem(itemType);
        }
    }
}
