/*
 * Forwards mouse, wheel and keyboard input from a picture box to an IVNCViewer. Mouse handlers
 * build a button mask with MakeButtonMask, convert the location with PointToImage and call
 * SendPointerEvent. Keys go through two stages. OnKeyDown sends special keys at once and records
 * the event, then OnKeyPress or ProcessMnemonic files the typed character's symbol under that
 * recorded key code. The nested KeyboardState keeps each sent symbol, so OnKeyUp, focus loss and
 * Dispose can send matching releases.
 */
namespace EldaLio.VNCViewerControl
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using EldaLio.VNCViewerSDK;

	/// <summary>
	/// Handle Mouse and Key events, and repaint the pixellBox image.  Used in VNCViewerControl
	/// </summary>
	internal class PixelBufferPixelBox : PictureBox
	{
		private KeyboardState keyboard;
		/// <summary>
		/// Set by the latest OnKeyDown and null before the first one; ProcessCharacter files
		/// characters under its KeyCode so that key's OnKeyUp releases them.
		/// </summary>
		private KeyEventArgs previousKeyEvent;
		protected delegate void Dispose_d(bool disposing);
		private Point lastMouseLocation;
		private IVNCViewer viewer;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewer">IVNCViewer object</param>
		/// <param name="pixelBuffer">Image to drag, resized by *in this class</param>
		public PixelBufferPixelBox(IVNCViewer viewer, PixelBuffer pixelBuffer)
		{
			this.viewer = viewer;
			this.keyboard = new KeyboardState(viewer);
			this.Image = pixelBuffer.Image;
			// Starts at a point no mouse event reports, so the first move is never dropped as a
			// repeat.
			this.lastMouseLocation = new Point(int.MinValue, int.MaxValue);
		}

		/// <summary>
		/// On mouse enter, hide the cursor, since it is going to be drawn server side
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Cursor.Hide and Cursor.Show calls are counted, so this Hide is balanced by the Show
			// in OnMouseLeave.
			Cursor.Hide();
			// Taking focus on enter lets key events arrive here without a click.
			this.Focus();
		}
		/// <summary>
		/// Show the cursor again on mouse leave
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Cursor.Show();
		}
		/// <summary>
		/// Pass mouse move event after translating to the right scale
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.lastMouseLocation == e.Location)
				return;
			// Down is true, so buttons held during a drag stay set; dragging with the left button
			// sends Button1 (1) at each new point.
			viewer.SendPointerEvent(MakeButtonMask(e.Button, true), PointToImage(e.Location));
			this.lastMouseLocation = e.Location;
		}
		/// <summary>
		/// Pass mouse down event after translating to the right scale
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			viewer.SendPointerEvent(MakeButtonMask(e.Button, true), PointToImage(e.Location));
		}
		/// <summary>
		/// Pass mouse up event after translating to the right scale
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// With down false MakeButtonMask starts from 0 and only clears bits, so it returns 0
			// and every button is reported up.
			viewer.SendPointerEvent(MakeButtonMask(e.Button, false), PointToImage(e.Location));
		}
		/// <summary>
		/// Mousewheel is mapped to button 4 (up) and button 5 (down) clicks
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/></param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			VNCPointerDeviceButton mask = MakeButtonMask(e.Button, true);
			VNCPointerDeviceButton delta = (VNCPointerDeviceButton) 0;
			// Windows Forms gives 120 per notch; positive selects Button4, negative Button5, and 0
			// sends nothing.
			int count = e.Delta;
			if (count > 0) {
				delta = VNCPointerDeviceButton.Button4;
			} else {
				if (count < 0) {
					delta = VNCPointerDeviceButton.Button5;
					count = -count;
				}
			}
			Point p = PointToImage(e.Location);
			// One click per wheel notch
			while (count > 0) {
				// Press with the wheel bit, then release without it. Delta 240 gives two clicks,
				// and a partial 60 still gives one because the loop runs while count is above 0.
				viewer.SendPointerEvent(mask | delta, p);
				viewer.SendPointerEvent(mask, p);
				count -= 120;
			}
		}
		/// <summary>
		/// Left maps to 1, middle to 2 and right to 4, so left and right held together give 5;
		/// other buttons add nothing.
		/// </summary>
		private static VNCPointerDeviceButton MakeButtonMask(MouseButtons buttons, bool down)
		{
			VNCPointerDeviceButton vcnButtons = 0;
			if ((buttons & MouseButtons.Left) != 0) {
				if (down) {
					vcnButtons |= VNCPointerDeviceButton.Button1;
				} else {
					vcnButtons &= ~VNCPointerDeviceButton.Button1;
				}
			}
			if ((buttons & MouseButtons.Middle) != 0) {
				if (down) {
					vcnButtons |= VNCPointerDeviceButton.Button2;
				} else {
					vcnButtons &= ~VNCPointerDeviceButton.Button2;
				}
			}
			if ((buttons & MouseButtons.Right) != 0) {
				if (down) {
					vcnButtons |= VNCPointerDeviceButton.Button3;
				} else {
					vcnButtons &= ~VNCPointerDeviceButton.Button3;
				}
			}
			return vcnButtons;
		}
		/// <summary>
		/// Both axes use the width ratio: a 1280-wide image in a 640-wide box gives scale 2, so
		/// (100, 50) becomes (200, 100). The result is then clamped into the image, so x = -5
		/// becomes 0.
		/// </summary>
		private Point PointToImage(Point p)
		{
			if (Size != Image.Size) {
				double scale = (double) Image.Width / Width;
				p.X = (int) (p.X * scale);
				p.Y = (int) (p.Y * scale);
			}
			if (p.X < 0)
				p.X = 0;
			if (p.X >= Image.Width)
				p.X = Image.Width - 1;
			if (p.Y < 0)
				p.Y = 0;
			if (p.Y >= Image.Height)
				p.Y = Image.Height - 1;
			return p;
		}
		/// <summary>
		/// Release Keyboard (so that keydown is unregistered on server)
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/></param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Key up events for held keys would go to the next focused control and leave those
			// keys pressed remotely.
			keyboard.ReleaseAll();
		}
		/// <summary>
		/// Note the SendKeyEvent down is sent on the OnKeyDown event for special keys,
		/// since these cannot be translated by the OnKeyPress event
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			uint key = VNCViewerSDK.SpecialKeyToXKeySymbol((uint) e.KeyCode);
			if (key != VNCViewerSDK.UnconvertibleKey) {
				keyboard.Press(e.KeyCode, key);
				// Stops the same key being sent again as a character by OnKeyPress.
				e.SuppressKeyPress = true;
			}
			// Stored even for special keys so the next typed character is attached to this key
			// code.
			previousKeyEvent = e;
		}
		/// <summary>
		/// Press of unicode character in OnKeyPress event
		/// </summary>
		/// <param name="e">see <see cref="KeyPressEventArgs"/>.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			ProcessCharacter(e.KeyChar);
		}
		/// <summary>
		/// Release the key on the OnKeyUp event
		/// </summary>
		/// <param name="e">see <see cref="KeyEventArgs"/>.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			keyboard.Release(e.KeyCode);
		}
		/// <summary>
		/// Eat keys (prevent next control from stealing them!)
		/// </summary>
		/// <param name="keyData">Key pressed</param>
		/// <returns></returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// Returning true for every key keeps arrows and Tab from driving focus navigation, so
			// they reach OnKeyDown.
			return true;
		}
		/// <summary>
		/// Processes the character and eats keys (prevent next control from stealing them!)
		/// </summary>
		/// <param name="c">Key pressed</param>
		/// <returns>true to show key was handled by control</returns>
		protected override bool ProcessMnemonic(char c)
		{
			if (VNCViewerControl.runningUnderMono) {
				// Fight the Mono input method (Mono sneakily sends [Up] down events mapped to NumPad symbols as the Mnemonic?)
				if ((keyboard.IsPressed(Keys.NumPad0) && c == '0') ||
					(keyboard.IsPressed(Keys.NumPad1) && c == '1') ||
					(keyboard.IsPressed(Keys.NumPad2) && c == '2') ||
					(keyboard.IsPressed(Keys.NumPad3) && c == '3') ||
					(keyboard.IsPressed(Keys.NumPad4) && c == '4') ||
					(keyboard.IsPressed(Keys.NumPad5) && c == '5') ||
					(keyboard.IsPressed(Keys.NumPad6) && c == '6') ||
					(keyboard.IsPressed(Keys.NumPad7) && c == '7') ||
					(keyboard.IsPressed(Keys.NumPad8) && c == '8') ||
					(keyboard.IsPressed(Keys.NumPad9) && c == '9') ||
					(keyboard.IsPressed(Keys.Divide) && c == '/') ||
					(keyboard.IsPressed(Keys.Subtract) && c == '-') ||
					(keyboard.IsPressed(Keys.Add) && c == '+') ||
					(keyboard.IsPressed(Keys.Multiply) && c == '*') ||
					(keyboard.IsPressed(Keys.Decimal) && c == '.')) {
					// Leaving the mnemonic unhandled keeps the numpad digit or operator from being
					// sent a second time.
					return false;
				}
			}
			ProcessCharacter(c);
			return true;
		}
		private void ProcessCharacter(char c)
		{
			uint keySymbol = VNCViewerSDK.UnicodeToXKeySymbol(c);
			if (keySymbol != VNCViewerSDK.UnconvertibleKey) {
				// If ctrl and alt are pressed together, we need to send ctrl-alt-character, but control and alt will
				// be lost since they are the first key to be pressed
				if (keyboard.IsPressed(Keys.ControlKey) && keyboard.IsPressed(Keys.Menu)) {
					// Sends ctrl up, alt up, character down, alt down, ctrl down. KeyboardState
					// still lists ctrl and alt, so their own key ups release them later.
					uint ctrl = keyboard[Keys.ControlKey];
					uint alt = keyboard[Keys.Menu];
					viewer.SendKeyEvent(VNCKeyEventType.Up, ctrl);
					viewer.SendKeyEvent(VNCKeyEventType.Up, alt);
					// Just send newly pressed key down event here
					keyboard.Press(previousKeyEvent.KeyCode, keySymbol);
					viewer.SendKeyEvent(VNCKeyEventType.Down, alt);
					viewer.SendKeyEvent(VNCKeyEventType.Down, ctrl);
				} else {
					if (previousKeyEvent != null) {
						//only send on press, the release is sent by OnKeyUp
						keyboard.Press(previousKeyEvent.KeyCode, keySymbol);
					}
				}
			} else {
				if (previousKeyEvent != null) {
					// The key code is used as a character: Keys.A (65) gives 'A', which is lowered
					// to 'a' before lookup; with no symbol, nothing is sent.
					c = (char) previousKeyEvent.KeyCode;
					if (Char.IsUpper(c))
						c = Char.ToLower(c);
					keySymbol = VNCViewerSDK.UnicodeToXKeySymbol(c);
					if (keySymbol != VNCViewerSDK.UnconvertibleKey) {
						keyboard.Press(previousKeyEvent.KeyCode, keySymbol);
					}
				}
			}
		}
		/// <summary>
		/// Release all keys before disposing, on the UI thread
		/// </summary>
		/// <param name="disposing">true to release managed resources</param>
		protected override void Dispose(bool disposing)
		{
			// Invoke reruns Dispose on the UI thread, where InvokeRequired is false, while the
			// calling thread waits.
			if (this.InvokeRequired) {
				Dispose_d dispose = new Dispose_d(Dispose);
				this.Invoke(dispose, new object[] { disposing });
				return;
			}
			// Released before base.Dispose so no key stays down remotely after the control goes
			// away.
			keyboard.ReleaseAll();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Keep track of what we've pressed down, prevent multiple key down of same key
		/// </summary>
		private class KeyboardState
		{
			/// <summary>
			/// Assigned only under Mono and otherwise null; Release reads it only when
			/// runningUnderMono is true.
			/// </summary>
			private static IDictionary<Keys, Keys> monoWorkarounds;
			private IVNCViewer viewer;
			private IDictionary<Keys, uint> pressedKeys = new System.Collections.Generic.Dictionary<Keys, uint>();

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="viewer">IVNCViewer object to send events to</param>
			public KeyboardState(IVNCViewer viewer)
			{
				this.viewer = viewer;
				// Mono sends key up events relative to the numlock key
				if (VNCViewerControl.runningUnderMono) {
					monoWorkarounds = new SortedList<Keys, Keys>();
					monoWorkarounds[Keys.Insert] = Keys.NumPad0;
					monoWorkarounds[Keys.End] = Keys.NumPad1;
					monoWorkarounds[Keys.Down] = Keys.NumPad2;
					monoWorkarounds[Keys.Next] = Keys.NumPad3;   // "PageDown"
					monoWorkarounds[Keys.Left] = Keys.NumPad4;
					monoWorkarounds[Keys.Right] = Keys.NumPad6;
					monoWorkarounds[Keys.Home] = Keys.NumPad7;
					monoWorkarounds[Keys.Up] = Keys.NumPad8;
					monoWorkarounds[Keys.Prior] = Keys.NumPad9;   // "PageUp"
					monoWorkarounds[Keys.Delete] = Keys.Decimal;
				}
			}
			/// <summary>
			/// Caller is expected to pass the platform independant keysymbol based on VNCViewer and/or .NET ime
			/// </summary>
			/// <param name="key">.NET key enumerated value (for bookeeping, since the keysymbol is re-calculated for released keys)</param>
			/// <param name="keySymbol">encoding or the unicode character or special key as send to the remote VNC machine</param>
			public void Press(Keys key, uint keySymbol)
			{
				// An auto-repeat press overwrites the stored symbol and sends another Down.
				this.pressedKeys[key] = keySymbol;
				viewer.SendKeyEvent(VNCKeyEventType.Down, keySymbol);
			}
			/// <summary>
			/// Release the key prefviously pressed
			/// </summary>
			/// <param name="key">.NET key enumerated value</param>
			public void Release(Keys key)
			{
				// Under Mono, TryGetValue replaces key with its numpad alias, so releasing Keys.Up
				// after NumPad8 went down releases NumPad8; with no alias, the key is ignored.
				if (!IsPressed(key)) {
					// numlock fixes up the keysym (Mono work around)
					if (VNCViewerControl.runningUnderMono && !monoWorkarounds.TryGetValue(key, out key))
						return;
				}
				if (IsPressed(key)) {
					viewer.SendKeyEvent(VNCKeyEventType.Up, pressedKeys[key]);
					this.pressedKeys.Remove(key);
				}
			}
			/// <summary>
			/// Release all pressed keys, for loss of focus, or Dispose
			/// </summary>
			public void ReleaseAll()
			{
				// Clear runs after the loop because changing a dictionary while enumerating it
				// throws.
				foreach (Keys key in pressedKeys.Keys) {
					viewer.SendKeyEvent(VNCKeyEventType.Up, pressedKeys[key]);
				}
				pressedKeys.Clear();
			}
			/// <summary>
			/// Whether the key has been pressed through this keyboard state and not yet released.
			/// </summary>
			/// <param name="key"></param>
			/// <returns></returns>
			public bool IsPressed(Keys key)
			{
				return pressedKeys.ContainsKey(key);
			}
			/// <summary>
			/// Return the platform independant key symbol being held down
			/// </summary>
			/// <param name="key">.NET enumerated key</param>
			/// <returns>platform independant keysymbol</returns>
			public uint this[Keys key] {
				get {
					// Throws KeyNotFoundException for an unpressed key; ProcessCharacter checks
					// IsPressed first.
					return pressedKeys[key];
				}
			}
		}
	}
}
