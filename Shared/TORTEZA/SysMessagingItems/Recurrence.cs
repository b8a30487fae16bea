using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable] public enum RecType { Daily, Weekly, Monthly, Yearly }
    [Serializable] public enum RecSubType { Day, Week }
    [Serializable] public enum Weeks { First, Second, Third, Fouth, Last }
    [Serializable] public enum WeekDays { Sun, Mon, Tue, Wed, Thu, Fri, Sat, WeekDay, SaSu, All }

    /// <summary>
    /// How an appointment or a task repeats: the pattern, its dates and the part that fits the
    /// pattern (the others stay null).
    /// </summary>
    [Serializable()]
    public class Recurrence
    {
        public RecType RecurrencePattern;
        public DateTime RecurrenceStartDate, RecurrenceEndDate;
        public DailyRecurrence DailyRecurrence;
        public WeeklyRecurrence WeeklyRecurrence;
        public MonthlyRecurrence MonthlyRecurrence;
        public YearlyRecurrence YearlyRecurrence;
    }

    [Serializable()]
    public class RecurrencePart
    {
        public int Interval, Occurrence;
        public bool NoEndDate;
    }

    [Serializable()]
    public class DailyRecurrence : RecurrencePart
    {
        public bool EveryWeekDay;
    }

    [Serializable()]
    public class WeeklyRecurrence : RecurrencePart
    {
        /// <summary>
        /// The days, ';'-separated digits, 0 for Sunday: "1;3;5".
        /// </summary>
        public string WeekDays;
    }

    [Serializable()]
    public class MonthlyRecurrence : RecurrencePart
    {
        public RecSubType RecSubType;
        public int DayOfMonth;
        /// <summary>
        /// "instance.day" pairs, ';'-separated.
        /// </summary>
        public string Week_Day;
    }

    [Serializable()]
    public class YearlyRecurrence : RecurrencePart
    {
        public RecSubType RecSubType;
        /// <summary>
        /// 1 for January.
        /// </summary>
        public int MonthOfYearEnum;
        public Weeks WeekEnum;
        public WeekDays WeekDaysEnum;
    }
}
