/*
 * Throws ArgumentNullException carrying the given name when the value passed is null.
 */
using System;

namespace Intuit.FenriVex.EventUploader
{
    internal abstract class CommonUtils
    {
        public static void EnsureNotNull<T>(T obj, string objName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(objName);
            }
        }
    }
}
