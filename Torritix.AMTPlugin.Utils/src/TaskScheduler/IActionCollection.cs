/*
 * Declares the Task Scheduler action collection as an embedded COM type, matched to the real
 * interface by its GUID.
 */
namespace TaskScheduler
{
   using System;
   using System.Collections;
   using System.Reflection;
   using System.Runtime.InteropServices;

   [ComImport]
   [Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B")]
   [DefaultMember("Item")]
   [TypeIdentifier]
   public interface IActionCollection: IEnumerable
   {
      /// <summary>
      /// Uses dispatch ID 3. Scheduler casts the returned IAction to IExecAction after asking for
      /// TASK_ACTION_EXEC.
      /// </summary>
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(3)]
      IAction Create([In] _TASK_ACTION_TYPE Type);
   }
}
