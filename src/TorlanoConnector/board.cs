/*
 * Base class for a per-board worker thread. It sends queued CAN messages to the board's device and
 * calls TimeTick after each pause of about 10 ms. Producers add messages to _outCanFrames under a
 * lock on that list, and the thread takes them only while Globals.State is IdlePause.
 */
using System;
using System.Threading;
using System.Collections.Generic;


namespace RendaNix
{
    abstract class Board
    {
        private Thread _thread;
        internal bool _terminated = false;
        /// <summary>
        /// Index into Globals.hDevices that selects this board's device.
        /// </summary>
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
            List<SlCan.Message> pendingFrames = new List<SlCan.Message>();

            while (!_terminated)
            {
                lock (this._outCanFrames)
                {
                    // In any other state the messages wait in _outCanFrames. The continue
                    // re-enters the loop at once, so the whole queue is drained before one batch
                    // is written.
                    if (this._outCanFrames.Count > 0 && Globals.State == MachineState.IdlePause)
                    {
                        pendingFrames.AddRange(this._outCanFrames);
                        this._outCanFrames.Clear();
                        continue;
                    }
                }

                if (pendingFrames.Count > 0)
                {
                    Byte[] status = new Byte[pendingFrames.Count];
                    // A failed call, or any nonzero per-message status, triggers one retry after
                    // 50 ms. The retry's result is not checked, and TraceTx runs either way.
                    if (SlCan.DeviceWriteMessages(Globals.hDevices[this.id], pendingFrames.ToArray(), (uint)pendingFrames.Count, status) == false || Array.Exists(status, r => r != 0))
                    {
                        Thread.Sleep(50);
                        SlCan.DeviceWriteMessages(Globals.hDevices[this.id], pendingFrames.ToArray(), (uint)pendingFrames.Count, status);
                    }

                    this.TraceTx(pendingFrames.ToArray(), (uint)pendingFrames.Count);
                    pendingFrames.Clear();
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
            // Blocks until the loop notices the flag, which can take one sleep plus one TimeTick.
            // StartThread must have run first, because only it sets _thread.
            this._thread.Join();
        }
    }
}
