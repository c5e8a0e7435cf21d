/*
 * Formats dates and times as strings through numbered mode codes, parses strings back into dates
 * and times of day, rearranges fixed-layout date strings and builds a Russian uptime message. The
 * shorter overloads all end in GetFullDateTimeOnDate, defaulting to DateTime.Now and the FullDt
 * mode. The parsing methods use the invariant culture with exact formats. They log failures
 * through UtilHelper.SaveErrorMsg and return a fallback value instead of throwing. UtilHelper in
 * turn relies on this class for log-line timestamps and rotated log file names.
 */
using System;
using System.Globalization;

namespace Updater.Utils
{
    class DateHelper
    {
        /// <summary>
        /// Mode codes for GetFullDateTimeOnDate. Each name spells the digit groups of the result,
        /// and an underscore in a name stands for a literal underscore in the output. A code the
        /// switch does not handle yields an empty string.
        /// </summary>
        public const int FullDt = 0;
        public const int DdMmYyyy_Hhmmss = 1;
        public const int DdMmYyyy = 2;
        public const int HhMmSs = 3;
        public const int DdMmmHh_mmss_Yyyy = 4;
        public const int DdHh = 5;
        public const int YyyyMmDd = 6;
        public const int DdTMmTYyyy = 7;
        public const int Millis3 = 8;
        public const int Dd = 9;
        public const int Hh = 10;
        public const int YyyyMmDd_Hhmmss = 11;
        public const int DdMMyyyy_HHmmssSSS = 12;
        public const int Yyyy = 13;
        public const int HhDMmDSs = 14;
        public const int YyyyMmDdHhmmss = 15;
        /// <summary>
        /// Minutes, seconds and milliseconds joined by the current culture's time separator,
        /// because ':' in a custom format is not a literal.
        /// </summary>
        public const int MMSSFF = 16;
        /// <summary>
        /// GetFullDateTimeOnDate has no case for this value and would return an empty string.
        /// GetDateStrOnDecodedString uses it as the mode for its compact T layout.
        /// </summary>
        public const int YyyyMmDdTHhmm = 17;
        //применение :
        //date1.ToString(DateHelper.yyyyMMddHHmmss, DateTimeFormatInfo.InvariantInfo);
        public const string yyyyMMddHHmmss = "yyyyMMddHHmmss";
        /// <summary>
        /// For ToString or ParseExact; pair it with the invariant culture, since ':' in a custom
        /// format becomes the culture's time separator while '.' stays literal.
        /// </summary>
        public const string ddTmmTyyyyPhhDmmDss = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Current local time in the FullDt layout; UtilHelper writes this in front of every log
        /// line.
        /// </summary>
        public static string GetFullDateTime()
        {
            return GetFullDateTime(FullDt);
        }

        public static string GetFullDateTime(int mode)
        {
            return GetFullDateTimeOnDate(mode, DateTime.Now);
        }

        public static string GetFullDateTimeOnDate(DateTime curDateTime)
        {
            return GetFullDateTimeOnDate(FullDt, curDateTime);
        }

