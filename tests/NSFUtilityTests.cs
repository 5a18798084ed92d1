using System;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Domino;
using MailsDaddy;
using Xunit;

namespace NotesToOffice365.Tests
{
    /// <summary>How Notes documents become messages, contacts, appointments and tasks.</summary>
    public class NSFUtilityTests
    {
        private readonly NSFUtility NSF = new NSFUtility(new NotesSession());

        /// <summary>The documents of a one-view database made of the given document bodies.</summary>
        private static NotesDocument[] Documents(params string[] documents)
        {
            string db = Path.Combine(Ui.TempDir(), "t.nsf");
            File.WriteAllText(db, "<database><view name='V'>" + string.Concat(documents.Select(d => "<document>" + d + "</document>")) + "</view></database>");
            NotesViewEntryCollection entries = new NotesSession().GetDatabase("", db).GetView("V").AllEntries;
            return Enumerable.Range(1, entries.Count).Select(i => entries.GetNthEntry(i).Document).ToArray();
        }

        private static string Item(string name, string kind, params string[] values)
        {
            return "<item name='" + name + "'>" + string.Concat(values.Select(v => "<" + kind + ">" + v + "</" + kind + ">")) + "</item>";
        }

        [Fact]
        public void Mail_TakesSenderNamesRecipientsAndTheDeliveredDate()
        {
            var docs = Documents(
                Item("From", "text", "CN=Ann Lee/OU=Sales/O=Acme") + Item("INetFrom", "text", "ann@acme.com") + Item("SendTo", "text", "bob@acme.com", "CN=Cy Poe/O=Acme")
                    + Item("CopyTo", "text", "dan@acme.com") + Item("PostedDate", "datetime", "2024-03-05T10:00:00") + Item("DeliveredDate", "datetime", "2024-03-06T11:00:00"),
                Item("From", "text", "eve@acme.com") + Item("PostedDate", "datetime", "2024-03-07T12:00:00"),
                Item("Body", "text", "no sender"));

            MapiMessage first = NSF.ToMapiMessage(docs[0]);
            Assert.Equal("Ann Lee", first.SenderName);
            Assert.Equal("ann@acme.com", first.SenderEmailAddress);
            Assert.Equal(new DateTime(2024, 3, 6, 11, 0, 0), first.DeliveryTime);
            Assert.Equal(new[] { "bob@acme.com MAPI_TO", "Cy Poe MAPI_TO", "dan@acme.com MAPI_CC" }, first.Recipients.Select(r => r.DisplayName + " " + r.RecipientType));

            MapiMessage second = NSF.ToMapiMessage(docs[1]);
            Assert.Equal("eve@acme.com", second.SenderEmailAddress);
            Assert.Equal(new DateTime(2024, 3, 7, 12, 0, 0), second.DeliveryTime);

            MapiMessage third = NSF.ToMapiMessage(docs[2]);
            Assert.Equal("", third.Subject);
            Assert.Equal("no sender", third.Body);
            Assert.Empty(third.Recipients);
            Assert.Equal(default(DateTime), third.DeliveryTime);
        }

        [Fact]
        public void Contact_TakesTheFullNameElseFirstAndLastName()
        {
            var docs = Documents(
                Item("FullName", "text", "Ann Lee", "CN=Ann Lee/O=Acme") + Item("FirstName", "text", "Annie"),
                Item("FirstName", "text", "Bob") + Item("LastName", "text", "Roe") + Item("JobTitle", "text", "Clerk"));

            Assert.Equal("Ann Lee", ((MapiContact)NSF.ToMapiContact(docs[0]).ToMapiMessageItem()).NameInfo.DisplayName);
            MapiMessage bob = NSF.ToMapiContact(docs[1]);
            Assert.Equal("Bob Roe", bob.Subject);
            Assert.Equal("Clerk", ((MapiContact)bob.ToMapiMessageItem()).JobTitle);
        }

        [Fact]
        public void CalendarAndTask_TakeTheirDatesPlaceAndPeople()
        {
            var docs = Documents(
                Item("Subject", "text", "Review") + Item("Room", "text", "Hall") + Item("Chair", "text", "CN=Ann Lee/O=Acme") + Item("RequiredAttendees", "text", "bob@acme.com", "cy@acme.com")
                    + Item("StartDateTime", "datetime", "2024-04-15T14:00:00") + Item("EndDateTime", "datetime", "2024-04-15T15:30:00"),
                Item("Subject", "text", "Report") + Item("StartDate", "datetime", "2024-03-01T00:00:00") + Item("DueDate", "datetime", "2024-03-15T00:00:00"));

            MapiCalendar review = NSF.ToCalendar(docs[0]);
            Assert.Equal("Hall", review.Location);
            Assert.Equal("Ann Lee", review.Organizer);
            Assert.Equal(new[] { "bob@acme.com", "cy@acme.com" }, review.Attendees);
            Assert.Equal(new DateTime(2024, 4, 15, 15, 30, 0), review.EndDate);
            MapiMessage asMessage = NSF.ToMapiCalendar(docs[0]);
            Assert.Equal(new DateTime(2024, 4, 15, 14, 0, 0), asMessage.DeliveryTime);
            Assert.IsType<MapiCalendar>(asMessage.ToMapiMessageItem());

            Assert.Equal(new DateTime(2024, 3, 15), NSF.ToMapiETask(docs[1]).DueDate);
            Assert.Equal(new DateTime(2024, 3, 1), NSF.ToMapiTask(docs[1]).DeliveryTime);
        }
    }
}
