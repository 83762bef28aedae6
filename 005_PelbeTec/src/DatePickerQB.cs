/*
 * Extends the date picker with single-key shortcuts. A KeyPress handler, wired in
 * InitializeComponent, maps letters and plus or minus to helpers that compute a new date and
 * assign it to Value. Each helper rebuilds the current Value from its year, month and day, which
 * drops the time of day. It then either steps one day at a time until a boundary day is reached,
 * or jumps straight to a fixed day. Out-of-range errors from these steps reach the user through
 * the handler's message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelbeTec
{
    public class DatePickerQB : DateTimePicker
    {
        private System.ComponentModel.IContainer components;

        public DatePickerQB()
        {
            // Attaches the KeyPress handler; without this call no shortcut key reacts.
            InitializeComponent();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Call the OnPaint method of the base class.
            base.OnPaint(pe);
        }

        private void DatePickerQB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Not thread safe.
            // A date outside the supported range results in a MessageBox.
            try
            {
                // Both cases of each letter are listed, so matching ignores case; any other
                // character leaves Value unchanged here.
                switch (e.KeyChar)
                {
                    case 't':
                    case 'T':
                        SetTodayDate();
                        break;

                    case '+':
                        MoveToNextDay();
                        break;

                    case '-':
                        MoveToPreviousDay();
                        break;

                    case 'w':
                    case 'W':
                        MoveOneWeekBack();
                        break;

                    case 'k':
                    case 'K':
                        MoveOneWeekAhead();
                        break;

                    case 'm':
                    case 'M':
                        MoveOneMonthBack();
                        break;

                    case 'h':
                    case 'H':
                        MoveOneMonthAhead();
                        break;

                    case 'y':
                    case 'Y':
                        MoveOneYearBack();
                        break;

                    case 'r':
                    case 'R':
                        MoveOneYearAhead();
                        break;
                }
            }
            catch (System.ArgumentOutOfRangeException exceRange)
            {
                exceRange.ToString();
                MessageBox.Show("Selected date is out of range.");
            }
        }

        private void SetTodayDate()
        {
            Value = System.DateTime.Today;
        }

        private void MoveToNextDay()
        {
            // Rebuilding from the date parts strips the time, so the next day lands at midnight.
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);
            dtTemp = dtTemp.AddDays(1);
            Value = dtTemp;
        }

        private void MoveToPreviousDay()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);
            dtTemp = dtTemp.AddDays(-1);
            Value = dtTemp;
        }

        private void MoveOneWeekAhead()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            // A Saturday is stepped past first, so repeated presses advance a full week each time;
            // e.g. Wednesday goes to the coming Saturday, and that Saturday then goes seven days
            // on.
            if (DayOfWeek.Saturday == dtTemp.DayOfWeek)
            {
                dtTemp = dtTemp.AddDays(1);
            }

            while (DayOfWeek.Saturday != dtTemp.DayOfWeek)
            {
                dtTemp = dtTemp.AddDays(1);
            }

            Value = dtTemp;
        }

        private void MoveOneWeekBack()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            // Mirror of the forward case with Sunday as the stop: a Sunday first steps back one
            // day, so the loop lands on the previous Sunday rather than staying put.
            if (DayOfWeek.Sunday == dtTemp.DayOfWeek)
            {
                dtTemp = dtTemp.AddDays(-1);
            }

            while (DayOfWeek.Sunday != dtTemp.DayOfWeek)
            {
                dtTemp = dtTemp.AddDays(-1);
            }

            Value = dtTemp;
        }

        private void MoveOneMonthBack()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            // Already on the 1st, step into the previous month so the loop finds that month's 1st;
            // e.g. 1 March goes to 28 February, then walks back to 1 February, while 15 March goes
            // straight to 1 March.
            if (1 == dtTemp.Day)
            {
                dtTemp = dtTemp.AddDays(-1);
            }

            while (1 != dtTemp.Day)
            {
                dtTemp = dtTemp.AddDays(-1);
            }

            Value = dtTemp;
        }

        private void MoveOneMonthAhead()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            int lastDateOfTheMonth = GetDaysInMonth(dtTemp);
            // On the last day, step into the next month and recompute its length; without the
            // recompute, 31 January would move to 1 February and the loop would then look for day
            // 31, running on to 31 March.
            if (lastDateOfTheMonth == dtTemp.Day)
            {
                dtTemp = dtTemp.AddDays(1);
                lastDateOfTheMonth = GetDaysInMonth(dtTemp);
            }

            while (lastDateOfTheMonth != dtTemp.Day)
            {
                dtTemp = dtTemp.AddDays(1);
            }

            Value = dtTemp;
        }

        private void MoveOneYearBack()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            // On 1 January the jump is a full year back to 1 January of the prior year; any other
            // date snaps to 1 January of its own year.
            if (1 == dtTemp.Day && 1 == dtTemp.Month)
            {
                dtTemp = dtTemp.AddYears(-1);

                Value = dtTemp;
            }
            else
            {
                DateTime dtStart = new DateTime(dtTemp.Year, 1, 1);

                Value = dtStart;
            }
        }

        private void MoveOneYearAhead()
        {
            DateTime dtTemp = new DateTime(Value.Year, Value.Month, Value.Day);

            // 31 December moves to 31 December of the next year; every other date snaps to 31
            // December of its own year.
            if (31 == dtTemp.Day && 12 == dtTemp.Month)
            {
                dtTemp = dtTemp.AddYears(1);

                Value = dtTemp;
            }
            else
            {
                DateTime end = new DateTime(dtTemp.Year, 12, 31);

                Value = end;
            }
        }

        //Returns the number of days in the specified month and year..
        //Parameters:
        //dt: The month or date.
        //Returns:
        //The number of days in the specified month.
        private int GetDaysInMonth(DateTime dt)
        {
            // Any month not listed below and not February keeps 30 days.
            int mthDays = 30;
            if ((dt.Month == 1) || (dt.Month == 3) || (dt.Month == 5) || (dt.Month == 7) || (dt.Month == 8) || (dt.Month == 10) || (dt.Month == 12))
            {
                mthDays = 31;
            }
            else if (dt.Month == 2)
            {
                mthDays = 28;
                // February gets 29 days whenever the year is a multiple of 4, otherwise 28.
                if ((dt.Year % 4) == 0)
                {
                    mthDays = 29;
                }
            }
            return mthDays;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on the explicit dispose path and only when
            // it exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KeyPress
            // 
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DatePickerQB_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
