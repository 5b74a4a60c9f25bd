/*
 * Checks DatabaseCtrl's birthday list against persons stored in an empty database, one test across
 * a year change and one with nobody stored.
 */
using System;
using System.Linq;
using Xunit;

namespace MyChurchManager.Tests
{
    public class BirthdayTests : DatabaseTest
    {
        [Fact]
        public void BirthdayListCrossesTheYearAndLeavesTheStoredBirthdays()
        {
            Db.SavePerson(PeopleTests.NewPerson("Anna", "30.12.1980"));
            Db.SavePerson(PeopleTests.NewPerson("Ben", "02.01.1975"));
            Db.SavePerson(PeopleTests.NewPerson("Clara", "02.01.1990"));
            Db.SavePerson(PeopleTests.NewPerson("Dora", "15.06.1960"));

            // From 29 December 2026 with the argument 2, the expected list holds Anna (30
            // December) and Ben and Clara (2 January), each birthday dated in the year it next
            // falls, while Dora's June birthday is left out.
            var list = Db.GetBirthdayList(new DateTime(2026, 12, 29), 2);

            Assert.Equal(new[] { "Anna 30.12.2026", "Ben 02.01.2027", "Clara 02.01.2027" },
                list.Select(p => p.Forename + " " + p.Birthday).OrderBy(s => s).ToArray());
            // The stored birthdays must keep their birth years, so building the list must not
            // change the stored persons.
            Assert.Equal(new[] { "02.01.1975", "02.01.1990", "15.06.1960", "30.12.1980" },
                Db.GetPeople().Select(p => p.Birthday).OrderBy(b => b).ToArray());
        }

        [Fact]
        public void BirthdayListOfNoPersonsIsEmpty()
        {
            Assert.Empty(Db.GetBirthdayList(new DateTime(2026, 12, 29), 2));
        }
    }
}
