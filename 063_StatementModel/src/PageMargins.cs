/*
 * Holds six page margin values (left, top, right, bottom, header and footer) as plain settable
 * doubles, with no check on range or sign.
 */
namespace StatementModel
{
    public class PageMargins
    {
        #region Members
        private double _left;
        private double _top;
        private double _right;
        private double _bottom;
        private double _header;
        private double _footer;
        #endregion

        #region Properties
        public double Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public double Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public double Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public double Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        public double Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public double Footer
        {
            get { return _footer; }
            set { _footer = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The parameterless form fills 0.75 for left and right, 1.0 for top and bottom, and 0.5
        /// for header and footer.
        /// </summary>
        public PageMargins()
        {
            _left = 0.75; // 0.75
            _top = 1.0; // 1
            _right = 0.75; // 0.75
            _bottom = 1.0; // 1
            _header = 0.5; // 0.5
            _footer = 0.5; // 0.5
        }

        /// <summary>
        /// The arguments come in the order top, left, bottom, right, header, footer, which is not
        /// the field order, so positional calls must follow this order.
        /// </summary>
        public PageMargins(double top, double left, double bottom, double right, double header, double footer)
        {
            _top = top;
            _left = left;
            _bottom = bottom;
            _right = right;
            _header = header;
            _footer = footer;
        }
        #endregion
    }
}
