/*
 * A message participant identified by a name and a connection id, which defaults to -1 with an
 * empty name. Two addressees are equal only when both name and id match, and the hash is the id
 * alone, so equal objects always have equal hashes. EqualSet compares two lists as unordered
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class QBMsgAddressee
    {
        private string m_name = string.Empty;
        private int m_connectionId = -1;
    
        [Obfuscation(Exclude = true)]
        public string Name { get { return m_name; } set { m_name = value; } }

        [Obfuscation(Exclude = true)]
        public int Id { get { return m_connectionId; } set { m_connectionId = value; } }

        public QBMsgAddressee()
        {
        }

        public QBMsgAddressee(string name, int connectionId)
        {
            m_name = name;
            m_connectionId = connectionId;
        }

        public QBMsgAddressee(QBMsgAddressee copy)
        {
            m_name = copy.m_name;
            m_connectionId = copy.m_connectionId;
        }

        public override string ToString()
        {
            return m_name;
        }

        public override bool Equals(object obj)
        {
            QBMsgAddressee copy = obj as QBMsgAddressee;
            // The name comparison uses string ==, so it is ordinal and case-sensitive.
            return copy == null ? false :
                (copy.m_name == m_name) && (copy.m_connectionId == m_connectionId);
        }

        public override int GetHashCode()
        {
            return m_connectionId;
        }

        public QBMsgAddressee Clone()
        {
            return new QBMsgAddressee(this);
        }
    
        /// <summary>
        /// Returns true when the lists have the same length and every item of left has an Equals
        /// match somewhere in right, in any order. Duplicates are not counted: left [a, a, b] and
        /// right [a, b, b] have three items each and count as equal. Null lists throw.
        /// </summary>
        public static bool EqualSet<T>(IList<T> left, IList<T> right)
        {
            // Compare this list with another to see if the sets of addressees are 'equal'.
            bool areEqual = false;

            if (left.Count == right.Count)
            {
                areEqual = true;
                foreach (T addressee in left)
                {
                    bool foundIt = false;
                    foreach (T compareTo in right)
                    {
                        if (addressee.Equals(compareTo))
                        {
                            foundIt = true;
                            break;
                        }
                    }

                    if (!foundIt)
                    {
                        areEqual = false;
                        break;
                    }
                }
            }
            return areEqual;
        }
    }
}
