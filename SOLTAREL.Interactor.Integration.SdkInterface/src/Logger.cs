using System.IO;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    internal class Logger
    {
        public static void Log(string message)
        {
            // Opens the file in append mode and closes it again on every call, so each line is
            // written to disk straight away.
            using (StreamWriter sw = new StreamWriter(Path.GetTempPath() + "\\InteractorSdk.log", true))
            {
                sw.Write(System.DateTime.Now.ToString() + " " + message + "\r\n");
            }
        }
    }
}
