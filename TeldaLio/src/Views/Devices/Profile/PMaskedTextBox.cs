/*
 * Builds an IPv4 entry from four three-character text boxes separated by dots. Every edit goes
 * through one TextChanged handler, which trims input that is not an octet and otherwise raises
 * Changed. GetByteArray and SetByteArray move the address between the boxes and a four-byte array.
 * SetByteArray's writes also pass through the handler, so they raise Changed unless notification
 * has been switched off.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.Views.Devices.Profile
{
    /// <summary>
    /// IPv4 address input: four boxes of one octet each (0-255). Changed is raised when any box
    /// changes, unless ToogleTextChangeHandler(false) turned it off.
    /// </summary>
    public class PMaskedTextBox : UserControl
    {
        private bool _raiseChanged = true;

        public TextBox FirstBox { get; } = CreateBox();
        public TextBox SecondBox { get; } = CreateBox();
        public TextBox ThirdBox { get; } = CreateBox();
        public TextBox FourthBox { get; } = CreateBox();

        public event EventHandler Changed;

        public PMaskedTextBox()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (var box in Boxes)
            {
                if (panel.Children.Count > 0)
                    panel.Children.Add(new TextBlock { Text = ".", VerticalAlignment = VerticalAlignment.Bottom });
                box.TextChanged += OnBoxTextChanged;
                panel.Children.Add(box);
            }
            Content = panel;
        }

        /// <summary>
        /// A new array is built on each call, in display and address order.
        /// </summary>
        private TextBox[] Boxes => new[] { FirstBox, SecondBox, ThirdBox, FourthBox };

        private static TextBox CreateBox()
        {
            return new TextBox { Width = 36, MaxLength = 3, HorizontalContentAlignment = HorizontalAlignment.Center };
        }

        /// <summary>
        /// Keeps only a number up to 255 in the box, then raises Changed.
        /// </summary>
        private void OnBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var box = (TextBox)sender;
            int value;
            // Example: typing 7 after 25 gives 257, which fails the range test, so the last
            // character is removed and this call returns without raising Changed. Setting the text
            // re-enters this handler with 25, which passes and raises Changed.
            if (box.Text.Length > 0 && (!int.TryParse(box.Text, out value) || value < 0 || value > 255))
            {
                box.Text = box.Text.Length > 1 ? box.Text.Substring(0, box.Text.Length - 1) : string.Empty;
                box.CaretIndex = box.Text.Length;
                return;
            }

            if (_raiseChanged)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        public void ToogleTextChangeHandler(bool enable)
        {
            _raiseChanged = enable;
        }

        /// <summary>
        /// Octets in address order; an empty box gives 0.
        /// </summary>
        public byte[] GetByteArray()
        {
            var bytes = new byte[4];
            var boxes = Boxes;
            for (int i = 0; i < 4; i++)
            {
                byte value;
                // Any text that byte.TryParse rejects leaves value at 0.
                byte.TryParse(boxes[i].Text, out value);
                bytes[i] = value;
            }
            return bytes;
        }

        public void SetByteArray(byte[] bytes)
        {
            // The array must hold at least four bytes. A shorter one throws
            // IndexOutOfRangeException after the earlier boxes are already set, and null throws at
            // once.
            var boxes = Boxes;
            for (int i = 0; i < 4; i++)
                boxes[i].Text = bytes[i].ToString();
        }
    }
}
