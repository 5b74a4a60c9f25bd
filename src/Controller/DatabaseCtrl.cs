using System;
using System.Collections.Generic;
using System.Linq;
using NDatabase;
using NDatabase.Odb;
using MyChurchManager.Model;
using MyChurchManager.Tools;
using Numeria.IO;


namespace MyChurchManager.Controller
{
    /// <summary>
    /// controller to manage "person" objects in an embedded database
    /// </summary>
    public sealed class DatabaseCtrl : SingletonBase<DatabaseCtrl>
    {
        //
        // constructor
        //
        DatabaseCtrl()
        {
            // The second argument is passed as true, and this runs once when the singleton is
            // created, before any document call uses DocDbFile.
            FileDB.CreateEmptyFile(ConfigurationCtrl.Instance.parameters.DocDbFile, true);
        }

        //
        // implementation of public members
		//
		
		/// <summary>
		/// read the list of persons from the database
		/// </summary>
		/// <returns>list of persons</returns>
        public List<Person> GetPeople()
        {
            List<Person> people;

            // dbLock is static, so calls from every thread are serialized against the single
            // database file.
            lock (dbLock)
            {
				// Each call opens and disposes the database file under dbLock. The shared odb
				// field is only valid inside this using block.
				using(odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
				{
					people = odb.Query<Person>().Execute<Person>().ToList();
                }
            }

            return people;
        }
		
		/// <summary>
		/// read the list of groups from the database
		/// </summary>
        public List<Group> GetGroups()
        {
            List<Group> groups;

            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    groups = odb.Query<Group>().Execute<Group>().ToList();
                }
            }

            return groups;
        }
		
