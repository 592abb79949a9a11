using System;
using System.Diagnostics;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Creates and deletes the daily Windows scheduled task that starts the program for
    /// automation, through schtasks. Where schtasks is missing the failure is logged.
    /// </summary>
    public class Schedule
    {
        private ErrorHandling? eErrorHandling;

        public void ScheduleTask()
        {
            RunSchtasks("/Create /F /SC DAILY /ST 09:00 /TN talmerio /TR \"\\\"" + System.Windows.Forms.Application.ExecutablePath + "\\\"\"", "ScheduleTask");
        }

        public void DeleteScheduleTask()
        {
            RunSchtasks("/Delete /F /TN talmerio", "DeleteScheduleTask");
        }

        private void RunSchtasks(string sArguments, string sFunction)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                var info = new ProcessStartInfo("schtasks", sArguments) { CreateNoWindow = true, UseShellExecute = false };
                using (var proc = Process.Start(info))
                {
                    proc.WaitForExit();
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Schedule.cs", sFunction, errmsg.ToString());
            }
        }
    }
}
