/*
 * Pairs a task with a flag saying whether it is to be scheduled, so both travel as one object; the
 * single-argument constructor sets the flag to false.
 */
using System.Windows;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public class EditTask
    {
        public EditTask(Task task, bool schedule)
        {
            this.Task = task;
            this.Schedule = schedule;
        }

        public EditTask(Task task)
            : this(task, false)
        {}

        #region properties
        public Task Task { get; private set; }
        public bool Schedule { get; private set; }


        #endregion properties


    }
}
