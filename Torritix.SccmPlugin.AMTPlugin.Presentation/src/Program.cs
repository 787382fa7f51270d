/*
 * Runs App through the Visual Basic single-instance framework, so a repeat launch reaches the
 * running instance rather than starting another.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation {
    using System;
    using Microsoft.VisualBasic.ApplicationServices;

    public class SingleInstanceManager : WindowsFormsApplicationBase {
        private App _application;

        [STAThread]
        public static void Main(string[] args) {
            var manager = new SingleInstanceManager();
            manager.Run(args);
        }

        public SingleInstanceManager() {
            // Must be set before Run so later launches are forwarded to this instance.
            IsSingleInstance = true;
        }

        protected override bool OnStartup(StartupEventArgs eventArgs) {
            _application = new App();
            _application.InitializeComponent();
            // Run blocks until App exits; returning false then stops the base class from entering
            // its own Windows Forms loop.
            _application.Run();

            return false;
        }

        /// <summary>Restores the application when a new instance has been launched.</summary>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs) {
            base.OnStartupNextInstance(eventArgs);
            _application.Activate(); //Activate the window
        }
    }
}
