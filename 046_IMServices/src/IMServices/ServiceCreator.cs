using HBServiceEngine;

namespace IMServices
{
    /// <summary>The HomeBase engine makes the Order Checks service through this creator.</summary>
    public class ServiceCreator : IQBServiceCreator
    {
        /// <summary>
        /// Each call returns a new, separate Order Checks service instance.
        /// </summary>
        public IQBService CreateService()
        {
            return new IMServiceWrapper();
        }
    }
}
