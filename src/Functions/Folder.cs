using System.IO;
using System.Windows.Forms;

namespace talmerio.Functions
{
    /// <summary>
    /// Resolves the install folder. The log, database and other per-app files are kept there.
    /// </summary>
    public class Folder
    {
        private string? sDir;
        private FileInfo? fFile;

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Returns the folder location where the application is installed                    *
        //*                                                                                       *
        //*****************************************************************************************

        public string GetFolder()
        {
            // Takes the folder of the running executable, not the working directory, so a shortcut
            // that starts elsewhere still finds the app files.
            fFile = new FileInfo(Application.ExecutablePath);
            sDir = fFile.DirectoryName.ToString();
            return sDir;
        }
    }
}
