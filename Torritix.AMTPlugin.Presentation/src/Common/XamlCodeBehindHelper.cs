using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace Torritix.AMTPlugin.Presentation.Common
{
    public static class XamlCodeBehindHelper
    {
        /// <summary>
        /// Report validation logic uses this to see if _all_ values in Data model are the same
        /// </summary>
        /// <typeparam name="T">To compare</typeparam>
        /// <param name="match"></param>
        /// <param name="matches"></param>
        /// <returns></returns>
        public static bool AllMatch<T>(T match, params T[] matches) where T : IComparable, IEquatable<T>
        {
            return matches.All(m => m.Equals(match));
        }

        /// <summary>
        /// Report validation logic uses this to see if _any_ values in Data model are the same
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="match"></param>
        /// <param name="matches"></param>
        /// <returns></returns>
        public static bool AnyMatch<T>(T match, params T[] matches) where T : IComparable, IEquatable<T>
        {
            return matches.Any(m => m.Equals(match));
        }

        /// <summary>
        /// Not much of a test - just check if passwords are at least the same and not "" or null
        /// </summary>
        /// <param name="ps1"></param>
        /// <param name="ps2"></param>
        /// <returns></returns>
        public static bool MatchPasswords(MainWindow win, PasswordBox ps1, PasswordBox ps2, string none, string noMatch)
        {
            bool match = true;
            // Only the first box is checked for emptiness; an empty second box fails the match
            // instead.
            if (string.IsNullOrEmpty(ps1.Password))
            {
                win.ShowMessageBox(none, true, ps1);
                match = false;
            }
            else if (ps1.Password != ps2.Password)
            {
                // Both messages focus ps1, even when the difference is in ps2.
                win.ShowMessageBox(noMatch, true, ps1);
                match = false;
            }
            return match;
        }

        public static void LabelUpdateTarget(params Label[] labels)
        {
            // Throws if a label's Content has no binding, since GetBindingExpression then returns
            // null.
            labels.ToList().ForEach(lbl => lbl.GetBindingExpression(Label.ContentProperty).UpdateTarget());
        }

        public static void UpdateTarget(params FrameworkElement[] frameworkElements)
        {
            // Update Target for arbitrary Framework Elements.
            foreach(FrameworkElement element in frameworkElements)
            {
                // Label ctrls always have their content bound to something in the view model,
                // but other value _could_ be bound to that.
                if (element is Label)
                {
                    element.GetBindingExpression(Label.ContentProperty).UpdateTarget();
                }
                else if (element is ComboBox)
                {
                    element.GetBindingExpression(ComboBox.ItemsSourceProperty).UpdateTarget();
                }
                else
                {
                    // Other element types are only logged; their bindings are not refreshed.
                    Utils.Logging.Log.write(Utils.LogLevel.ERROR, "GUI-UDT1: Unsupported Framework Element: " + element.Name);
                }
            }
        }
    }
}
