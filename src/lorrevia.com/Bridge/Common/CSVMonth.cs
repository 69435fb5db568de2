/*
 * Converts one month of a calendar between a JsonCalendar_Month and a CSV record whose first item
 * is the month and whose other items are holiday days.
 */
namespace lorrevia.com.Bridge.Common {
  using lorrevia.com.UCS.Json;

  public class CSVMonth {
    public JsonCalendar_Month JsonCalendar_Month {
      get {
        return m_JsonCalendar_Month;
      }
    }
    public CSVMonth(string inCSVString) {
      CSVString = inCSVString;
    }
    public CSVMonth(JsonCalendar_Month inJsonCalendar_Month) {
      m_JsonCalendar_Month = inJsonCalendar_Month;
    }
    public string CSVString {
      get {
        CSV csv = new CSV(m_JsonCalendar_Month.Holidays.Length + 1);


        // Numbers are padded to two digits, so month 5 with holidays 3 and 14 gives the items
        // "05", "03" and "14".
        csv[0] = m_JsonCalendar_Month.Month.ToString("00");
        for (int i = 0; i < m_JsonCalendar_Month.Holidays.Length; i++) {
          csv[i + 1] = m_JsonCalendar_Month.Holidays[i].ToString("00");
        }

        return csv.Plain;
      }
      private set {
        CSV csv = new CSV(value, CSV.StringStyle.Plain);
        if (csv.Items.Length == 0) {
          throw new UserException("Invalid CSV Record(No Item)");
        }

        m_JsonCalendar_Month = new JsonCalendar_Month();
        // Items are checked only for being integers, not against month or day ranges; a
        // non-numeric item throws UserException quoting the whole record.
        m_JsonCalendar_Month.Month = doGetInt(value, csv[0]);
        m_JsonCalendar_Month.Holidays = new int[csv.Items.Length - 1];
        for (int i = 1; i < csv.Items.Length; i++) {
          m_JsonCalendar_Month.Holidays[i - 1] = doGetInt(value, csv[i]);
        }
      }
    }

    private int doGetInt(string inRecordString, string inItemString) {
      int resultInt;
      if (!int.TryParse(inItemString, out resultInt)) {
        throw new UserException("Invalid CSV Record(Not Numeric):" + inRecordString);
      }
      return resultInt;
    }

    private JsonCalendar_Month m_JsonCalendar_Month;
  }
}
