/*
 * Writes the program folder reported by Folder as the Path value under
 * HKEY_CURRENT_USER\Software\talmerio and logs any failure through ErrorHandling.
 */
using System;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Records the program's folder in the current user's registry.
    /// </summary>
    public class Registry
    {
        private ErrorHandling? eErrorHandling;

        public void SetREXPath()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // CreateSubKey opens the key for writing and creates it when it is missing; a
                // repeated call overwrites Path.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\talmerio"))
                {
                    key.SetValue("Path", new Folder().GetFolder());
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Registry.cs", "SetREXPath", errmsg.ToString());
            }
        }
    }
}
