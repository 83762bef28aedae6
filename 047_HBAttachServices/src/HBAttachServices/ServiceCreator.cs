/*
 * Creates the payroll attach service implementation whenever the engine requests a service.
 */
using HBServiceEngine;
using PayrollHBAttach;

namespace HBAttachServices
{
    public class ServiceCreator : IQBServiceCreator
    {        
        public IQBService CreateService()
        {
            return new PayrollServiceImpl();
        }
    }
}