		/// <summary>
		/// read the list of families from the database
		/// </summary>
        public List<Family> GetFamilies()
        {
            List<Family> families;

            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    families = odb.Query<Family>().Execute<Family>().ToList();
                }
            }

            return families;
        }
		
		/// <summary>
		/// save a person in the database
		/// </summary>
		/// <param name="person">person object to save</param>
        public void SavePerson(Person person)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var q = odb.Query<Person>();
                    // Records are matched by their "ID" field, not by object identity. The
                    // argument may be a copy that is not attached to this session.
                    q.Descend("ID").Constrain(person.GetID()).Equal();
                    var people = q.Execute<Person>().ToList();

                    // If a record with the same ID exists, its values are copied onto the stored
                    // instance and that instance is stored again, so it is updated in place.
                    // Otherwise the argument is inserted as a new object.
                    if (people.Count > 0)
                    {
                        Person tempPerson = people.First();
                        person.CopyTo(tempPerson);
                        odb.Store(tempPerson);
                    }
                    else
                    {
                        odb.Store(person);
                    }
                }
            }
        }
		
		/// <summary>
		/// remove a person from the database
		/// </summary>
		/// <param name="person">person object to remove</param>
        public void RemovePerson(Person person)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var q = odb.Query<Person>();
                    q.Descend("ID").Constrain(person.GetID()).Equal();
                    var people = q.Execute<Person>().ToList();

                    // If no record has the given ID, the call does nothing.
                    if (people.Count > 0)
                    {
                        Person tempPerson = people.First();
                        odb.Delete(tempPerson);
                    }
                }
            }
        }
		
		/// <summary>
		/// remove a group from the database
		/// </summary>
		/// <param name="group">group object to remove</param>
        public void RemoveGroup(Group group)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var q = odb.Query<Group>();
                    q.Descend("ID").Constrain(group.GetID()).Equal();
                    var groups = q.Execute<Group>().ToList();

                    if (groups.Count > 0)
                    {
                        Group tempGroup = groups.First();
                        odb.Delete(tempGroup);
                    }
                }
            }
        }

		/// <summary>
		/// remove a family from the database
		/// </summary>
		/// <param name="family">family object to remove</param>
        public void RemoveFamily(Family family)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var q = odb.Query<Family>();
                    q.Descend("ID").Constrain(family.GetID()).Equal();
                    var families = q.Execute<Family>().ToList();

                    if (families.Count > 0)
                    {
                        Family tempFamily = families.First();
                        odb.Delete(tempFamily);
                    }
                }
            }
        }
		/// <summary>
		/// save a group object in the database
		/// </summary>
		/// <param name="group">group object to save</param>
        public void SaveGroup(Group group)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    // first check if there is a matching group
                    var query = odb.Query<Group>();
                    query.Descend("ID").Constrain(group.GetID()).Equal();
                    var groups = query.Execute<Group>().ToList();

                    if (groups.Count > 0)
                    {
                        // need to update
                        var tempGroup = groups.First();

                        // first remove all the members
                        tempGroup.ClearMembers();

                        group.CopyTo(tempGroup);

                        // query now all person objects
                        foreach (var member in group.GroupMembers)
                        {
                            var queryPerson = odb.Query<Person>();
                            queryPerson.Descend("ID").Constrain(member.GetID()).Equal();
                            // First() throws if a member's ID is not in the database, and the
                            // group is then not stored.
                            var person = queryPerson.Execute<Person>().ToList().First();
                            tempGroup.AddMember(person);
                        }

                        odb.Store(tempGroup);
                    }
                    else
                    {
                        // create a new group with all members
                        // query now all person objects
                        // A new Group is built instead of storing the argument directly, so that
                        // its members can be the persons loaded in this session.
                        Group tempGroup = new Group(group.Name, group.Description);
                        group.CopyTo(tempGroup);

                        foreach (var member in group.GroupMembers)
                        {
                            var queryPerson = odb.Query<Person>();
                            queryPerson.Descend("ID").Constrain(member.GetID()).Equal();
                            var person = queryPerson.Execute<Person>().ToList().First();
                            tempGroup.AddMember(person);
                        }
                        odb.Store(tempGroup);
                    }
                }
            }
        }
		
		/// <summary>
		/// read the list of groups for a specific person
		/// </summary>
		/// <param name="person">person object</param>
		/// <returns>list of groups</returns>
        public List<Group> GetGroupsOfMember(Person person)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var query = odb.Query<Person>();
                    query.Descend("ID").Constrain(person.GetID()).Equal();

                    var personList = query.Execute<Person>().ToList();
                    // This throws if the person is not stored. The loaded instance is needed
                    // because Contains compares against stored objects.
                    var p = personList.First();

                    query = odb.Query<Group>();
                    // This selects groups whose member collection contains the loaded person.
                    query.Descend(Group.GetGroupMembersPropertyName).Constrain(p).Contains();
                    var groups = query.Execute<Group>().ToList();
                    return groups;
                }
            }
        }
		
		/// <summary>
		/// read the list of families for a specific person
		/// </summary>
		/// <param name="person">person object</param>
		/// <returns>list of families</returns>
        public List<Family> GetFamiliesOfMember(Person person)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var query = odb.Query<Person>();
                    query.Descend("ID").Constrain(person.GetID()).Equal();

                    var personList = query.Execute<Person>().ToList();
                    var p = personList.First();

                    query = odb.Query<Family>();
                    // This selects families whose member collection contains the loaded person.
                    query.Descend(Family.GetFamilyMembersPropertyName).Constrain(p).Contains();
                    var families = query.Execute<Family>().ToList();
                    return families;
                }
            }
        }

		/// <summary>
		/// save a family object in the database
		/// </summary>
		/// <param name="family">family object to save</param>
        public void SaveFamily(Family family)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    // first check if there is a matching family
                    var query = odb.Query<Family>();
                    query.Descend("ID").Constrain(family.GetID()).Equal();
                    var families = query.Execute<Family>().ToList();

                    if (families.Count > 0)
                    {
                        // need to update
                        var tempFamily = families.First();

                        // first remove all the members
                        tempFamily.ClearMembers();

                        family.CopyTo(tempFamily);

                        // query now all person objects
                        foreach (var member in family.FamilyMembers)
                        {
                            var queryPerson = odb.Query<Person>();
                            queryPerson.Descend("ID").Constrain(member.GetID()).Equal();
                            var person = queryPerson.Execute<Person>().ToList().First();
                            tempFamily.AddMember(person);
                        }

                        odb.Store(tempFamily);
                    }
                    else
                    {
                        // create a new family with all members
                        // query now all person objects
                        // A new Family is built instead of storing the argument directly, so that
                        // its members reference the persons loaded in this session.
                        Family tempFamily = new Family(	family.Familyname, 
														family.Phone, 
														family.Street,
														family.Additional,
														family.Number,
														family.City,
														family.ZIP,
														family.Remark);
                        family.CopyTo(tempFamily);

                        foreach (var member in family.FamilyMembers)
                        {
                            var queryPerson = odb.Query<Person>();
                            queryPerson.Descend("ID").Constrain(member.GetID()).Equal();
                            var person = queryPerson.Execute<Person>().ToList().First();
                            tempFamily.AddMember(person);
                        }
                        odb.Store(tempFamily);
                    }
                }
            }
        }
		
		/// <summary>
		/// save an event in the database
		/// </summary>
		/// <param name="_event">event object to save</param>
		public void SaveEvent(Event _event)
		{
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                   
                    var q = odb.Query<Event>();
                    q.Descend("ID").Constrain(_event.GetID()).Equal();
                    var events = q.Execute<Event>().ToList();

                    if (events.Count > 0)
                    {
                        Event tempEvent = events.First();
                        _event.CopyTo(tempEvent);
                        odb.Store(tempEvent);
                    }
                    else
                    {
                        odb.Store(_event);
                    }
                }
            }
		}
		
		/// <summary>
		/// remove an event from the database
		/// </summary>
		/// <param name="_event">event object to remove</param>
		public void RemoveEvent(Event _event)
		{
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var q = odb.Query<Event>();
                    q.Descend("ID").Constrain(_event.GetID()).Equal();
                    var events = q.Execute<Event>().ToList();

                    if (events.Count > 0)
                    {
                        Event tempEvent = events.First();
                        odb.Delete(tempEvent);
                    }
                }
            }
		}
		
		/// <summary>
		/// read the list of all events of a specific day from the database
		/// </summary>
		/// <param name="day">day to read events from</param>
		/// <returns>list of events</returns>
		public List<Event> GetEventsOfDay(DateTime day)
		{
			lock(dbLock)
			{
                // The date is cut to midnight by formatting it as a short date string and parsing
                // it back, so the time of day on the argument does not move the window. Both steps
                // use the current culture.
                DateTime dayAt = DateTime.Parse(day.ToShortDateString());
                // The window is half open: [dayAt, dNextDay). For example, for 5 March 14:30 it
                // runs from 5 March 00:00 up to, but not including, 6 March 00:00.
                DateTime dNextDay = dayAt.AddDays(1);

				using(odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
				{
                    // Events are compared by their stored tick values, not by DateTime fields. An
                    // event matches if it starts inside the window, or if it starts before the
                    // window and ends after its start.
                    IQueryable<Event> q1 = odb.AsQueryable<Event>().Where(_event =>          // multiple selection of events that matches to
                        (_event.FromDateTimeTicks >= dayAt.Ticks && _event.FromDateTimeTicks < dNextDay.Ticks) ||    // start date (from) is in range
                        (_event.FromDateTimeTicks < dayAt.Ticks && _event.TillDateTimeTicks > dayAt.Ticks)		// or the event runs into the range
                    );

					var eventList = q1.ToList<Event>();
					return eventList;
				}
			}
		}
		
		/// <summary>
		/// read the list of all events of a specific week from the database
		/// </summary>
		/// <param name="day">day to read events from</param>
		/// <returns>list of events</returns>
		public List<Event> GetEventsOfWeek(DateTime day)
		{
			lock (dbLock)
			{
                // The week starts at the day that Time.GetFirstDayOfWeek returns. The window spans
                // seven days from that point, with the end excluded.
                DateTime firstDay = Time.GetFirstDayOfWeek(day);
                DateTime lastDay = firstDay.AddDays(7);

				using(odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
				{
                    // This uses the same two rules as GetEventsOfDay, applied to the week window.
                    IQueryable<Event> q1 = odb.AsQueryable<Event>().Where(_event =>          // multiple selection of events that matches to
                        (_event.FromDateTimeTicks >= firstDay.Ticks && _event.FromDateTimeTicks < lastDay.Ticks) ||    // start date (from) is in range
                        (_event.FromDateTimeTicks < firstDay.Ticks && _event.TillDateTimeTicks > firstDay.Ticks)		// or the event runs into the range
                    );

					var eventList = q1.ToList<Event>();
					return eventList;
				}
			}
		}

		/// <summary>
		/// read the list of all events of a specific month from the database
		/// </summary>
		/// <param name="day">day to read events from</param>
		/// <returns>list of events</returns>
        public List<Event> GetEventsOfMonth(DateTime day)
		{
			lock(dbLock)
			{
				// The window runs from the first day of the month up to the first day of the next
				// month. For example, for February 2024 that is 29 days, and 1 March is excluded.
				DateTime firstDay = new DateTime(day.Year, day.Month, 1);
				int daysInMonth = DateTime.DaysInMonth(day.Year, day.Month);
				DateTime lastDay = firstDay.AddDays(daysInMonth);

				using(odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
				{
					// This uses the same two rules as GetEventsOfDay, applied to the month window.
					IQueryable<Event> q1 = odb.AsQueryable<Event>().Where(_event =>          // multiple selection of events that matches to
						(_event.FromDateTimeTicks >= firstDay.Ticks && _event.FromDateTimeTicks < lastDay.Ticks) ||	// start date (from) is in range
						(_event.FromDateTimeTicks < firstDay.Ticks && _event.TillDateTimeTicks > firstDay.Ticks)		// or the event runs into the range
                    );

					var eventList = q1.ToList<Event>();
					return eventList;
				}
			}
		}

        /// <summary>
        /// get the list of birthdays, starting from the start date
        /// </summary>
        /// <param name="startDay">startdate of the period</param>
        /// <param name="cntEntries">number of dates/entries</param>
        public List<Person> GetBirthdayList(DateTime startDay, int cntEntries)
        {
            lock (dbLock)
            {
                DateTime day = startDay;
                List<Person> bdList = new List<Person>();

                string searchStr = "";
                int i, c;
                i = c = 0;

                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    // i counts days that had at least one birthday, not persons. One day with
                    // three birthdays adds three entries to bdList but only 1 to i.
                    while (i < cntEntries)
                    {
                        // c counts the days scanned. If no birthday has been found after more than
                        // 365 days, the loop stops and returns an empty list. Once any entry has
                        // been found, this stop no longer applies.
                        if (c > 365 && i == 0)
                        {
                            // no entry found, so break
                            break;
                        }

                        // Birthdays are matched by their leading "dd.MM" text with a LIKE prefix
                        // pattern. This relies on the stored Birthday string starting in day.month
                        // order.
                        searchStr = string.Format("{0:dd.MM}", day);
                        var query = odb.Query<Person>();
                        query.Descend(Person.GetBirthdayPropertyName).Constrain(searchStr + "%").Like();
                        var persons = query.Execute<Person>().ToList();

                        if (persons.Count > 0)
                        {
                            // fill each with the actual birthDate with correct year information
                            foreach (var p in persons)
                            {
                                // The year is replaced with the year of the scanned day, so each
                                // entry shows the upcoming occurrence rather than the birth year.
                                // For example, "07.03" scanned in 2025 becomes "07.03.2025".
                                p.Birthday = searchStr + "." + day.Year.ToString();
                                // The result is copied into a fresh Person, so bdList holds
                                // objects that are detached from the open database session.
                                Person data = new Person("", "", "", "", "", "", "", "", "", "", "", "", "");
                                p.CopyTo(data);

                                bdList.Add(data);
                            }
                            i++;
                        }
                        c++;
                        // Advancing one day at a time lets the scan cross month and year
                        // boundaries. Scanning from 30 December reaches 01.01 of the next year.
                        day = day.AddDays(1);
                    }
                }
                return bdList;
            }
        }

		public List<MyChurchManager.Model.Document> GetDocuments()
		{
			lock(dbLock)
			{
				using(odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
				{
					var docList = odb.Query<MyChurchManager.Model.Document>().Execute<MyChurchManager.Model.Document>().ToList();
					return docList;
				}
			}
		}
		
		public void SaveDocument(MyChurchManager.Model.Document doc, bool fileChanged)
		{
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    // first check if there is a matching document
                    var query = odb.Query<MyChurchManager.Model.Document>();
                    query.Descend("ID").Constrain(doc.GetID()).Equal();
                    var docs = query.Execute<MyChurchManager.Model.Document>().ToList();

                    if (docs.Count > 0)
                    {
                        // found a matching entry -> update
                        var tempDoc = docs.First();

                        // check if file has changed -> update file in database
                        if (fileChanged == true)
                        {
                        	// first remove the existing file
                            FileDB.Delete(ConfigurationCtrl.Instance.parameters.DocDbFile, new Guid(doc.GetFileID()));
							
							// then store the new file
							EntryInfo ei = FileDB.Store(ConfigurationCtrl.Instance.parameters.DocDbFile, doc.FileName);
							// set actual update
							doc.SetFileID(ei.ID.ToString());
                        }

                        doc.CopyTo(tempDoc);

                        odb.Store(tempDoc);
                    }
                    else
                    {
                        // first store the new file
						EntryInfo ei = FileDB.Store(ConfigurationCtrl.Instance.parameters.DocDbFile, doc.FileName);
						// set actual update
						doc.SetFileID(ei.ID.ToString());

                        odb.Store(doc);
                    }
                }
            }
		}

        public void RemoveDocument(MyChurchManager.Model.Document doc)
        {
            lock (dbLock)
            {
                using (odb = OdbFactory.Open(ConfigurationCtrl.Instance.parameters.DbFile))
                {
                    var query = odb.Query<MyChurchManager.Model.Document>();
                    query.Descend("ID").Constrain(doc.GetID()).Equal();
                    var docs = query.Execute<MyChurchManager.Model.Document>().ToList();

                    if (docs.Count > 0)
                    {
                        var tempDoc = docs.First();

						// The object record is deleted first, then the file entry is removed using
						// the file ID taken from the argument.
						odb.Delete(tempDoc);
                        FileDB.Delete(ConfigurationCtrl.Instance.parameters.DocDbFile, new Guid(doc.GetFileID()));
                    }
                }
            }
        }
		
		public void ExtractDocument(MyChurchManager.Model.Document doc, string fileName)
		{
			// This does not take dbLock or open the object database. It only reads from the file
			// store into fileName.
			FileDB.Read(ConfigurationCtrl.Instance.parameters.DocDbFile, new Guid(doc.GetFileID()), fileName);
		}

        //
        // private members
        //

        private static object dbLock = new object();
        /// <summary>
        /// This field is shared by all methods and is reassigned on each call. It is only used
        /// while dbLock is held.
        /// </summary>
        IOdb odb;
    }
}
