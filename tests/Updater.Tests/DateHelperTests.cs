/*
 * Pins down DateHelper's formatting, parsing, recoding and uptime-message behaviour with fixed
 * inputs. Each test gets its own temp base folder from TempFolderTest, so the error log it reads
 * holds only what that test caused. That log is empty where parsing should succeed and has one
 * line per fallback where it should not. Formatting is checked against the fixed Sample instant,
 * and parsing against strings in day.month.year order.
 */
using System;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class DateHelperTests : TempFolderTest
    {
        /// <summary>
        /// Non-zero milliseconds let the MMSSFF and date-only checks show which parts of the
        /// instant each format keeps.
        /// </summary>
        static readonly DateTime Sample = new DateTime(2015, 9, 2, 15, 27, 14, 123);

        [Fact]
        public void DateAndTimeStamps()
        {
            Assert.Equal("02.09.2015 15:27:14", DateHelper.GetFullDateTimeOnDate(DateHelper.FullDt, Sample));
            Assert.Equal("20150902_152714", DateHelper.GetFullDateTimeOnDate(DateHelper.YyyyMmDd_Hhmmss, Sample));
            // MMSSFF renders minutes, seconds and milliseconds; the hour is not part of it.
            Assert.Equal("27:14:123", DateHelper.GetFullDateTimeOnDate(DateHelper.MMSSFF, Sample));
            // YyyyMmDdTHhmm gives an empty string through this call; the compact T form comes from
            // GetDateStrOnDecodedString with mode 17 further down.
            Assert.Equal(string.Empty, DateHelper.GetFullDateTimeOnDate(DateHelper.YyyyMmDdTHhmm, Sample));
            Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d$", DateHelper.GetFullDateTime());
            Assert.Equal("0215", DateHelper.GetPwdStr(Sample));
            // Sample.Date drops the time and the 123 ms, so adding whole hours, minutes and
            // seconds gives a value with no milliseconds.
            Assert.Equal(new DateTime(2015, 9, 2, 15, 27, 14), DateHelper.AddTimeOfDateToDateTime(Sample.Date, new TimeSpan(15, 27, 14)));
            // Matches the OLE Automation day count, where midday adds exactly half a day to the
            // whole-day number.
            Assert.Equal(42249.5, DateHelper.ConvertDateTimeToDouble(new DateTime(2015, 9, 2, 12, 0, 0)));
        }

        [Fact]
        public void ParseDateAndTimeStrings()
        {
            Assert.Equal(new DateTime(2015, 9, 2), DateHelper.GetDateFromString("02.09.2015 15:27:14"));
            // An empty string gives DateTime.MinValue and, as the empty error log at the end of
            // this test shows, is not logged.
            Assert.Equal(DateTime.MinValue, DateHelper.GetDateFromString(string.Empty));
            Assert.Equal(new DateTime(2015, 9, 2, 15, 27, 14), DateHelper.GetDateTimeFromString("02.09.2015 15:27:14", DateHelper.ddTmmTyyyyPhhDmmDss));
            Assert.Equal(new TimeSpan(15, 27, 0), DateHelper.GetTimeFromString("15:27"));
            Assert.Equal(string.Empty, ReadLog("updater_errors.log"));
        }

        [Fact]
        public void UnparsableStringsGiveNowAndAreLogged()
        {
            DateTime before = DateTime.Now;
            // A single-digit day and month do not match the expected two-digit form, so today's
            // date comes back and a line is logged.
            Assert.Equal(DateTime.Today, DateHelper.GetDateFromString("2.9.2015"));
            Assert.Equal(DateTime.Today, DateHelper.GetDateTimeFromString("not a date", DateHelper.ddTmmTyyyyPhhDmmDss));
            TimeSpan time = DateHelper.GetTimeFromString("25:99");
            // An out-of-range time falls back to the current time of day, so it can only be
            // bounded between clock readings taken before and after.
            Assert.InRange(time, before.TimeOfDay, DateTime.Now.TimeOfDay);
            string errors = ReadLog("updater_errors.log");
            Assert.Contains("GetDateFromString (1): 2.9.2015", errors);
            Assert.Contains("GetDateTimeFromString (2): not a date", errors);
            Assert.Contains("GetTimeFromString: 25:99", errors);
        }

        [Fact]
        public void RecodeDateString()
        {
            // The last argument picks the conversion: 0 reads day.month.year and writes year,
            // month and day joined by the separator; 1 goes back; 2 reads the eight-digit compact
            // form; 17 writes the compact date, T, then hours and minutes, dropping seconds.
            Assert.Equal("2015-09-02", DateHelper.GetDateStrOnDecodedString("02.09.2015", "-", 0));
            Assert.Equal("02.09.2015", DateHelper.GetDateStrOnDecodedString("2015-09-02", ".", 1));
            Assert.Equal("02/09/2015", DateHelper.GetDateStrOnDecodedString("20150902", "/", 2));
            Assert.Equal("20150902T1527", DateHelper.GetDateStrOnDecodedString("02.09.2015 15:27:14", string.Empty, 17));
            // A two-digit year, like an empty input, yields an empty string.
            Assert.Equal(string.Empty, DateHelper.GetDateStrOnDecodedString("02.09.15", "-", 0));
            Assert.Equal(string.Empty, DateHelper.GetDateStrOnDecodedString(string.Empty, "-", 0));
        }

        /// <summary>
        /// The unit words change with the count (дня for 2, день for 1, дней for 5). A zero minute
        /// count drops that part, but the trailing space stays.
        /// </summary>
        [Theory]
        [InlineData(2, 3, 5, "Программа работает 2 дня 3 часа 5 минут")]
        [InlineData(1, 1, 1, "Программа работает 1 день 1 час 1 минуту")]
        [InlineData(5, 7, 0, "Программа работает 5 дней 7 часов ")]
        public void RunningTimeMessage(int days, int hours, int minutes, string expected)
        {
            // The spare 10 seconds never show in the message; they keep the elapsed time safely
            // inside the expected minute.
            var started = DateTime.Now - new TimeSpan(days, hours, minutes, 10);
            Assert.True(DateHelper.GetMsgProgStarted(started, out string msg));
            Assert.Equal(expected, msg);
        }

        [Fact]
        public void RunningUnderAMinuteGivesNoMessage()
        {
            // Thirty seconds is under a minute, so the result is false and msg is set to an empty
            // string.
            Assert.False(DateHelper.GetMsgProgStarted(DateTime.Now.AddSeconds(-30), out string msg));
            Assert.Equal(string.Empty, msg);
        }
    }
}
