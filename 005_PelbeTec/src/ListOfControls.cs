using System.Collections.Generic;  // for list of KeyValuePair
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// Maintains an ordered list of controls in order to provide Extended Tab Order to Next or Previous.
    /// We need to use this type of an ordered list, because we need some of the filtering behavior including
    /// possibility to exclude any control(s) from index calculation process of Next(), Previous() methods of this class.
    /// </summary>
    /// <remarks>
    /// Was not made thread safe, because its usage will be mostly sequential.
    /// In case this class was to be changed to thread safe needed a good review;
    /// modification of m_GetNextPreviousInfiniteLoopCount, and modification of the value among internal KeyValuePair
    /// (boolean value controlling inclusion) is variables used frequently in calculation of navigation and filtering process.
    /// </remarks>
    public class ListOfControls : IListOfControls
    {
        /// <summary>
        /// A list of the ordered controls in extended tab order. Those with false KeyValuePair are filtered.
        /// </summary>
        private List<KeyValuePair<Control, bool>> m_List;

        /// <summary>
        /// Infinite loop countering/anti-freezing counter.
        /// </summary>
        private int m_GetNextPreviousInfiniteLoopCount;
        /// <summary>
        /// This is the anchor when the active control is not in the list. It holds the last result
        /// of GetNext or GetPrevious, or the control given to SetCurrentControl.
        /// </summary>
        private Control m_LastValidControl;

        /// <summary>
        /// Index of the first Control in list; Enabled and visible, for use on initial display.
        /// </summary>
        private int m_IndexOfFirstControl = -1;  // by default set so none is processed.

        public ListOfControls()
        {
            m_List = new List<KeyValuePair<Control, bool>>();
        }

        /// <summary>
        /// Duplicates are allowed; GetNext matches the first occurrence and GetPrevious the last.
        /// </summary>
        public void Add(Control ctrl)
        {
            // Controls are kept in the order in which they are added.
            bool bTabStop = true;  // default to true if unspecified.
            KeyValuePair<Control, bool> pair = new KeyValuePair<Control, bool>(ctrl, bTabStop);
            m_List.Add(pair);
        }

        public void Add(Control ctrl, bool bTabStop)
        {
            KeyValuePair<Control, bool> pair = new KeyValuePair<Control, bool>(ctrl, bTabStop);
            m_List.Add(pair);
        }

        /// <summary>
        /// Returns the next included entry after activeControl, wrapping from the end to the start.
        /// A null or unlisted activeControl makes it retry from the last valid control.
        /// </summary>
        public Control GetNext(Control activeControl)
        {
            Control retCtrl = null;
            int iter = 0;
            for (; iter < m_List.Count; iter++)
            {
                if (null != activeControl)
                {
                    if (m_List[iter].Key.Equals(activeControl))
                        break;
                }
            }
            if (iter < m_List.Count)
            {
                // Setting -1 lets ++iter read index 0. For example, with 3 entries and the active
                // one at index 2, index 0 is checked next.
                if (iter == m_List.Count - 1)
                    iter = -1;

                // Count + 2 steps bound the scan, so a list with no included entries cannot loop
                // forever.
                for (int i = 0; i < m_List.Count + 2; i++)
                {
                    if (iter == m_List.Count - 1)
                        iter = -1;

                    if (m_List[++iter].Value)
                        break;
                }               
                retCtrl = m_List[iter].Key;
            }
            else
            {
                // The counter allows two nested retries. If the anchor is not in the list either,
                // or the list is empty, null is returned.
                if (2 == m_GetNextPreviousInfiniteLoopCount)
                    return retCtrl;

                if (null == m_LastValidControl)
                    m_LastValidControl = GetFirstValidControl();

                m_GetNextPreviousInfiniteLoopCount++;
                retCtrl = GetNext(m_LastValidControl);
                // Restoring the counter lets the next top-level call retry again.
                m_GetNextPreviousInfiniteLoopCount--;
            }
            // Null is stored too, so the next fallback starts again from the first valid control.
            m_LastValidControl = retCtrl;
            return retCtrl;
        }

        /// <summary>
        /// Mirrors GetNext: it searches from the end and wraps from the first entry to the last.
        /// </summary>
        public Control GetPrevious(Control activeControl)
        {
            Control retCtrl = null;
            int iter = m_List.Count - 1;
            for (; iter > -1; iter--)
            {
                if (m_List[iter].Key.Equals(activeControl))
                    break;
            }
            if (iter >= 0)
            {
                // Setting Count lets --iter read the last index.
                if (iter == 0)
                    iter = m_List.Count;

                for (int i = 0; i < m_List.Count + 2; i++)
                {
                    if (iter == 0)
                        iter = m_List.Count;

                    if (m_List[--iter].Value)
                        break;
                }
                retCtrl = m_List[iter].Key;
            }
            else
            {
                if (2 == m_GetNextPreviousInfiniteLoopCount)
                    return retCtrl;

                if (null == m_LastValidControl)
                    m_LastValidControl = GetFirstValidControl();

                m_GetNextPreviousInfiniteLoopCount++;
                retCtrl = GetPrevious(m_LastValidControl);
                m_GetNextPreviousInfiniteLoopCount--;
            }
            m_LastValidControl = retCtrl;
            return retCtrl;
        }

        public void SetFirstControl(Control ctrl)
        {
            SetFirstControlIndex(ctrl);
        }

        public void SetCurrentControl(Control ctrl)
        {
            m_LastValidControl = ctrl;
        }

        /// <summary>
        /// Initial first calculated and determined control, with index in list m_IndexOfFirstControl.
        /// </summary>
        /// <returns>First index control calculated</returns>
        public Control GetFirstControl()
        {
            // The returned control's inclusion flag is not checked.
            if (m_IndexOfFirstControl > -1)
            {
                return m_List[m_IndexOfFirstControl].Key;
            }
            return null;
        }

        /// <summary>
        /// The last matching entry wins. An unlisted control leaves the index unchanged, and null
        /// clears it.
        /// </summary>
        private void SetFirstControlIndex(Control ctrl)
        {
            if (null != ctrl)
            {
                for (int i = 0; i < m_List.Count; i++)
                {
                    if (ctrl == m_List[i].Key)
                    {
                        m_IndexOfFirstControl = i;
                    }
                }
            }
            else
                m_IndexOfFirstControl = -1;
        }

        /// <summary>
        /// Scans forward from the first-control index, or from 0, without wrapping. For example,
        /// with A excluded, B included and C excluded, a first index of 2 finds nothing and returns
        /// m_LastValidControl, while no first index returns B.
        /// </summary>
        private Control GetFirstValidControl()
        {
            int iter = 0;
            bool bValidFound = true;
            if (0 == m_List.Count)
                return null;

            if (m_IndexOfFirstControl > -1)
            {
                iter = m_IndexOfFirstControl;
            }

            for (; iter < m_List.Count; iter++)
            {
                if (!m_List[iter].Value)
                {
                    if (m_List.Count - 1 == iter)
                    {
                        bValidFound = false;
                        break;
                    }
                    else
                        continue;
                }
                else
                    break;
            }
            if (bValidFound)
                return m_List[iter].Key;

            return m_LastValidControl;
        }
    }
}