        /// <summary>
        /// Builds the text from separate ToString calls on one value, so all pieces describe the
        /// same instant. Format letters are read in the current culture, and only FullDt takes its
        /// separators from ru-RU. An unknown mode returns an empty string.
        /// </summary>
        public static string GetFullDateTimeOnDate(int mode, DateTime curDateTime)
        {
            // The culture is created on every call but is read only by FullDt. Its separators (a
            // dot for dates, a colon for times) give dd.MM.yyyy HH:mm:ss, ending for example in
            // 14:07:09.
            var dtf = CultureInfo.CreateSpecificCulture("ru-RU").DateTimeFormat;

            string str = string.Empty;
            switch (mode)
            {
                case FullDt:
                    str = curDateTime.ToString("dd");
                    str += dtf.DateSeparator;
                    str += curDateTime.ToString("MM");
                    str += dtf.DateSeparator;
                    str += curDateTime.ToString("yyyy HH");
                    str += dtf.TimeSeparator;
                    str += curDateTime.ToString("mm");
                    str += dtf.TimeSeparator;
                    str += curDateTime.ToString("ss");
                    break;
                // Gives 15 characters, ddMMyyyy_HHmmss. UtilHelper uses this mode to name rotated
                // log files, so the name changes once per second.
                case DdMmYyyy_Hhmmss:
                    str = curDateTime.ToString("dd");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("yyyy_HH");
                    str += curDateTime.ToString("mm");
                    str += curDateTime.ToString("ss");
                    break;
                // Same as DdMmYyyy_Hhmmss with three millisecond digits appended, 18 characters in
                // all.
                case DdMMyyyy_HHmmssSSS:
                    str = curDateTime.ToString("dd");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("yyyy_HH");
                    str += curDateTime.ToString("mm");
                    str += curDateTime.ToString("ss");
                    str += curDateTime.ToString("fff");
                    break;
                // Year first, yyyyMMdd_HHmmss, so these strings sort chronologically as plain
                // text.
                case YyyyMmDd_Hhmmss:
                    str = curDateTime.ToString("yyyy");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("dd");
                    str += curDateTime.ToString("_HH");
                    str += curDateTime.ToString("mm");
                    str += curDateTime.ToString("ss");
                    break;
                case DdMmYyyy:
                    str = curDateTime.ToString("dd");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("yyyy");
                    break;
                case HhMmSs:
                    str += curDateTime.ToString("HH");
                    str += curDateTime.ToString("mm");
                    str += curDateTime.ToString("ss");
                    break;
                case DdMmmHh_mmss_Yyyy:
                    str = curDateTime.ToString("dd ");
                    str += curDateTime.ToString("MMM ");
                    str += curDateTime.ToString("HH:");
                    str += curDateTime.ToString("mm:");
                    str += curDateTime.ToString("ss ");
                    str += curDateTime.ToString(" yyyy");
                    break;
                // Four digits: the two-digit day followed by the two-digit 24-hour hour. GetPwdStr
                // relies on this mode.
                case DdHh:
                    str = curDateTime.ToString("dd");
                    str += curDateTime.ToString("HH");
                    break;
                case YyyyMmDd:
                    str = curDateTime.ToString("yyyy");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("dd");
                    break;
                case DdTMmTYyyy:
                    str = curDateTime.ToString("dd.");
                    str += curDateTime.ToString("MM.");
                    str += curDateTime.ToString("yyyy");
                    break;
                case Millis3:
                    str = curDateTime.ToString("fff");
                    break;
                case Dd:
                    str = curDateTime.ToString("dd");
                    break;
                case Hh:
                    str = curDateTime.ToString("HH");
                    break;
                case Yyyy:
                    str = curDateTime.ToString("yyyy");
                    break;
                case HhDMmDSs:
                    str = curDateTime.ToString("HH:");
                    str += curDateTime.ToString("mm:");
                    str += curDateTime.ToString("ss");
                    break;
                case YyyyMmDdHhmmss:
                    str = curDateTime.ToString("yyyy");
                    str += curDateTime.ToString("MM");
                    str += curDateTime.ToString("dd");
                    str += curDateTime.ToString("HH");
                    str += curDateTime.ToString("mm");
                    str += curDateTime.ToString("ss");
                    break;
                case MMSSFF:
                    str += curDateTime.ToString("mm:");
                    str += curDateTime.ToString("ss:");
                    str += curDateTime.ToString("fff");
                    break;
            }
            return str;
        }

        /// <summary>
        /// Adds the span to the full value, so the time already in dateObject is kept rather than
        /// replaced. A span over 24 hours, or a negative one, moves the date as well.
        /// </summary>
        public static DateTime AddTimeOfDateToDateTime(DateTime dateObject, TimeSpan onlyTime)
        {
            return dateObject.Add(onlyTime);
        }

