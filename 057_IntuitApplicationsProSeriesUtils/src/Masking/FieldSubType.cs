/*
 * Masking field subtypes: a default, date orders with hyphen, slash or dot separators, and SSN and
 * EIN styles.
 */
namespace Intuit.Applications.ProSeries.Utils.Masking
{
 public enum FieldSubType
    {
    eDefault, eDateDefault, eDateMMDDYY, eDateMMDDYYHyphens, eDateMMDDYYSlashes, eDateMMDDYYYY, eDateMMDDYYYYHyphens, eDateMMDDYYYYSlashes, eDateDDMMYY, eDateDDMMYYHyphens, eDateDDMMYYSlashes, eDateDDMMYYDots, eDateDDMMYYYYDots, eSSNDefault, eSSNHyphens, eSSNSlashes, eEINDefault, eEINHyphens, eEINSlashes
    }
}
