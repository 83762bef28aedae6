/*
 * One group rule: an attribute id, an operation string and a list of string values, with a helper
 * that drops a single value.
 */
using System;
using System.Collections.Generic;

namespace DLP.UI.Model
{
    public class Rule
    {
        public enum AllowedOperations
        {
            EQUALS,
            NOTEQUALS,
            LESSTHAN,
            GREATERTHAN,
            IN,
            BETWEEEN
        }

        private int ruleID;
        /// <summary>
        /// A double, the same type as Field.Id.
        /// </summary>
        private double attribute;
        private String operation;
        private List<String> values;

        /// <summary>
        /// Values starts as an empty list, so Add and RemoveValue work on a new rule without
        /// further setup.
        /// </summary>
        public Rule()
        {
            this.Values = new List<string>();
        }

        public int RuleID
        {
            get
            {
                return ruleID;
            }

            set
            {
                ruleID = value;
            }
        }

        public double Attribute
        {
            get
            {
                return attribute;
            }

            set
            {
                attribute = value;
            }
        }
        
        public String Operation
        {
            get
            {
                return operation;
            }

            set
            {
                operation = value;
            }
        }

        public List<string> Values
        {
            get
            {
                return values;
            }

            set
            {
                values = value;
            }
        }
        
        /// <summary>
        /// Removes only the first value equal to Id under ordinal string comparison: with Values A,
        /// B, A, RemoveValue("A") leaves B, A. When nothing matches, Find returns null and
        /// Remove(null) leaves the list unchanged; a null entry reached before a match makes the
        /// Equals call throw.
        /// </summary>
        public void RemoveValue(String Id)
        {
            Values.Remove(Values.Find(valueToBeRemoved =>
                        valueToBeRemoved.Equals(Id)));
        }
    }
}
