/*
 * Abstract root for view models, adding nothing beyond property change notification.
 */
namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public abstract class BaseViewModel : NotifyPropChanged
    {
        protected BaseViewModel()
        {
        }
    }
}
