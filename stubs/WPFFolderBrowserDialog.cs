// Stand-in for the WPFFolderBrowser package, which is not served here: the members that
// MainViewModel.ShowFolderBrowseDialog calls, shown through WinForms' FolderBrowserDialog.
using System.Windows.Forms;

namespace WPFFolderBrowser
{
    public class WPFFolderBrowserDialog
    {
        public bool DereferenceLinks { get; set; }
        public string InitialDirectory { get; set; }
        public bool ShowPlacesList { get; set; }
        public bool AddToMruList { get; set; }
        public string FileName { get; private set; }

        /// <summary>
        /// Starts at InitialDirectory when one is given. OK gives true with the chosen folder in
        /// FileName; anything else gives false.
        /// </summary>
        public bool? ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(InitialDirectory))
                    dialog.SelectedPath = InitialDirectory;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
