/*
 * Shows Open and Save file dialogs limited to XML documents and returns the chosen path, or null
 * if the user does not confirm.
 */
using Microsoft.Win32;

namespace ZenlaDex.ConfigArea.Services
{
    public class FileDialogService : IFileDialogService
    {
        private const string DefaultExtension = ".xml";
        /// <summary>
        /// In the pipe-separated filter, "Xml Documents" is the label shown to the user and "*.xml"
        /// is the pattern.
        /// </summary>
        private const string filter = "Xml Documents|*.xml";

        public string OpenFileDialog()
        {
            OpenFileDialog fd = new OpenFileDialog { DefaultExt = DefaultExtension, Filter = filter };

            // ShowDialog returns a nullable bool. Only a value of true counts as a chosen file, so
            // cancelling or closing the dialog gives null.
            bool? result = fd.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return fd.FileName;
            }

            return null;
        }

        public string SaveFileDialog()
        {
            // If the user types a name with no extension, DefaultExt adds ".xml".
            SaveFileDialog fd = new SaveFileDialog { DefaultExt = DefaultExtension, Filter = filter };

            bool? result = fd.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return fd.FileName;
            }

            return null;
        }
    }
}
