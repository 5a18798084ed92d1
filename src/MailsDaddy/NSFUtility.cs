using System;
using System.Linq;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Mapi;
using Domino;

namespace MailsDaddy
{
    /// <summary>
    /// Converts Notes documents into messages, contacts, appointments, tasks and notes, reading
    /// the standard Notes items.
    /// </summary>
    public class NSFUtility
    {
        private NotesSession Session;

        public NSFUtility(NotesSession session)
        {
            Session = session;
        }

        /// <summary>A mail document: sender, recipients, subject, date and body.</summary>
        public MapiMessage ToMapiMessage(NotesDocument doc)
        {
            MapiMessage message = ToMapiNote(doc);
            string from = Text(doc, "From");
            string address = Text(doc, "INetFrom");
            message.SenderName = CommonName(from);
            message.SenderEmailAddress = address != "" ? address : from;
            AddRecipients(message, doc, "SendTo", MapiRecipientType.MAPI_TO);
            AddRecipients(message, doc, "CopyTo", MapiRecipientType.MAPI_CC);
            AddRecipients(message, doc, "BlindCopyTo", MapiRecipientType.MAPI_BCC);
            return message;
        }

        /// <summary>A person document of an address book, as a message carrying the contact.</summary>
        public MapiMessage ToMapiContact(NotesDocument doc)
        {
            MapiContact contact = new MapiContact();
            contact.NameInfo.GivenName = Text(doc, "FirstName");
            contact.NameInfo.Surname = Text(doc, "LastName");
            contact.NameInfo.DisplayName = Text(doc, "FullName");
            if (contact.NameInfo.DisplayName == "")
            {
                contact.NameInfo.DisplayName = (contact.NameInfo.GivenName + " " + contact.NameInfo.Surname).Trim();
            }
            contact.EmailAddress = Text(doc, "MailAddress");
            contact.BusinessPhone = Text(doc, "OfficePhoneNumber");
            contact.MobilePhone = Text(doc, "CellPhoneNumber");
            contact.CompanyName = Text(doc, "CompanyName");
            contact.JobTitle = Text(doc, "JobTitle");
            MapiMessage message = new MapiMessage(contact);
            message.Subject = contact.NameInfo.DisplayName;
            return message;
        }

        /// <summary>A calendar entry as an appointment.</summary>
        public MapiCalendar ToCalendar(NotesDocument doc)
        {
            MapiCalendar calendar = new MapiCalendar();
            calendar.Subject = Text(doc, "Subject");
            calendar.Location = Text(doc, "Location");
            if (calendar.Location == "")
            {
                calendar.Location = Text(doc, "Room");
            }
            calendar.Body = Body(doc);
            calendar.StartDate = Date(doc, "StartDateTime");
            calendar.EndDate = Date(doc, "EndDateTime");
            calendar.Organizer = CommonName(Text(doc, "Chair"));
            calendar.Attendees.AddRange(Values(doc, "RequiredAttendees"));
            return calendar;
        }

        /// <summary>A calendar entry as a message carrying the appointment.</summary>
        public MapiMessage ToMapiCalendar(NotesDocument doc)
        {
            MapiCalendar calendar = ToCalendar(doc);
            MapiMessage message = new MapiMessage(calendar);
            message.Subject = calendar.Subject;
            message.Body = calendar.Body;
            message.DeliveryTime = calendar.StartDate;
            message.SenderName = calendar.Organizer;
            message.SenderEmailAddress = Text(doc, "Chair");
            foreach (string attendee in calendar.Attendees)
            {
                message.Recipients.Add(attendee, CommonName(attendee), MapiRecipientType.MAPI_TO);
            }
            return message;
        }

        /// <summary>A to-do document as a message carrying the task.</summary>
        public MapiMessage ToMapiTask(NotesDocument doc)
        {
            MapiTask task = new MapiTask();
            task.Subject = Text(doc, "Subject");
            task.Body = Body(doc);
            task.StartDate = Date(doc, "StartDate");
            task.DueDate = Date(doc, "DueDate");
            MapiMessage message = new MapiMessage(task);
            message.Subject = task.Subject;
            message.Body = task.Body;
            message.DeliveryTime = task.StartDate;
            return message;
        }

        /// <summary>A to-do document as an Office 365 task.</summary>
        public ExchangeTask ToMapiETask(NotesDocument doc)
        {
            ExchangeTask task = new ExchangeTask();
            task.Subject = Text(doc, "Subject");
            task.Body = Body(doc);
            task.StartDate = Date(doc, "StartDate");
            task.DueDate = Date(doc, "DueDate");
            return task;
        }

        /// <summary>A notebook entry: subject, body and date.</summary>
        public MapiMessage ToMapiNote(NotesDocument doc)
        {
            MapiMessage message = new MapiMessage();
            message.Subject = Text(doc, "Subject");
            message.Body = Body(doc);
            message.DeliveryTime = Date(doc, "DeliveredDate");
            if (message.DeliveryTime == default(DateTime))
            {
                message.DeliveryTime = Date(doc, "PostedDate");
            }
            return message;
        }

        public string DisplayString(object o)
        {
            return TelmeFen.ExportProgress.DisplayString(o);
        }

        /// <summary>The first value of an item as text; "" when the item is missing.</summary>
        private string Text(NotesDocument doc, string item)
        {
            return DisplayString(doc.GetItemValue(item));
        }

        private string Body(NotesDocument doc)
        {
            return string.Join(Environment.NewLine, Values(doc, "Body"));
        }

        /// <summary>The non-empty values of an item as text.</summary>
        private string[] Values(NotesDocument doc, string item)
        {
            return doc.GetItemValue(item).Select(v => v.ToString()).Where(v => v != "").ToArray();
        }

        /// <summary>The first value of an item when it is a date; otherwise the default date.</summary>
        private DateTime Date(NotesDocument doc, string item)
        {
            object value = doc.GetItemValue(item)[0];
            return value is DateTime ? (DateTime)value : default(DateTime);
        }

        /// <summary>
        /// The common name of a Notes hierarchical name: "CN=Ann Lee/OU=Sales/O=Acme" gives
        /// "Ann Lee". Any other text is returned as it is.
        /// </summary>
        private string CommonName(string name)
        {
            if (name.StartsWith("CN="))
            {
                return name.Substring(3).Split('/')[0];
            }
            return name;
        }

        private void AddRecipients(MapiMessage message, NotesDocument doc, string item, MapiRecipientType type)
        {
            foreach (string recipient in Values(doc, item))
            {
                message.Recipients.Add(recipient, CommonName(recipient), type);
            }
        }
    }
}
