/*
 * Small helpers for screen code-behind: comparing one value against several, checking a pair of
 * password boxes, and making bound labels or combo boxes re-read their sources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Security.Principal;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using System.Linq;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public static class XamlCodeBehindHelper
    {
        public static bool AllMatch<T>(T match, params T[] matches) where T : IComparable, IEquatable<T>
        {
            // All returns true for an empty sequence, so AllMatch with no values is true.
            return matches.All(m => m.Equals(match));
        }

        public static bool AnyMatch<T>(T match, params T[] matches) where T : IComparable, IEquatable<T>
        {
            // Any returns false for an empty sequence, so AnyMatch with no values is false.
            return matches.Any(m => m.Equals(match));
        }

        /// <summary>
        /// Returns true if passwords match, else shows error and returns false
        /// </summary>
        public static bool MatchPasswords(MainWindow win, PasswordBox ps1, PasswordBox ps2, string none, string noMatch)
        {
            // Only the first box is tested for emptiness; if it is filled but differs from the
            // second box, noMatch is shown instead. Both messages pass ps1 to ShowMessageBox.
            bool isValid = true;
            if (String.IsNullOrEmpty(ps1.Password) == true)
            {
                win.ShowMessageBox(none, true, ps1);
                isValid = false;
            }
            else if (ps1.Password != ps2.Password)
            {
                win.ShowMessageBox(noMatch, true, ps1);
                isValid = false;
            }
            return isValid;
        }

        public static void LabelUpdateTarget(params Label[] labels)
        {
            labels.ToList().ForEach((lbl) =>
            {
                // UpdateTarget makes each label read its bound Content value from the source again
                // right now.
                lbl.GetBindingExpression(ContentControl.ContentProperty).UpdateTarget();
            });
        }

        public static void UpdateTarget(params FrameworkElement[] frameworkElements)
        {
            foreach (FrameworkElement fe in frameworkElements)
            {
                // Label is tested before ComboBox; any other element type gets no update and is
                // only logged as a warning with its Name.
                if (fe is Label)
                {
                    fe.GetBindingExpression(Label.ContentProperty).UpdateTarget();
                }
                else if (fe is ComboBox)
                {
                    fe.GetBindingExpression(ComboBox.ItemsSourceProperty).UpdateTarget();
                }
                else
                {
                    Utils.Logging.Log.write(Utils.LogLevel.warn, "Unsupported Framework Element: " + fe.Name);
                }
            }
        }
    }
}
