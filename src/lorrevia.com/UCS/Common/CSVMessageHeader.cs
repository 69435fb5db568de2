/*
 * Holds the owner code and date/time range used to select messages, and converts it to and from a
 * CSV line of four or five fields. Dates and times are kept as the strings given. The UTC
 * boundaries are derived from them on demand: the start falls on the first millisecond of its
 * minute and the end on the last millisecond of its minute. Each date or time setter clears the
 * matching cached boundary, so the cache is rebuilt after any change. The message query code reads
 * the prefixed owner code and both UTC boundaries to build its requests and to find where to stop.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// SendMessageCSVのヘッダクラス。
    /// </summary>
    public class CSVMessageHeader
    {
        /// <summary>
        /// Single-day form: the one date is stored as both the from-date and the to-date, so
        /// CSVString later writes the four-field form.
        /// </summary>
        public CSVMessageHeader(
            string inTargetOwnerCD, string inTargetDate, string inTargetFromTime, string inTargetToTime)
        {
            TargetOwnerCD = inTargetOwnerCD;
            TargetFromDate = inTargetDate;
            TargetFromTime = inTargetFromTime;
            TargetToDate = inTargetDate;
            TargetToTime = inTargetToTime;
        }

        public CSVMessageHeader(
            string inTargetOwnerCD, string inTargetFromDate, string inTargetFromTime,
            string inTargetToDate, string inTargetToTime)
        {
            TargetOwnerCD = inTargetOwnerCD;
            TargetFromDate = inTargetFromDate;
            TargetFromTime = inTargetFromTime;
            TargetToDate = inTargetToDate;
            TargetToTime = inTargetToTime;
        }
        /// <summary>
        /// Parses a line produced by CSVString through the private setter, which throws
        /// UserException unless the line has exactly four or five fields.
        /// </summary>
        public CSVMessageHeader(string inCSVString)
        {
            CSVString = inCSVString;
        }

        public string CSVString
        {
            get
            {
                CSV lCSV;
                // One side reads the field directly and the other goes through the property, but
                // both return the stored string, so equal dates give the compact form. The to-date
                // goes last, at index 4, so the first four columns have the same layout in both
                // forms.
                if (m_TargetFromDate == TargetToDate)
                {
                    lCSV = new CSV(4);
                }
                else
                {
                    lCSV = new CSV(5);
                    lCSV[4] = TargetToDate;
                }
                lCSV[0] = TargetOwnerCD;
                lCSV[1] = TargetFromDate;
                lCSV[2] = TargetFromTime;
                lCSV[3] = TargetToTime;
                return lCSV.Plain;
            }
            // Reverses the getter. A four-field line means a single day, so the from-date at index
            // 1 is copied to the to-date. Any other field count, an empty line included, fails
            // with the whole input in the message.
            private set
            {
                CSV lCSV = new CSV(value, CSV.StringStyle.AllLine);

                if (lCSV.Items.Length == 4)
                {
                    TargetOwnerCD = lCSV[0];
                    TargetFromDate = lCSV[1];
                    TargetFromTime = lCSV[2];
                    TargetToTime = lCSV[3];
                    TargetToDate = lCSV[1];
                }
                else if (lCSV.Items.Length == 5)
                {
                    TargetOwnerCD = lCSV[0];
                    TargetFromDate = lCSV[1];
                    TargetFromTime = lCSV[2];
                    TargetToTime = lCSV[3];
                    TargetToDate = lCSV[4];
                }
                else
                {
                    throw new UserException("Invalid CSV:" + value);
                }
            }
        }

        public string TargetOwnerCD_URI
        {
            get
            {
                // Owner code in the form the REST paths expect; an owner code X becomes cd@X.
                return "cd@" + TargetOwnerCD;
            }
        }

        private string m_TargetOwnerCD;
        public  string  TargetOwnerCD
        {
            get
            {
                return m_TargetOwnerCD;
            }
            set
            {
                m_TargetOwnerCD = value;
            }
        }

        private string  m_TargetFromDate;
        public  string  TargetFromDate
        {
            get
            {
                return m_TargetFromDate;
            }
            set
            {
                m_TargetFromDate = value;
                // Changing the date invalidates the cached start boundary, and the next
                // TargetFromTime_UTC read rebuilds it.
                m_TargetFromTime_UTC = null;
            }
        }
        public  UTCDateTime TargetFromDate_UTCDateTime
        {
            get
            {
                return new UTCDateTime(TargetFromDate, false);
            }
        }

        private string  m_TargetFromTime;
        public  string  TargetFromTime
        {
            get
            {
                return m_TargetFromTime;
            }
            set
            {
                m_TargetFromTime = value;
                m_TargetFromTime_UTC = null;
            }
        }
        public string TargetFromTime_maskedText
        {
            get
            {
                // Expects at least four hhmm characters, so a stored 0930 reads as 09:30.
                return TargetFromTime.Substring(0, 2) + ":" + TargetFromTime.Substring(2, 2);
            }
            set
            {
                // Takes characters 0-1 and 3-4 and drops whatever sits at index 2, so 09:30 is
                // stored as 0930; this also clears the cached UTC start.
                TargetFromTime = value.Substring(0, 2) + value.Substring(3, 2);
            }
        }

        private UTCDateTime m_TargetFromTime_UTC = null;
        public UTCDateTime TargetFromTime_UTC
        {
            get
            {
                // Built lazily from the current date and time strings and reused until a from-date
                // or from-time setter resets it to null.
                if (m_TargetFromTime_UTC == null)
                {
                    m_TargetFromTime_UTC = GetFromTime(TargetFromDate, TargetFromTime);
                }
                return m_TargetFromTime_UTC;
            }
        }
        public static UTCDateTime GetFromTime(string inFromDate, string inFromTime)
        {
            // Joins the date, the hhmm time and a five-digit seconds-and-milliseconds suffix into
            // one string for UTCDateTime. The method is static, so a boundary can be computed
            // without a header.
            return new UTCDateTime(inFromDate + inFromTime+"00000", true);  //秒が未入力のため、0秒扱い。
        }
        private string m_TargetToDate;
        public string TargetToDate
        {
            get
            {
                return m_TargetToDate;
            }
            set
            {
                m_TargetToDate = value;
                m_TargetToTime_UTC = null;
            }
        }
        public UTCDateTime TargetToDate_UTCDateTime
        {
            get
            {
                return new UTCDateTime(TargetToDate, false);
            }
        }

        private string m_TargetToTime;
        public string TargetToTime
        {
            get
            {
                return m_TargetToTime;
            }
            set
            {
                m_TargetToTime = value;
                m_TargetToTime_UTC = null;
            }
        }
        public string TargetToTime_maskedText
        {
            get
            {
                // Same hhmm-to-hh:mm formatting as the from-time; the setter below likewise drops
                // the character at index 2.
                return TargetToTime.Substring(0, 2) + ":" + TargetToTime.Substring(2, 2);
            }
            set
            {
                TargetToTime = value.Substring(0, 2) + value.Substring(3, 2);
            }
        }

        private UTCDateTime m_TargetToTime_UTC = null;
        public UTCDateTime TargetToTime_UTC
        {
            get
            {
                if (m_TargetToTime_UTC == null)
                {
                    m_TargetToTime_UTC = GetToTime(TargetToDate, TargetToTime);
                }
                return m_TargetToTime_UTC;
            }
        }
        public static UTCDateTime GetToTime(string inToDate, string inToTime)
        {
            // Same layout as GetFromTime, but the suffix places the end at the last millisecond of
            // the given minute, so a message created anywhere inside that minute still falls
            // within the range.
            return new UTCDateTime(inToDate + inToTime + "59999", true);  //秒が未入力のため、59秒999ミリ秒扱い。
        }
    }
}
