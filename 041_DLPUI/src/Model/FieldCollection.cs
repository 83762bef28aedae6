/*
 * A list of fields, each a numeric id with a name; each collection starts with a new empty list.
 */
using System.Collections.Generic;

namespace DLP.UI.Model
{
  public  class FieldCollection
    {
        public List<Field> FieldList = new List<Field>();
    }
    public class Field
    {
        /// <summary>
        /// A double, the same type as the fieldId taken by the native value-list calls.
        /// </summary>
        public double Id { get; set; }
        public string Name { get; set; }
    }
}
