/*
 * In builds where DEBUG is defined, checks through TypeDescriptor that a property name exists on a
 * given object, and can throw when it does not.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace ControlLibrary.MVVM
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Class to help ViewModels verify the property names they raise changes for.
    /// </summary>
    public class PropertyChangedDebugBase
    {
        /// <summary>
        /// Warns the developer if this Object does not have a public property with 
        /// the specified name. This method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName, object  instance)
        {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(instance)[propertyName] == null)
            {
                // The check uses the instance argument, not this object, and the message names
                // both the property name and the instance's runtime type.
                string msg = string.Format("The property name {0} is invalid for {1}",
                                           propertyName, instance.GetType());

                // Nothing here assigns the property, so it reads false, and only a subclass that
                // overrides the getter makes an invalid name throw.
                if (ThrowOnInvalidPropertyName)
                { throw new Exception(msg); }
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid property name
        /// is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }


    }
}
