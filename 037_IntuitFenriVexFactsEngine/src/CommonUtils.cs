/*
 * Offers a single static guard that throws ArgumentNullException naming the argument when a value
 * is null.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;

    abstract class CommonUtils
    {
        public static void EnsureNotNull<T>(T obj, string objName)
        {
            if (null == obj)
            {
                throw new ArgumentNullException(objName);
            }
        }
    }
}
