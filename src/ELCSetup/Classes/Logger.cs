/*
 * Appends each message, prefixed with the current time in the "u" format, to ELCSetup.log in the
 * temp folder, and swallows any failure while writing.
 */
using System;
using System.IO;
namespace ELCSetup.Classes
{
  public static class Logger
  {
    static string logFilename = null;
    public static void Log(string msg)
    {
      try
      {
        logFilename = logFilename ?? Path.Combine(Path.GetTempPath(), "ELCSetup.log");
        using (StreamWriter sw = new StreamWriter(logFilename, true))
        {
          sw.WriteLine(DateTime.Now.ToString("u") + " " + msg);
        }
      }
      catch { }
    }
  } // public static class Logger
}
