/*
 * Stores events whose start and end are written as text in the current culture. It checks which
 * events the day, week and month queries return, then edits one event and removes it. Titles are
 * sorted, so the assertions do not depend on the order in which the queries return events.
 */
using System;
using System.Linq;
using MyChurchManager.Model;
using Xunit;

namespace MyChurchManager.Tests
{
    public class EventTests : DatabaseTest
    {
        void Save(string title, DateTime from, DateTime till)
        {
            // ToString writes the times in the de-DE culture that DatabaseTest sets, the same
            // culture in which they are read back.
            Db.SaveEvent(new Event(title, "", "", from.ToString(), till.ToString(), "#FF000000"));
        }

        static string[] Titles(System.Collections.Generic.List<Event> events)
        {
            return events.Select(e => e.Title).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void DayWeekAndMonthKeepToTheirWindows()
        {
            // Wednesday 11 March 2026; in de-DE its week runs from Monday 9 to Sunday 15 March.
            var day = new DateTime(2026, 3, 11, 15, 30, 0);
            Save("inDay", new DateTime(2026, 3, 11, 10, 0, 0), new DateTime(2026, 3, 11, 11, 0, 0));
            Save("covers", new DateTime(2026, 3, 8, 9, 0, 0), new DateTime(2026, 3, 20, 9, 0, 0));
            Save("endsInDay", new DateTime(2026, 2, 25, 9, 0, 0), new DateTime(2026, 3, 11, 12, 0, 0));
            Save("endedBefore", new DateTime(2026, 3, 10, 9, 0, 0), new DateTime(2026, 3, 10, 10, 0, 0));
            Save("nextMidnight", new DateTime(2026, 3, 12), new DateTime(2026, 3, 12, 1, 0, 0));
            Save("monthEnd", new DateTime(2026, 3, 31, 23, 0, 0), new DateTime(2026, 4, 1, 1, 0, 0));
            Save("nextMonth", new DateTime(2026, 4, 1), new DateTime(2026, 4, 1, 1, 0, 0));

            // For 11 March, covers (8 to 20 March) and endsInDay (ending at 12:00 that day) count
            // along with inDay. endedBefore (10 March) stays out, and so does nextMidnight, which
            // starts at 00:00 on 12 March.
            Assert.Equal(new[] { "covers", "endsInDay", "inDay" }, Titles(Db.GetEventsOfDay(day)));
            // The week of Monday 9 to Sunday 15 March adds endedBefore and nextMidnight, but not
            // monthEnd.
            Assert.Equal(new[] { "covers", "endedBefore", "endsInDay", "inDay", "nextMidnight" }, Titles(Db.GetEventsOfWeek(day)));
            // The month keeps monthEnd, which starts on 31 March and runs into April. It leaves
            // out nextMonth, which starts at midnight on 1 April.
            Assert.Equal(new[] { "covers", "endedBefore", "endsInDay", "inDay", "monthEnd", "nextMidnight" }, Titles(Db.GetEventsOfMonth(day)));
        }

        [Fact]
        public void EventIsEditedAndDeleted()
        {
            var day = new DateTime(2026, 3, 11);
            Save("Chor", day.AddHours(19), day.AddHours(21));

            // EventView edits the instance that the calendar read, and saves it.
            Event shown = Db.GetEventsOfDay(day).Single();
            shown.Title = "Chorprobe";
            shown.TillDateTime = day.AddHours(22).ToString();
            // Saving the edited instance must update the event. The next day query must still find
            // exactly one event.
            Db.SaveEvent(shown);

            Event stored = Db.GetEventsOfDay(day).Single();
            Assert.Equal("Chorprobe", stored.Title);
            // The new end text must show up in TillDateTimeTicks as the ticks of 22:00 that day.
            Assert.Equal(day.AddHours(22).Ticks, stored.TillDateTimeTicks);

            Db.RemoveEvent(stored);
            Assert.Empty(Db.GetEventsOfMonth(day));
        }
    }
}
