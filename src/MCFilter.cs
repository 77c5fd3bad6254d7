/*
 * Holds an active flag and a from/to date range, with both dates starting at the current time.
 * SetFilterFrom and SetFilterTo parse text into the bounds and fall back to the current time
 * instead of failing.
 */
using System;

namespace JalnoRio.MemoCamCE
{
    public class MCFilter
    {

        #region Members

        private DateTime filterFrom;
        private DateTime filterTo;
        private bool active;

        #endregion


        #region Constructors

        public MCFilter()
        {
            Active = false;
            filterFrom = DateTime.Now;
            filterTo = DateTime.Now;
        }

        #endregion


        #region Properties

        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }
        public DateTime FilterFrom
        {
            get
            {
                return filterFrom;
            }
            set
            {
                filterFrom = value;
            }
        }
        public DateTime FilterTo
        {
            get
            {
                return filterTo;
            }
            set
            {
                filterTo = value;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Empty text sets the bound to now without parsing. Null reaches DateTime.Parse, which
        /// throws ArgumentNullException, and unparsable text throws FormatException. Both
        /// exceptions are caught and also give now, so the method returns true in every case.
        /// </summary>
        public bool SetFilterFrom(string dateTime)
        {

            try
            {
                // DateTime.Parse reads the text using the current culture's date formats.
                filterFrom = dateTime == "" ? DateTime.Now : DateTime.Parse(dateTime);

            }
            catch (System.ArgumentNullException)
            {
                filterFrom = DateTime.Now;
            }
            catch (System.FormatException)
            {
                filterFrom = DateTime.Now;
            }
            return true;
        }
        /// <summary>
        /// Follows the same empty, null and bad-text fallback rules as SetFilterFrom, applied to
        /// the upper bound.
        /// </summary>
        public bool SetFilterTo(string dateTime)
        {
            try
            {
                filterTo = dateTime == "" ? DateTime.Now : DateTime.Parse(dateTime);

            }
            catch (System.ArgumentNullException)
            {
                filterTo = DateTime.Now;
            }
            catch (System.FormatException)
            {
                filterTo = DateTime.Now;
            }
            return true;
        }

        #endregion
    }
}
