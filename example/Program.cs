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

            if (!connector.Open())
            {
                Console.Error.WriteLine("Error: the CAN device could not be opened.");
                connector.DeInitialize();
                return 1;
            }

            // Each input line "<Main> <Service>" presses buttons, e.g. "LeftButton_01 None".
            string input;
            while ((input = Console.ReadLine()) != null)
            {
                string[] buttons = input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (buttons.Length == 2)
                {
                    connector.DoButtonPress((TorlanoButtons.Main)Enum.Parse(typeof(TorlanoButtons.Main), buttons[0]),
                        (TorlanoButtons.Service)Enum.Parse(typeof(TorlanoButtons.Service), buttons[1]));
                }
            }

            connector.Close();
            connector.DeInitialize();
            return 0;
        }
    }
}
