using EldaLio.VNCViewerControl;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// The remote screen of the session window (VNCViewerControl over the native viewer stand-in).
    /// </summary>
    [Collection("KVMView")]
    public class ViewerTests
    {
        [Fact]
        public void RefreshBeforeTheRemoteScreenIsShownDoesNothing()
        {
            // View > Refresh while no session has shown a screen yet
            using (VNCViewerControl viewer = new VNCViewerControl())
            {
                viewer.RefreshScreen();
            }
        }
    }
}
