/*
 * Writes log text to three files opened together by Start: the given name, and two more with board
 * suffixes, one for power board traffic and one for UI board traffic. Each write locks its own
 * writer, so lines from different threads don't interleave. Writes are dropped while a writer is
 * null, as before Start.
 */
using System.IO;

namespace RendaNix
{
    internal class Logger
    {
        private const string _powerBoardSuffix = ".powerboard.txt";
        private const string _uiBoardSuffix = ".uiboard.txt";

        private static StreamWriter _file;
        private static StreamWriter _filePowerBoard;
        private static StreamWriter _fileUIBoard;

        /// <summary>
        /// Creates or overwrites the three files. For example, "run.log" also opens
        /// "run.log.powerboard.txt" and "run.log.uiboard.txt".
        /// </summary>
        internal static void Start(string fileName)
        {
            _file = new StreamWriter(fileName);
            _filePowerBoard = new StreamWriter(fileName + _powerBoardSuffix);
            _fileUIBoard = new StreamWriter(fileName + _uiBoardSuffix);
        }

        /// <summary>
        /// The writers are closed only if Start created the main file. Each is closed under its own
        /// lock, so a write already in progress finishes first.
        /// </summary>
        internal static void Stop()
        {
            if (_file != null)
            {
                lock (_file)
                {
                    _file.Close();
                }

                lock (_filePowerBoard)
                {
                    if (_filePowerBoard != null)
                    {
                        _filePowerBoard.Close();
                    }
                }

                lock (_fileUIBoard)
                {
                    if (_fileUIBoard != null)
                    {
                        _fileUIBoard.Close();
                    }
                }
            }
        }

        internal static void WriteLine(string text)
        {
            if (_file != null)
            {
                lock (_file)
                {
                    _file.WriteLine(text);
                }
            }
        }

        internal static void WriteLinePowerBoard(string text)
        {
            if (_filePowerBoard != null)
            {
                lock (_filePowerBoard)
                {
                    _filePowerBoard.WriteLine(text);
                }
            }
        }

        internal static void WriteLineUIBoard(string text)
        {
            if (_fileUIBoard != null)
            {
                lock (_fileUIBoard)
                {
                    _fileUIBoard.WriteLine(text);
                }
            }
        }
    }
}