        public static double ConvertDateTimeToDouble(DateTime dtInput)
        {
            // OLE Automation date: whole days in the integer part and the time of day as the
            // fraction, so noon adds .5.
            return dtInput.ToOADate();
        }

        /// <summary>
        /// Expects dd.MM.yyyy. Longer input is cut to its first ten characters, so a dd.MM.yyyy
        /// HH:mm:ss string parses to its date at midnight. Null or empty input returns
        /// DateTime.MinValue; a string that fails to parse is logged and gives today's date at
        /// midnight.
        /// </summary>
        public static DateTime GetDateFromString(string dateStr)
        {
            if (string.IsNullOrEmpty(dateStr))
            {
                return DateTime.MinValue;
            }

            IFormatProvider ifmp = CultureInfo.InvariantCulture;
            var dt = DateTime.Now.Date;
            if (dateStr.Length > 10)
            {
                dateStr = dateStr.Substring(0, 10);
            }
            try
            {
                dt = DateTime.ParseExact(dateStr, "dd.MM.yyyy", ifmp);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("GetDateFromString (1): " + dateStr + " " + ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// Parses exactly with the caller's format in the invariant culture. Any failure, including
        /// null input, is logged and gives today's date at midnight.
        /// </summary>
        public static DateTime GetDateTimeFromString(string dateStr, string format)
        {
            IFormatProvider ifmp = CultureInfo.InvariantCulture;
            DateTime dt = DateTime.Now.Date;
            try
            {
                dt = DateTime.ParseExact(dateStr, format, ifmp);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("GetDateTimeFromString (2): " + dateStr + " " + ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// Parses HH:mm. ParseExact places the parsed time on today's date, so subtracting the date
        /// leaves only the time: "07:30" gives 07:30:00. On failure the fallback is DateTime.Now,
        /// so the result is the current time of day, seconds included.
        /// </summary>
        public static TimeSpan GetTimeFromString(string timeStr)
        {
            IFormatProvider ifmp = CultureInfo.InvariantCulture;
            DateTime dt = DateTime.Now;
            try
            {
                dt = DateTime.ParseExact(timeStr, "HH:mm", ifmp);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("GetTimeFromString: " + timeStr + " " + ex.Message);
            }
            return dt.Subtract(dt.Date);
        }

        /// <summary>
        /// Day and hour of dt as four digits through DdHh; day 05 at 14 o'clock gives "0514".
        /// </summary>
        public static string GetPwdStr(DateTime dt)
        {
            return GetFullDateTimeOnDate(DdHh, dt);
        }

        /// <summary>
        /// Rearranges fixed-position date strings by slicing them, without checking the characters
        /// in separator positions. Modes 0, 1 and 2 are literal codes used only here; mode 17 is
        /// the YyyyMmDdTHhmm constant. A length that does not fit the mode, an unknown mode, or
        /// null or empty input gives an empty string.
        /// </summary>
        public static string GetDateStrOnDecodedString(string strInput, string delimiterDay, int mode)
        {
            if (string.IsNullOrEmpty(strInput))
            {
                return string.Empty;
            }
            string strOut = string.Empty;
            switch (mode)
            {
                case 0:
                    // dd.MM.yyyy -> yyyy MM dd
                    if (strInput.Length == 10)
                    {
                        // Takes positions 0-1, 3-4 and 6-9 of dd.MM.yyyy; positions 2 and 5 hold
                        // separators and are dropped.
                        string dStr = strInput.Substring(0, 2);
                        string mStr = strInput.Substring(3, 2);
                        string yStr = strInput.Substring(6, 4);
                        strOut = yStr + delimiterDay + mStr + delimiterDay + dStr;
                    }
                    break;
                case 1:
                    // yyyy-MM-dd -> dd MM yyyy
                    if (strInput.Length == 10)
                    {
                        string yStr = strInput.Substring(0, 4);
                        string mStr = strInput.Substring(5, 2);
                        string dStr = strInput.Substring(8, 2);
                        strOut = dStr + delimiterDay + mStr + delimiterDay + yStr;
                    }
                    break;
                case 2:
                    // yyyyMMdd -> dd MM yyyy
                    if (strInput.Length == 8)
                    {
                        string yStr = strInput.Substring(0, 4);
                        string mStr = strInput.Substring(4, 2);
                        string dStr = strInput.Substring(6, 2);
                        strOut = dStr + delimiterDay + mStr + delimiterDay + yStr;
                    }
                    break;
                // Needs the 19-character dd.MM.yyyy HH:mm:ss layout. The seconds at positions
                // 17-18 are dropped.
                case YyyyMmDdTHhmm:
                    //02.09.2015 15:27:14 -> 20150902T1527
                    if (strInput.Length == 19)
                    {
                        string strOutY = strInput.Substring(6, 4);
                        string strOutM = strInput.Substring(3, 2);
                        string strOutD = strInput.Substring(0, 2);
                        string strOutHours = strInput.Substring(11, 2);
                        string strOutMin = strInput.Substring(14, 2);
                        strOut = strOutY + strOutM + strOutD + "T" + strOutHours + strOutMin;
                    }
                    break;
            }
            return strOut;
        }

        /// <summary>
        /// Builds an uptime text in Russian from the time since progStarted. The noun form is
        /// chosen by count: 1, then 2 to 4, then more than 4. Days are whole days; hours and
        /// minutes are remainders after % 24 and % 60. Trace for 1 day 3 hours 25 minutes: the
        /// totals are minutes 1645, hours 27 and days 1, which become 3 hours and 25 minutes and
        /// read "Программа работает 1 день 3 часа 25 минут". Under one minute it returns false with
        /// an empty message.
        /// </summary>
        public static bool GetMsgProgStarted(DateTime progStarted, out string msgOut)
        {
            msgOut = string.Empty;
            string msgWorked = string.Empty;
            // Each total comes from its own DateTime.Now read and is truncated toward zero by the
            // int cast. A progStarted in the future gives negative totals and so no text.
            var minutes = (int)DateTime.Now.Subtract(progStarted).TotalMinutes;
            var hours = (int)DateTime.Now.Subtract(progStarted).TotalHours;
            var days = (int)DateTime.Now.Subtract(progStarted).TotalDays;
            if (days > 0)
            {
                msgWorked += Convert.ToString(days);
                if (days == 1)
                {
                    msgWorked += " день ";
                }
                if (days == 2 || days == 3 || days == 4)
                {
                    msgWorked += " дня ";
                }
                if (days > 4)
                {
                    msgWorked += " дней ";
                }
            }

            if (hours > 0)
            {
                // An exact multiple of 24 hours leaves 0, which adds neither a number nor a word.
                hours = hours % 24;
                if (hours > 0)
                {
                    msgWorked += Convert.ToString(hours);
                }
                if (hours == 1)
                {
                    msgWorked += " час ";
                }
                if (hours == 2 || hours == 3 || hours == 4)
                {
                    msgWorked += " часа ";
                }
                if (hours > 4)
                {
                    msgWorked += " часов ";
                }
            }

            if (minutes > 0)
            {
                minutes = minutes % 60;
                if (minutes > 0)
                {
                    msgWorked += Convert.ToString(minutes);
                }
                if (minutes == 1)
                {
                    msgWorked += " минуту";
                }
                if (minutes == 2 || minutes == 3 || minutes == 4)
                {
                    msgWorked += " минуты";
                }
                if (minutes > 4)
                {
                    msgWorked += " минут";
                }
            }
           
            if (string.IsNullOrEmpty(msgWorked))
            {
                msgOut = string.Empty;
                return false;
            }
            msgOut = "Программа работает " + msgWorked;
            return true;
        }
    }
}
