/*
 * Turns an enum value into display text, using its Description attribute when the member has one
 * and the member name otherwise.
 */
using System;

namespace OLBCustomerCentralClient
{
    /// <summary>
    /// Definition class for OLB
    /// </summary>
    public class CCDefs
    {
        public static string GetDescriptionFromEnum(Enum value)
        {
            // The field is found by the value's name, and SingleOrDefault yields null when that
            // member has no Description attribute.
            System.ComponentModel.DescriptionAttribute attribute
                    = System.Linq.Enumerable.SingleOrDefault<object>(value.GetType()
                        .GetField(value.ToString())
                        .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)) as System.ComponentModel.DescriptionAttribute;
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
