using System.Windows.Forms;
using EldaLio.VNCViewerControl;
using EldaLio.VNCViewerSDK;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// The remote screen of the session window (VNCViewerControl over the native viewer stand-in):
    /// its menu's refresh and the keys typed into it.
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
                Assert.Null(Record.Exception(() => viewer.RefreshScreen()));
            }
        }

        [Fact]
        public void FunctionKeysF1ToF4SendTheFunctionKeysyms()
        {
            // the keysyms PixelBufferPixelBox.OnKeyDown sends, from the replacement table (on by default)
            Assert.Equal(0xFFBEu, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.F1));
            Assert.Equal(0xFFBFu, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.F2));
            Assert.Equal(0xFFC0u, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.F3));
            Assert.Equal(0xFFC1u, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.F4));
        }
    }
}
