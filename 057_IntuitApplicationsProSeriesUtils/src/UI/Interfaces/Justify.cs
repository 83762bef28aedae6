namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
    public enum Justify
    {
        /// <summary>
        /// Implicit values 0 to 5 must line up with the codes noted beside each member, so keep
        /// this order.
        /// </summary>
        eCenter,			// 0  = TH_MSGDLGJUST_CENTER
        eLeftTop,			// 1  = unused (but also TH_MSGDLGJUST_CENTER)
        eRightTop,			// 2  = TH_MSGDLGJUST_RIGHTTOP
        eRightBottom,		// 3  = TH_MSGDLGJUST_RIGHTBOTTOM
        eLeftBottom,		// 4  = TH_MSGDLGJUST_LEFTBOTTOM
        eCenterParent       // 5  = unused (but like TH_MSGDLGJUST_CENTER except positions us over parent!)
    }

    public enum JustifyTo
    {
        /// <summary>
        /// Implicit values 0 and 1 must match the noted codes, so keep this order.
        /// </summary>
        eApplication, //  = 0  TH_MSGDLGJUST_ON_APPLICATION
        eScreen // = 1  TH_MSGDLGJUST_ON_SCREEN
    }
}
