using System.Text;

namespace TorlanoUIInterractTerminal
{
    /// <summary>
    /// Character set of the Torlano LCD.
    /// </summary>
    internal static class TorlanoFont
    {
        /// <summary>
        /// Converts the LCD bytes of a line into its text.
        /// </summary>
        /// <param name="data">LCD bytes, padded with zeros.</param>
        /// <returns>The text of the line, without the padding.</returns>
        public static string TranslateBytes(byte[] data)
        {
            StringBuilder str = new StringBuilder();

            foreach (byte c in data)
            {
                if (c != 0x00)
                {
                    str.Append((char)c);
                }
            }

            return str.ToString();
        }
    }
}
