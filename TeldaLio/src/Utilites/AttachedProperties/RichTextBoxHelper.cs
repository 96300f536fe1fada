using System.Windows;
using System.Windows.Documents;

namespace TeldaLio.Utilites.AttachedProperties
{
    public class RichTextBoxHelper : DependencyObject
    {
        /// <summary>
        /// Plain text only, with no formatting. It binds two-way by default, so edits flow back to
        /// the source.
        /// </summary>
        public static readonly DependencyProperty DocumentTextProperty =
            DependencyProperty.RegisterAttached("DocumentText",
                                                    typeof(string),
                                                    typeof(RichTextBoxHelper),
                                                    new FrameworkPropertyMetadata()
                                                    {
                                                        BindsTwoWayByDefault = true,
                                                        PropertyChangedCallback = PropertyChangedCallback
                                                    });

        public static string GetDocumentText(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentTextProperty);
        }

        public static void SetDocumentText(DependencyObject obj, string value)
        {
            obj.SetValue(DocumentTextProperty, value);
        }

        public static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Throws InvalidCastException if attached to anything but a RichTextBox.
            var richTextBox = (System.Windows.Controls.RichTextBox)obj;

            // Removing before adding keeps exactly one handler however often the value changes.
            richTextBox.TextChanged -= TextChangedHandler;
            richTextBox.TextChanged += TextChangedHandler;

            var newText = GetDocumentText(richTextBox);

            var doc = richTextBox.Document;
            var range = new TextRange(doc.ContentStart, doc.ContentEnd);
            // This check stops the loop: setting Text raises TextChanged, which writes the
            // property back. The range ends with a paragraph break that is not part of the value.
            if (range.Text != newText + "\r\n")
            {
                range.Text = newText ?? string.Empty;
            }
        }

        public static void TextChangedHandler(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var richTextBox = (System.Windows.Controls.RichTextBox)sender;

            // Persist our text by setting our DependencyProperty
            var doc = richTextBox.Document;
            var range = new TextRange(doc.ContentStart, doc.ContentEnd);

            var storedText = GetDocumentText(richTextBox);
            var text = range.Text;

            // A whole-document range ends with a paragraph break. For example, "abc" comes back as
            // "abc\r\n", and the break is dropped so the stored value stays "abc".
            if (text.EndsWith("\r\n")) text = text.Substring(0, text.Length - 2);
            if ((storedText ?? string.Empty) != text)
            {
                SetDocumentText(richTextBox, text);
            }
        }
    }
}
