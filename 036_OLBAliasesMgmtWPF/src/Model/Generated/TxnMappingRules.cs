/*
 * XmlSerializer classes for the rules packet: a root holding repeated TxnMappingRule elements,
 * each with an Id, a rule name, and wrapped lists of conditions and actions whose fields are XML
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace OLB_AliasesMgmt.WPF.Model.Generated
{
    /// <summary>
    /// The rules packet the host and the rules screens exchange (xsd-shaped):
    /// &lt;TxnMappingRules&gt;&lt;TxnMappingRule&gt;&lt;Id/&gt;&lt;RuleName/&gt;&lt;Conditions&gt;&lt;Condition type operation value
    /// NextLogicalOperator/&gt;&lt;/Conditions&gt;&lt;Actions&gt;&lt;Action type value/&gt;&lt;/Actions&gt;&lt;/TxnMappingRule&gt;...&lt;/TxnMappingRules&gt;
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TxnMappingRules
    {
        /// <summary>
        /// XmlElement puts each rule directly under the root as a TxnMappingRule element, with no
        /// wrapper element around the array.
        /// </summary>
        [XmlElement("TxnMappingRule")]
        public TxnMappingRulesTxnMappingRule[] Items { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TxnMappingRulesTxnMappingRule
    {
        public string Id { get; set; }

        public string RuleName { get; set; }

        /// <summary>
        /// Without an XmlArray name, the list is written inside a &lt;Conditions&gt; wrapper named
        /// after the property. IsNullable=false means null entries are left out rather than written
        /// as nil elements.
        /// </summary>
        [XmlArrayItem("Condition", IsNullable = false)]
        public TxnMappingRulesTxnMappingRuleCondition[] Conditions { get; set; }

        [XmlArrayItem("Action", IsNullable = false)]
        public TxnMappingRulesTxnMappingRuleAction[] Actions { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TxnMappingRulesTxnMappingRuleCondition
    {
        /// <summary>
        /// XmlAttribute without a name takes the property name, so renaming these lower-case
        /// properties renames the packet's attributes.
        /// </summary>
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string operation { get; set; }

        [XmlAttribute]
        public string value { get; set; }

        [XmlAttribute]
        public string NextLogicalOperator { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TxnMappingRulesTxnMappingRuleAction
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
