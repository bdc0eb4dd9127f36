/*
 * Interface for starting and stopping a thread, taking a counted batch of SlCan events, and
 * signalling state changes.
 */
namespace RendaNix
{
    internal interface ICanThread
    {        
        void StartThread();
        void TerminateThread();
        void ProcessIncomingFrames(SlCan.Event[] evt, uint count);
        void StateChanged();
    }
}
