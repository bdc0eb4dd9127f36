using System;
using System.Threading;
using System.Collections.Generic;


namespace RendaNix
{
    abstract class Board
    {
        private Thread _thread;
        internal bool _terminated = false;
        internal int id = 0;
        internal List<SlCan.Message> _outCanFrames = new List<SlCan.Message>();

        public Board(int aId)
        {
            id = aId;
        }

        public void StartThread()
        {
            _thread = new Thread(ThreadMain);
            _thread.Start();
        }

        private void ThreadMain()
        {
            List<SlCan.Message> pko = new List<SlCan.Message>();

            while (!_terminated)
            {
                lock (this._outCanFrames)
                {
                    if (this._outCanFrames.Count > 0 && Globals.State == MachineState.IdlePause)
                    {
                        pko.AddRange(this._outCanFrames);
                        this._outCanFrames.Clear();
                        continue;
                    }
                }

                if (pko.Count > 0)
                {
                    Byte[] Result = new Byte[pko.Count];
                    if (SlCan.DeviceWriteMessages(Globals.hDevices[this.id], pko.ToArray(), (uint)pko.Count, Result) == false || Array.Exists(Result, r => r != 0))
                    {
                        Thread.Sleep(50);
                        SlCan.DeviceWriteMessages(Globals.hDevices[this.id], pko.ToArray(), (uint)pko.Count, Result);
                    }

                    this.TraceTx(pko.ToArray(), (uint)pko.Count);
                    pko.Clear();
                }

                Thread.Sleep(10);
                this.TimeTick();
            }
        }

        public abstract void TimeTick();
        public abstract void TraceTx(SlCan.Message[] msg, uint count);

        public void TerminateThread()
        {
            this._terminated = true;
            this._thread.Join();
        }
    }
}
