/*
 * A bindable model for one carousel indicator circle. Setting IsHighlighted switches CurrentColor
 * between the highlighted and default colors from StaticConstants, and CurrentColor raises the
 * change notification. The tooltip is read from the repository's CarousalUserControlDictionary
 * using CarousalControlId.
 */
using System.Windows;
using ManagedCommon.BusienssObjects;

namespace HomePageInsights.Model
{
    public class CarouselControlCircleModel : BusinessBase
    {
        #region local vars
        private bool _isHighlighted = false;
        private string _currentColor = StaticConstants.DefaultControlColor;
        private int _carousalControlId = -1;

        #endregion

        #region c'stor

        public CarouselControlCircleModel ()
        {
            // This assignment goes through the setter, so CurrentColor is set by the same path as
            // later changes. Because the color already equals the default, no notification is
            // raised here.
            IsHighlighted = false;
        }
        #endregion

        #region public fields
        
        /// <summary>
        /// Setting this property raises no notification for IsHighlighted itself. Bindings see the
        /// change only through CurrentColor.
        /// </summary>
        public bool IsHighlighted {
            get {
                return _isHighlighted;
            }
            set { 
                this._isHighlighted = value;
                this.CurrentColor = _isHighlighted ? StaticConstants.DefaultHighLightedControlColor : StaticConstants.DefaultControlColor;
            }
        }

        public string CurrentColor {
            get {
                return this._currentColor;
            }
            set { 
                if (value != this._currentColor)
                {
                    this._currentColor = value;
                    NotifyPropertyChanged("CurrentColor");
                }
            }
        }

        public int CarousalControlId {
            get {
                return _carousalControlId;
            }
            set {
                if (this._carousalControlId != value)
                {
                    this._carousalControlId = value;
                    // The notification names the tooltip rather than the id, because the tooltip
                    // is computed from the id.
                    NotifyPropertyChanged("CarousalControlCircleToolTip");
                }
            } 
        }

        public string CarousalControlCircleToolTip {
            // The lookup uses whatever id is currently set, including the initial -1 if the id has
            // not been assigned yet.
            get { return InsightsRepository.Instance.CarousalUserControlDictionary[this._carousalControlId]; }
        }

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }
        #endregion
        
    }
}
