/*
 * Lets XAML set a file path on a RichTextBox and shows that file's RTF content in it, reloading
 * the file each time the attached value changes.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PelvaTec.Installer.Helpers
{
    public class RichTextBoxHelper : DependencyObject
    {
        /// <summary>
        /// The callback runs on every value change, and the value must be the path of an existing,
        /// readable RTF file, since File.Open or Load throws otherwise.
        /// </summary>
        public static readonly DependencyProperty DocumentPathProperty =
            DependencyProperty.RegisterAttached("DocumentPath", typeof(string), typeof(RichTextBoxHelper),
            new FrameworkPropertyMetadata(
                null,
               (obj, e) =>
               {
                   // Because of this direct cast, the property may be attached only to a
                   // RichTextBox.
                   var richTextBox = (RichTextBox)obj;
                   // Shared read access lets other readers keep the file open during the load.
                   using (var fileStream = File.Open((string)GetDocumentPath(richTextBox), FileMode.Open, FileAccess.Read, FileShare.Read))
                   {
                       // If file open taking long time, loading file in another stream,
                       // then replace richTextBox document.
                       var newDocument = new FlowDocument();
                       new TextRange(newDocument.ContentStart, newDocument.ContentEnd).Load(fileStream, DataFormats.Rtf);
                       // The box gets the new document only after Load succeeds, so a failed load
                       // leaves the old content in place.
                       richTextBox.Document = newDocument;
                   }
               }));

        public static string GetDocumentPath(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentPathProperty);
        }

        public static void SetDocumentPath(DependencyObject obj, string value)
        {
            obj.SetValue(DocumentPathProperty, value);
        }
    }
}
