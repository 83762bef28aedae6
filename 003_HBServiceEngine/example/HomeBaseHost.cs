using System;
using HBServiceEngine;

namespace HomeBaseHost
{
    /// <summary>
    /// Does the host's part of the HomeBase: starts the engine over the HomeBase folder beside
    /// HBServiceEngine.dll, prints the tiles, runs the tile actions given as serviceID:subTypeID,
    /// then unloads the services as the host does when it closes the HomeBase.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            QBServiceManager manager = QBServiceManager.Instance;
            manager.LoadServices();
            foreach (srvMetaData tile in manager.GetServiceMetaData())
            {
                Console.WriteLine("tile {0}/{1}: \"{2}\" - \"{3}\" icon {4} subscribed {5} priority {6}", tile.serviceID, tile.subTypeID,
                    tile.srvText4Image, tile.srvTextunderImage, tile.srvIcon, tile.isSubscribed, tile.priority);
            }
            foreach (string action in args)
            {
                string[] ids = action.Split(new[] { ':' }, 2);
                IQBService service = manager.GetService(ids[0]);
                Console.WriteLine("{0}: {1}", action, service == null ? "no such service" : service.Execute(ids.Length > 1 ? ids[1] : "").ToString());
            }
            manager.UnloadServices();
            Console.WriteLine("unloaded: {0} tiles", manager.GetServiceMetaData().Count);
            return 0;
        }
    }
}
