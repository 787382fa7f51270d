/*
 * A view model base that stores the task it was built for in BaseTask, which is set once by the
 * constructor.
 */
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class BaseTaskViewModel : BaseViewModel
    {
        public BaseTaskViewModel(Task task)
        {
            BaseTask = task;
        }

        public Task BaseTask { get; private set; }
    }
}
