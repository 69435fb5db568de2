/*
 * Reads the command-line switches for owner, calendar, year and CSV file path, supplying defaults
 * and validating each value in the constructor, which throws on the first bad one. Subclasses can
 * rename switches, change the default year and add switches by overriding the virtual members. All
 * of these are read during base construction, before EXEArguments is built and checked.
 */
namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;
  using System.Collections.Generic;
  using lorrevia.com.UCS.Relay.Common;

  public abstract class MyArgumentsBase {
    protected const string c_InvalidArgument = "Invalid argument ";

    public virtual string Argument_OwnerCD {
      get {
        return "-o";
      }
    }
    public string OwnerCD {
      get {
        return m_OwnerCD;
      }
    }
    public string OwnerCD_URI {
      get {
        return "cd@" + m_OwnerCD;
      }
    }
    public virtual string Argument_CalendarCD {
      get {
        return "-c";
      }
    }
    public string CalendarCD {
      get {
        return m_CalendarCD;
      }
    }
    public virtual string Argument_Year {
      get {
        return "-y";
      }
    }
    protected virtual int DefaultYear {
      get {
        return UTCDateTime.NowDateTime.DateTime.Year;
      }
    }
    public int Year {
      get {
        return m_Year;
      }
    }
    public virtual string Argument_CSVFilePath {
      get {
        return "-cf";
      }
    }
    public FileInfo CSVFileInfo {
      get {
        return m_CSVFileInfo;
      }
    }

    protected EXEArguments EXEArguments { get; private set; }
    /// <summary>
    /// Called from the base constructor, so an override runs before the subclass constructor body
    /// and cannot rely on fields that body sets.
    /// </summary>
    protected virtual void AddArguments(Dictionary<string, string> inArgumentDictionary) { }

    public MyArgumentsBase() {
      if (!INIRelayENV.INIInstance.CheckSetting()) {
        throw new UserException("Application execution environment is not configured properly");
      }

      Dictionary<string, string> argumentDictionary = new Dictionary<string, string>();
      // Owner defaults to the configured primary owner and year to the current UTC year; calendar
      // and CSV path are given null.
      argumentDictionary.Add(Argument_OwnerCD, INIRelayENV.INIInstance.PrimaryOwnerCD);
      argumentDictionary.Add(Argument_CalendarCD, null);
      argumentDictionary.Add(Argument_Year, DefaultYear.ToString());
      argumentDictionary.Add(Argument_CSVFilePath, null);
      AddArguments(argumentDictionary);
      EXEArguments = new EXEArguments(argumentDictionary);

      if (Code_OwnerCD.Check_All(EXEArguments[Argument_OwnerCD], out m_OwnerCD) != Code_OwnerCD.CheckResultCode.OK) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_OwnerCD);
      }

      if (Code_CalendarCD.Check(EXEArguments[Argument_CalendarCD], out m_CalendarCD) != Code_CalendarCD.CheckResultCode.OK) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_CalendarCD);
      }

      if (!int.TryParse(EXEArguments[Argument_Year], out m_Year)) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_Year);
      }
      // The year must lie within the years of UTCDateTime.MinDateTime and MaxDateTime, inclusive
      // at both ends.
      if (UTCDateTime.MinDateTime.DateTime.Year > m_Year) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_Year);
      }
      if (UTCDateTime.MaxDateTime.DateTime.Year < m_Year) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_Year);
      }

      Dictionary<string, string> csvFilePathKeyValues = new Dictionary<string, string>();
      // Placeholders in the path are replaced by the values validated above, so owner "A1" and
      // calendar "C1" turn "%OwnerCD%/%CalendarCD%.csv" into "A1/C1.csv" before the path is
      // checked.
      csvFilePathKeyValues.Add("%OwnerCD%", OwnerCD);
      csvFilePathKeyValues.Add("%CalendarCD%", CalendarCD);
      csvFilePathKeyValues.Add("%Year%", Year.ToString());
      if (FileControl.CheckFilePath(ConvertMethod.StringReplace(EXEArguments[Argument_CSVFilePath], csvFilePathKeyValues, true), out m_CSVFileInfo) != CheckPathResultCode.OK) {
        throw new EXEArgumentsErrorException(c_InvalidArgument + Argument_CSVFilePath);
      }
    }

    public string CompleteMessage {
      get {
        // Joins the four validated values with slashes, using the file's full path.
        return OwnerCD + "/" + CalendarCD + "/" + Year.ToString() + "/" + CSVFileInfo.FullName;
      }
    }

    string m_OwnerCD;
    string m_CalendarCD;
    int m_Year;
    System.IO.FileInfo m_CSVFileInfo;
  }
}
