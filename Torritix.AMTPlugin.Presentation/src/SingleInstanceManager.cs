/*
 * Entry point that runs the WPF App inside the Visual Basic single-instance framework: the first
 * launch creates and runs App, and later launches only activate that running instance.
 */
using Microsoft.VisualBasic.ApplicationServices;

namespace Torritix.AMTPlugin.Presentation
{
    public class SingleInstanceManager : WindowsFormsApplicationBase
    {
        private App _application;

        [System.STAThreadAttribute()]
        public static void Main(string[] args)
        {
            SingleInstanceManager sim = new SingleInstanceManager();
            sim.Run(args);
        }

        public SingleInstanceManager()
        {
            this.IsSingleInstance = true;
        }
     
        protected override bool OnStartup(StartupEventArgs eventArgs)
        {

            _application = new App();
            _application.InitializeComponent();
            _application.Run();

            // Reached only after the WPF loop ends; false tells the base class not to run its own
            // Windows Forms loop.
            return false;
        }
     
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {

            base.OnStartupNextInstance(eventArgs);
            // The new launch's command-line arguments are not used.
            _application.Activate();
        }
    }
}
