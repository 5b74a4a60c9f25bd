/*
 * Takes one person through creation, an edit of the instance read back, and deletion. NewPerson
 * also supplies persons to the other test classes.
 */
using System.Linq;
using MyChurchManager.Model;
using Xunit;

namespace MyChurchManager.Tests
{
    public class PeopleTests : DatabaseTest
    {
        public static Person NewPerson(string forename, string birthday)
        {
            // Only the forename and birthday vary; every other field gets the same fixed value.
            return new Person(forename, "Muster", birthday, "", "", "", "", "Kirchweg", "", "1", "Bonn", "53111", "");
        }

        [Fact]
        public void PersonIsCreatedEditedThroughACopyAndDeleted()
        {
            Db.SavePerson(NewPerson("Anna", "01.02.1980"));

            // PersonView edits the instance that the list read, and saves it.
            Person shown = Db.GetPeople().Single();
            shown.City = "Köln";
            Db.SavePerson(shown);

            Person stored = Db.GetPeople().Single();
            Assert.Equal(new[] { "Anna", "Köln", "01.02.1980" }, new[] { stored.Forename, stored.City, stored.Birthday });
            // The edit must keep the ID, so saving the instance that was read updates its record
            // instead of adding a second person.
            Assert.Equal(shown.GetID(), stored.GetID());

            Db.RemovePerson(stored);
            Assert.Empty(Db.GetPeople());
        }
    }
}
