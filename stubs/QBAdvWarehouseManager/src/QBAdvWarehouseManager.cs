// Stands in for the advanced warehouse manager screens (QBAdvWarehouseManager) (namespace QBAdvWarehouseManager): a
// plain stand-in for the product's screen/service assembly that the features bridge (040) drives. The host's
// warehouse events are recorded in ScreenCalls.log; with no warehouse screen open none is acted on (0).
namespace QBAdvWarehouseManager
{
    public class AdvWarehouseManager
    {
        private static readonly AdvWarehouseManager instance = new AdvWarehouseManager();

        public static AdvWarehouseManager Instance
        {
            get { return instance; }
        }

        /// <summary>Where the host's events go.</summary>
        public WarehouseEvents Event { get; } = new WarehouseEvents();
    }

    /// <summary>The warehouse screens' handling of the host's events.</summary>
    public class WarehouseEvents
    {
        /// <summary>Hands the host's event (its type) to the open warehouse screens; how many acted on it.</summary>
        public int HandleEvents(int eventType)
        {
            ScreenCalls.Record("AdvWarehouseManager.Event.HandleEvents", eventType);
            return 0;
        }
    }
}
