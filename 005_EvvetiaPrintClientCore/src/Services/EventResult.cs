/*
 * Holds a byte result together with the EventHandleLock given at construction; Result can be set
 * later.
 */
namespace Evvetia.Print.Client.Core.Services
{
    using Evvetia.Common.Helper;

    public class EventResult
    {
        public EventResult(EventHandleLock waitHandler)
        {
            WaitHandler = waitHandler;
        }

        public byte[] Result { get; set; }

        public EventHandleLock WaitHandler { get; private set; }
    }
}
