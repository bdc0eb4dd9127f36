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

        internal static void Start(string text)
        {
            _file = new StreamWriter(text);
            _filePowerBoard = new StreamWriter(text + _powerBoardSuffix);
            _fileUIBoard = new StreamWriter(text + _uiBoardSuffix);
        }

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

        internal static void WriteLine(string tmp)
        {
            if (_file != null)
            {
                lock (_file)
                {
                    _file.WriteLine(tmp);
                }
            }
        }

        internal static void WriteLinePowerBoard(string tmp)
        {
            if (_filePowerBoard != null)
            {
                lock (_filePowerBoard)
                {
                    _filePowerBoard.WriteLine(tmp);
                }
            }
        }

        internal static void WriteLineUIBoard(string tmp)
        {
            if (_fileUIBoard != null)
            {
                lock (_fileUIBoard)
                {
                    _fileUIBoard.WriteLine(tmp);
                }
            }
        }
    }
}
