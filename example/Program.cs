/*
 * Drives a Connector from standard input: it registers console handlers for LCD lines, button
 * lights and reboots, initializes and opens the CAN device, turns each input line of two enum
 * names into a button press until input ends, then closes and de-initializes. The exit code is 1
 * when Open fails and 0 otherwise.
 */
using System;
using DorleRix;
using GarlaNo;

namespace DorleRixExample
{
    /// <summary>
    /// Plays the caller of DorleRix, as a test script does through COM.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            IConnector connector = new Connector();

            connector.SetOnLcdLineHandler((line, text) => Console.WriteLine("LCD " + line + ": " + text));
            connector.SetOnButtonLightsHandler(state => Console.WriteLine("Lights: " + state));
            connector.SetOnRebootHandler(() => Console.WriteLine("Reboot"));
            connector.Initialize();

            // The handlers and Initialize come before Open, and a failed Open still needs
            // DeInitialize before the program returns.
            if (!connector.Open())
            {
                Console.Error.WriteLine("Error: the CAN device could not be opened.");
                connector.DeInitialize();
                return 1;
            }

            // Each input line "<Main> <Service>" presses buttons, e.g. "LeftButton_01 None".
            string input;
            TorlanoButtons.Main main;
            TorlanoButtons.Service service;
            while ((input = Console.ReadLine()) != null)
            {
                string[] buttons = input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines without exactly two words, or with a word that neither enum parses, are
                // skipped without any message.
                if (buttons.Length == 2 && Enum.TryParse(buttons[0], out main) && Enum.TryParse(buttons[1], out service))
                {
                    connector.DoButtonPress(main, service);
                }
            }

            connector.Close();
            connector.DeInitialize();
            return 0;
        }
    }
}
