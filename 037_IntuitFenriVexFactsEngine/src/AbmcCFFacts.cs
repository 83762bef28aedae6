/*
 * Holds one fact record as an integer ID plus key, value and type strings, where each string
 * property reads back as an empty string rather than null, even after null is assigned.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Model class (object) for "ABMCFactsUploadingToServer" table.
    /// </summary>
    public class AbmcCFFacts
    {
        #region ABMC_CF_OBJECTS

        private string fkey = string.Empty;
        private string fvalue = string.Empty;
        private string ftype = string.Empty;
        #endregion

        public int FactID { get; set; }

        /// <summary>
        /// Setting FactKey to null stores null in fkey, yet the getter returns string.Empty;
        /// FactValue and FactType follow the same rule.
        /// </summary>
        public string FactKey
        {
            get 
            {
                if (fkey != null)
                {
                    return fkey;
                }

                return string.Empty;
            }
            set { this.fkey = value; }
        }

        public string FactValue
        {
            get 
            {
                if (fvalue != null)
                {
                    return fvalue;
                }

                return string.Empty;
            }
            set { this.fvalue = value; }
        }

        public string FactType
        {
            get 
            {
                if (ftype != null)
                {
                    return ftype;
                }

                return string.Empty;
            }
            set { this.ftype = value; }
        }


    }
}
