/*
 * Lists the machine states, with Unknown as the zero default.
 */
namespace RendaNix
{
    public enum MachineState
    {
        Unknown = 0,
        Redirecting,
        IdlePause,
    }
}
