/*
 * Starts a bundled Java runtime with a jar from the application's folder. It puts the bundled DLL
 * folders on the path, then launches javaw.exe with no console window and returns without waiting.
 * Any exception is printed and held on screen until Enter is pressed.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace viewer3d
{
    class Program
    {
        /// <summary>
        /// Splits on backslashes, wraps each segment containing a space in double quotes and
        /// rejoins them, so C:\My App\x becomes C:\"My App"\x.
        /// </summary>
        static string getValidPath(string input ) 
        {
            char[] separator = { '\\' };

            string [] parts = input.Split(separator);

            if (parts == null || parts.Length <= 0)
                return input;

            string result = "";
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part.IndexOf(' ') >= 0)
                {
                    part = "\"" + part + "\"";
                }

                if(i > 0)
                {
                    result += "\\";
                }

                result += part;
            }

            return result;
        }
        static void Main(string[] args)
        {
            try
            {
                string appPath = Application.StartupPath;
                string logPath = Path.Combine(appPath, "logs\\output.log");

                string originalPath = Environment.GetEnvironmentVariable("path");
                string binPath = Path.Combine(appPath, "bin");
                string jrePath = Path.Combine(appPath, "jre\\bin");
                // The bundled bin and jre\bin directories go before the existing path, so
                // the bundled DLLs are found before same-named ones elsewhere on the machine path.
                string pathValue = binPath + ";" + jrePath + ";" + originalPath;
                // This changes only this process's environment, which the child started below
                // inherits.
                Environment.SetEnvironmentVariable("path", pathValue);

                Process proc = new Process();
                proc.StartInfo.FileName = Path.Combine(appPath, "jre\\bin\\javaw.exe");
                // Only the application folder is quoted, giving "C:\My App"\ext;"C:\My
                // App"\ext\atview.jar for a folder with spaces.
                string classPath = "\"" + appPath + "\"" + "\\ext;" + "\"" + appPath + "\"" + "\\ext\\atview.jar";

                // Java starts with a 128 MB heap, which can grow to at most 512 MB.
                proc.StartInfo.Arguments = " -Xms128m -Xmx512m -classpath " + classPath + " com.elsazo.apps.atview.ATView";
                
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.ReadLine();
            }
        }
    }
}
