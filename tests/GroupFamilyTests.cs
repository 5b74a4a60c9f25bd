/*
 * Takes a group and then a family through the same steps. Three persons are stored and two of them
 * are added as members. The tests then check the membership lookups, swap one member in an edit,
 * and remove the record. The persons are read back from the database before they are added, so the
 * members are the stored instances.
 */
using System.Linq;
using MyChurchManager.Model;
using Xunit;

namespace MyChurchManager.Tests
{
    public class GroupFamilyTests : DatabaseTest
    {
        Person[] StorePeople()
        {
            foreach (var name in new[] { "Anna", "Ben", "Clara" })
                Db.SavePerson(PeopleTests.NewPerson(name, ""));
            // Sorting by forename makes people[0] Anna, people[1] Ben and people[2] Clara for the
            // assertions below.
            return Db.GetPeople().OrderBy(p => p.Forename).ToArray();
        }

        static string[] Names(System.Collections.Generic.IEnumerable<Person> people)
        {
            return people.Select(p => p.Forename).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void GroupWithTwoMembersIsSavedFoundEditedAndRemoved()
        {
            Person[] people = StorePeople();
            var choir = new Group("Chor", "Kirchenchor");
            choir.AddMember(people[0]);
            choir.AddMember(people[1]);
            Db.SaveGroup(choir);

            Group stored = Db.GetGroups().Single();
            Assert.Equal(new[] { "Anna", "Ben" }, Names(stored.GroupMembers));
            // The lookup by the stored person Anna must find the group, while Clara, who is not a
            // member, must get none.
            Assert.Equal("Chor", Db.GetGroupsOfMember(people[0]).Single().Name);
            Assert.Empty(Db.GetGroupsOfMember(people[2]));

            // RemoveMember takes the person's ID, but AddMember takes the person. After the save,
            // Anna's lookup must come back empty.
            stored.RemoveMember(people[0].GetID());
            stored.AddMember(people[2]);
            Db.SaveGroup(stored);
            Assert.Equal(new[] { "Ben", "Clara" }, Names(Db.GetGroups().Single().GroupMembers));
            Assert.Empty(Db.GetGroupsOfMember(people[0]));

            Db.RemoveGroup(stored);
            Assert.Empty(Db.GetGroups());
        }

        [Fact]
        public void FamilyWithTwoMembersIsSavedFoundEditedAndRemoved()
        {
            Person[] people = StorePeople();
            var family = new Family("Muster", "0228", "Kirchweg", "", "1", "Bonn", "53111", "");
            family.AddMember(people[0]);
            family.AddMember(people[1]);
            Db.SaveFamily(family);

            Family stored = Db.GetFamilies().Single();
            Assert.Equal(new[] { "Anna", "Ben" }, Names(stored.FamilyMembers));
            // The lookup through Ben, a member, must give this family, identified by its
            // Familyname.
            Assert.Equal("Muster", Db.GetFamiliesOfMember(people[1]).Single().Familyname);
            Assert.Empty(Db.GetFamiliesOfMember(people[2]));

            stored.RemoveMember(people[0].GetID());
            stored.AddMember(people[2]);
            Db.SaveFamily(stored);
            Assert.Equal(new[] { "Ben", "Clara" }, Names(Db.GetFamilies().Single().FamilyMembers));
            Assert.Empty(Db.GetFamiliesOfMember(people[0]));

            // After RemoveFamily, no family may remain.
            Db.RemoveFamily(stored);
            Assert.Empty(Db.GetFamilies());
        }
    }
}
