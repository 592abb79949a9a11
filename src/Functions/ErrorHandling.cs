/*
 * Builds a plain-text report with the class, method, build number and message, then appends it to
 * a file in the log folder beside the executable. Folder supplies that directory, and
 * ConvertString pads each date part to two digits for the file name. A failure while writing the
 * report is dropped, so logging an error never throws back into the catch block that asked for it.
 */
using System;
using System.IO;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Writes each error to a text file named by its second under the log folder beside the
    /// executable.
    /// </summary>
    public class ErrorHandling
    {
        /// <summary>
        /// Rebuilt from scratch on each call, so a report never carries text from an earlier call
        /// on the same instance.
        /// </summary>
        private string? sErr;
        /// <summary>
        /// Opened in append mode for one report and closed right after it.
        /// </summary>
        private StreamWriter? sWriter;
        private Folder? fFolder;

        //*****************************************************************************************
        //*                                                                                       *
        //*     ERROR MESSAGE                                                                     *
        //*                                                                                       *
        //*     All program errors are logged in a special error log for debugging issues.        *
        //*                                                                                       *
        //*****************************************************************************************
        public void ErrorMessage(string sClass, string sFunction, string sMsg)
        {
            // The header's long date and time strings use the current culture, so setting en-US
            // here makes them read the same on every machine.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Every caller shown passes an exception's ToString(), so the message section also
                // carries its stack trace; each section is followed by a blank line.
                sErr = "ALERT INFORMATION (PLEASE READ) - ";
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += "CLASS:\t\t " + sClass;
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += "FUNCTION:\t " + sFunction;
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                // BuildNum is a compile-time constant, so the report names the build that was
                // compiled and not a value read at run time.
                sErr += "BUILD NO:\t " + GlobalSettings.BuildNum;
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += "ALERT MESSAGE:";
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += sMsg;
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += "ADDITIONAL ASSISTANCE:";
                sErr += Environment.NewLine;
                sErr += Environment.NewLine;
                sErr += "For further assistance about this issue please contact support at:  https://support.example.";
                // The folder is created on first use; each of the three lookups goes through a new
                // Folder.
                if (!Directory.Exists(GetFolder() + "\\log"))
                {
                    Directory.CreateDirectory(GetFolder() + "\\log");
                }
                // The name is landscapes_yyyyMMdd_HHmmss.txt, from one reading of the clock. For
                // example 5 Mar 2025 09:07:03 gives landscapes_20250305_090703.txt. Two errors in
                // the same second share the name, and the second is appended after the first.
                DateTime dNow = DateTime.Now;
                // The second argument true appends to an existing file and creates it otherwise.
                // Year needs no padding, while month, day, hour, minute and second go through
                // ConvertString.
                sWriter = new StreamWriter(GetFolder() + "\\log\\landscapes" + "_" + dNow.Year.ToString() + ConvertString(dNow.Month.ToString()) + ConvertString(dNow.Day.ToString()) + "_" + ConvertString(dNow.Hour.ToString()) + ConvertString(dNow.Minute.ToString()) + ConvertString(dNow.Second.ToString()) + ".txt", true);
                sWriter.WriteLine("TELRETIA - ACCUSEASON ADVANCED EDITION - LOG ALERT");
                sWriter.WriteLine("DATE OF LOG: " + dNow.ToLongDateString() + " - " + dNow.ToLongTimeString());
                sWriter.WriteLine("-----------------------------------------------------------------------------------------");
                sWriter.WriteLine(sErr);
                // Close flushes the buffered text to the file.
                sWriter.Close();
            }
            catch (Exception)
            {
                // Any failure, such as a log folder that cannot be created, ends the call quietly,
                // so logging never raises a second error.
                return;
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Returns the folder location where the application is installed                    *
        //*                                                                                       *
        //*****************************************************************************************

        public string GetFolder()
        {
            //
            // Get the folder
            //
            fFolder = new Folder();
            // Returns the executable's directory with no trailing separator, which is why the
            // paths above add a leading backslash.
            return fFolder.GetFolder();
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     CONVERT STRING                                                                    *
        //*                                                                                       *
        //*     Used in the error message function to format numeric dates.                       *
        //*                                                                                       *
        //*****************************************************************************************

        private string ConvertString(string strVal)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Pads only one-character values: "7" becomes "07", while "12" and "2025" pass
            // unchanged.
            if (strVal.Length == 1)
            {
                strVal = "0" + strVal;
            }
            return strVal;
        }
    }
}
