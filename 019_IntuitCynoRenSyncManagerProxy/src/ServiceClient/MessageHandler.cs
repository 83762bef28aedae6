using System.Collections.Concurrent;
using System.Threading;

namespace Intuit.CynoRen.SyncManagerProxy.ServiceClient
{
    /// <summary>
    /// Queue of the host's messages: one background thread processes them one at a time, in the order they were dispatched.
    /// </summary>
    internal class MessageHandler
    {
        private readonly BlockingCollection<Message> queue = new BlockingCollection<Message>();

        public MessageHandler()
        {
            new Thread(ProcessMessages) { IsBackground = true, Name = "SyncManagerProxy messages" }.Start();
        }

        public void Enqueue(Message message)
        {
            queue.Add(message);
        }

        private void ProcessMessages()
        {
            foreach (Message message in queue.GetConsumingEnumerable())
            {
                message.Process();
            }
        }
    }
}
