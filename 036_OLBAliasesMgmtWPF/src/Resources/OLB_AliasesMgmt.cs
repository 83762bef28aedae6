/*
 * Declares the enums used to describe rules: the edit operation, the condition or action part,
 * string comparisons with display text, OR/AND logic, and numbered operation codes.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

using OLB_Alias;

namespace OLB_AliasesMgmt.WPF.Resources
{
    #region RuleSpecification
    public enum RuleOperation { Add, Edit, Delete }
    public enum RulePartEnum {Condition, Action}
    public enum StringCompareOptions 
    {
        /// <summary>
        /// The Description text is the display form, for example StartsWith reads "STARTS WITH".
        /// </summary>
        [System.ComponentModel.Description("CONTAINS")]
        Contains,
        [System.ComponentModel.Description("STARTS WITH")]
        StartsWith,
        [System.ComponentModel.Description("ENDS WITH")]
        EndsWith,
        [System.ComponentModel.Description("MATCHES EXACTLY")]
        MatchesExactly,
        [System.ComponentModel.Description("DOES NOT CONTAIN")]
        DoesNotContain,
    }        
    public enum OperatorLogic { OR, AND }
    /// <summary>
    /// Condition codes run 0 to 2, while action codes start at 10, giving Act_Categorize 11 through
    /// Act_TakeNoAction 15, so the value range separates the two groups.
    /// </summary>
    public enum OperationsEnum
    {
        //Operations that work on conditions
        Cond_Description,
        Cond_Payment,
        Cond_Deposits,

        //Operations that work on Actions
        Act_Rename = 10,
        Act_Categorize, //category
        Act_SetClass, // class
        Act_Split, //split account
        Act_FlagForReview, //flag for review
        Act_TakeNoAction
    }
    #endregion
}
