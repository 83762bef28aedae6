/*
 * Holds one shared QBMoneyBarEstimateEntityData in a static field that is created on first read.
 * Assigning through the setter replaces it, and assigning null makes the next read create a fresh
 * instance; QbParent is a separate per-instance IntPtr.
 */
using System;

namespace QBMoneyBar.DataAccess
{
    public class QBMoneyBarEntityFactory
    {
        public IntPtr QbParent { get; set; }

        private static QBMoneyBarEstimateEntityData _QBMoneyBarEstimateEntityData;
        public static QBMoneyBarEstimateEntityData QBMoneyBarEstimateEntityData
        {
            get
            {
                if (_QBMoneyBarEstimateEntityData == null)
                {
                    _QBMoneyBarEstimateEntityData = new QBMoneyBarEstimateEntityData();
                }
                return _QBMoneyBarEstimateEntityData;
            }
            set
            {
                _QBMoneyBarEstimateEntityData = value;
            }
        }
    }
}
