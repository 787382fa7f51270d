/*
 * Pairs a task with a schedule flag, both fixed after construction; the one-argument constructor
 * sets the flag to false.
 */
using System.Windows;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.Common
{
    public class EditTask
    {
        public EditTask(Task task, bool schedule)
        {
            Task = task;
            Schedule = schedule;
        }

        public EditTask(Task task)
            : this(task, false)
        {
        }

        public Task Task { get; private set; }
        public bool Schedule { get; private set; }
    }
}
