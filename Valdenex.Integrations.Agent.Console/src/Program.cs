/*
 * Runs a console host that starts one shared AgentLauncher, shows a banner and keeps running until
 * Escape is pressed, then stops the same launcher.
 */
using System;

namespace Valdenex.Integrations.Agent.Console
{
    internal class Program
    {
        private static readonly AgentLauncher m_AgentLauncher = new AgentLauncher();

        private static void Main()
        {
            ShowInfo(false);
            // Wait(2000) blocks for at most two seconds and its result is ignored, so the program
            // continues whether or not the start task has finished.
            m_AgentLauncher.Start().Wait(2000);

            ShowInfo();
            // ReadKey(true) does not echo the key, and every key other than Escape just redraws
            // the banner.
            while (System.Console.ReadKey(true).Key != ConsoleKey.Escape)
            {
                ShowInfo();
            }

            System.Console.WriteLine("Avslutter...");
            m_AgentLauncher.Stop();
        }

        private static void ShowInfo(bool includeHowToExit = true)
        {
            System.Console.BackgroundColor = ConsoleColor.DarkMagenta;
            System.Console.WriteLine("************************************************************************************************************");
            System.Console.WriteLine("===                          Valdenex Server i SKY - Integrasjonsagent                                    ===");
            System.Console.WriteLine($"===                                   Versjon: {typeof(AgentLauncher).Assembly.GetName().Version}                                            ===");
            System.Console.WriteLine("===   Denne programvaren må kjøre for at Server i SKY skal kunne kommunisere med lokale integrasjoner.   ===");
            // Only the first banner, printed before Start, leaves out the exit hint.
            if (includeHowToExit) System.Console.WriteLine("===   Trykk ESC for å avslutte agenten...                                                                ===");
            System.Console.WriteLine("************************************************************************************************************");
            System.Console.ResetColor();
        }
        
    }
}
