// Replacement for the part of Aspose.Email that the program calls to build, convert and save
// messages. MIME is built and written by MimeKit, .msg files are written by MsgKit and read back
// by MsgReader; the vCard 3.0 and iCalendar lines are written here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public class SaveOptions
    {
        internal readonly string Kind;

        private SaveOptions(string kind)
        {
            Kind = kind;
        }

        public static SaveOptions DefaultMsg { get { return new SaveOptions("msg"); } }
        public static SaveOptions DefaultEml { get { return new SaveOptions("eml"); } }
        public static SaveOptions DefaultHtml { get { return new SaveOptions("html"); } }
        public static SaveOptions DefaultMhtml { get { return new SaveOptions("mhtml"); } }
    }

    /// <summary>A MIME message.</summary>
    public class MailMessage
    {
        internal readonly MimeMessage Mime;

        public MailMessage() : this(new MimeMessage())
        {
        }

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        public string Subject
        {
            get { return Mime.Subject; }
            set { Mime.Subject = value; }
        }

        public DateTime Date
        {
            get { return Mime.Date.DateTime; }
        }

        /// <summary>The sender as text; a plain name or address sets both.</summary>
        public string From
        {
            get { return Mime.From.ToString(); }
            set
            {
                Mime.From.Clear();
                Mime.From.Add(Address(value, value));
            }
        }

        public string Body
        {
            get { return Mime.TextBody; }
        }

        /// <summary>A mailbox; a Notes name, which is no Internet address, is kept as the name alone.</summary>
        internal static MailboxAddress Address(string name, string address)
        {
            try
            {
                return new MailboxAddress(name ?? "", address ?? "");
            }
            catch (ParseException)
            {
                return new MailboxAddress(string.IsNullOrEmpty(name) ? address : name, "");
            }
        }

        public void Save(string path, SaveOptions options)
        {
            switch (options.Kind)
            {
                case "html":
                    // Writes the plain text body inside a pre block, where Aspose converts the
                    // message itself to HTML.
                    File.WriteAllText(path, "<html><body><pre>" + WebUtility.HtmlEncode(Body) + "</pre></body></html>");
                    break;
                // Only the sender, subject, To and Cc, text body and date reach the .msg. Bcc,
                // attachments and any HTML body are dropped, unlike Aspose's full conversion.
                case "msg":
                    MailboxAddress sender = Mime.From.Mailboxes.FirstOrDefault() ?? new MailboxAddress("", "");
                    using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(sender.Address, sender.Name), Subject ?? ""))
                    {
                        foreach (MailboxAddress to in Mime.To.Mailboxes)
                        {
                            email.Recipients.AddTo(to.Address, to.Name);
                        }
                        foreach (MailboxAddress cc in Mime.Cc.Mailboxes)
                        {
                            email.Recipients.AddCc(cc.Address, cc.Name);
                        }
                        email.BodyText = Body ?? "";
                        email.SentOn = Mime.Date.UtcDateTime;
                        email.Save(path);
                    }
                    break;
                // DefaultEml and DefaultMhtml both end here and write raw MIME, so an Mhtml save
                // gives no MHTML file as it does in Aspose.
                default:
                    Mime.WriteTo(path);
                    break;
            }
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Ics,
        Msg
    }
}

namespace Aspose.Email.Mapi
{
    public enum MapiMessageFlags
    {
        MSGFLAG_UNMODIFIED
    }

    public enum MapiRecipientType
    {
        MAPI_TO,
        MAPI_CC,
        MAPI_BCC
    }

    public enum ContactSaveFormat
    {
        VCard
    }

    public class MailConversionOptions
    {
        /// <summary>
        /// Never read by this stub's ToMailMessage, while in Aspose it makes the conversion carry
        /// the MAPI properties as TNEF.
        /// </summary>
        public bool ConvertAsTnef { get; set; }
    }

    /// <summary>A contact, calendar item or task carried by a MapiMessage.</summary>
    public interface IMapiMessageItem
    {
    }

    public class MapiRecipient
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string emailAddress, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient { EmailAddress = emailAddress, DisplayName = displayName, RecipientType = recipientType });
        }
    }

    public class MapiMessage
    {
        private readonly IMapiMessageItem item;

        public MapiMessage()
        {
            Recipients = new MapiRecipientCollection();
        }

        /// <summary>A message that carries a contact, calendar item or task.</summary>
        public MapiMessage(IMapiMessageItem item) : this()
        {
            this.item = item;
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime DeliveryTime { get; set; }
        public MapiRecipientCollection Recipients { get; private set; }
        public MapiMessageFlags Flags { get; private set; }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Flags = flags;
        }

        public IMapiMessageItem ToMapiMessageItem()
        {
            return item;
        }

        /// <summary>The message as MIME: a text part, and the item's vCard or iCalendar part.</summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            MimeMessage mime = new MimeMessage();
            mime.From.Add(MailMessage.Address(SenderName, SenderEmailAddress));
            foreach (MapiRecipient r in Recipients)
            {
                (r.RecipientType == MapiRecipientType.MAPI_TO ? mime.To : r.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : mime.Bcc).Add(MailMessage.Address(r.DisplayName, r.EmailAddress));
            }
            mime.Subject = Subject ?? "";
            if (DeliveryTime != default(DateTime))
            {
                mime.Date = new DateTimeOffset(DeliveryTime);
            }
            TextPart text = new TextPart("plain") { Text = Body ?? "" };
            if (item == null)
            {
                mime.Body = text;
            }
            else
            {
                TextPart part = item is MapiContact ? new TextPart("vcard") : new TextPart("calendar");
                part.Text = item.ToString();
                mime.Body = new Multipart("mixed") { text, part };
            }
            return new MailMessage(mime);
        }

        /// <summary>Reads a .msg from the start of the stream; an appointment is kept as its item.</summary>
        public static MapiMessage FromStream(Stream stream)
        {
            stream.Position = 0;
            using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(stream))
            {
                MapiMessage message;
                // Only an appointment with a start time keeps an item. A contact or task .msg read
                // here gives ToMapiMessageItem null, whereas Aspose returns the matching
                // MapiContact or MapiTask.
                if (msg.Appointment != null && msg.Appointment.Start.HasValue)
                {
                    message = new MapiMessage(new MapiCalendar
                    {
                        Subject = msg.Subject,
                        Location = msg.Appointment.Location,
                        Body = msg.BodyText,
                        StartDate = msg.Appointment.Start.Value.LocalDateTime,
                        EndDate = (msg.Appointment.End ?? msg.Appointment.Start.Value).LocalDateTime
                    });
                    message.DeliveryTime = msg.Appointment.Start.Value.LocalDateTime;
                }
                else
                {
                    message = new MapiMessage();
                    message.DeliveryTime = msg.SentOn.HasValue ? msg.SentOn.Value.LocalDateTime : default(DateTime);
                }
                message.Subject = msg.Subject;
                message.Body = msg.BodyText;
                if (msg.Sender != null)
                {
                    message.SenderName = msg.Sender.DisplayName;
                    message.SenderEmailAddress = msg.Sender.Email;
                }
                return message;
            }
        }
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }
    }

    public class MapiContact : IMapiMessageItem
    {
        public MapiContact()
        {
            NameInfo = new MapiContactNamePropertySet();
        }

        public MapiContactNamePropertySet NameInfo { get; private set; }
        public string EmailAddress { get; set; }
        public string BusinessPhone { get; set; }
        public string MobilePhone { get; set; }
        public string CompanyName { get; set; }
        public string JobTitle { get; set; }

        public void Save(string path, ContactSaveFormat format)
        {
            File.WriteAllText(path, ToString());
        }

        /// <summary>The contact as a vCard 3.0.</summary>
        public override string ToString()
        {
            StringBuilder card = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            card.Append("FN:" + Ical.Escape(NameInfo.DisplayName) + "\r\n");
            card.Append("N:" + Ical.Escape(NameInfo.Surname) + ";" + Ical.Escape(NameInfo.GivenName) + ";;;\r\n");
            Ical.Line(card, "EMAIL;TYPE=INTERNET", EmailAddress);
            Ical.Line(card, "TEL;TYPE=WORK", BusinessPhone);
            Ical.Line(card, "TEL;TYPE=CELL", MobilePhone);
            Ical.Line(card, "ORG", CompanyName);
            Ical.Line(card, "TITLE", JobTitle);
            return card.Append("END:VCARD\r\n").ToString();
        }
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public MapiCalendar()
        {
            Attendees = new List<string>();
        }

        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Organizer { get; set; }
        public List<string> Attendees { get; private set; }

        public void Save(string path, Calendar.AppointmentSaveFormat format)
        {
            using (FileStream file = File.Create(path))
            {
                Save(file, format);
            }
        }

        /// <summary>Ics writes an iCalendar VEVENT; Msg writes an appointment .msg.</summary>
        public void Save(Stream stream, Calendar.AppointmentSaveFormat format)
        {
            if (format == Calendar.AppointmentSaveFormat.Msg)
            {
                using (MsgKit.Appointment appointment = new MsgKit.Appointment(new MsgKit.Sender(Organizer ?? "", Organizer ?? ""), Subject ?? ""))
                {
                    appointment.Location = Location;
                    appointment.MeetingStart = StartDate;
                    appointment.MeetingEnd = EndDate;
                    appointment.BodyText = Body ?? "";
                    foreach (string attendee in Attendees)
                    {
                        appointment.Recipients.AddTo(attendee, attendee);
                    }
                    appointment.Save(stream);
                }
            }
            else
            {
                byte[] ics = Encoding.UTF8.GetBytes(ToString());
                stream.Write(ics, 0, ics.Length);
            }
        }

        /// <summary>The appointment as an iCalendar VEVENT.</summary>
        public override string ToString()
        {
            StringBuilder ev = new StringBuilder("BEGIN:VEVENT\r\n");
            ev.Append("UID:" + Guid.NewGuid() + "\r\n");
            ev.Append("DTSTART:" + Ical.Date(StartDate) + "\r\nDTEND:" + Ical.Date(EndDate) + "\r\n");
            Ical.Line(ev, "SUMMARY", Subject);
            Ical.Line(ev, "LOCATION", Location);
            Ical.Line(ev, "DESCRIPTION", Body);
            if (!string.IsNullOrEmpty(Organizer))
            {
                ev.Append("ORGANIZER:mailto:" + Organizer + "\r\n");
            }
            foreach (string attendee in Attendees)
            {
                ev.Append("ATTENDEE:mailto:" + attendee + "\r\n");
            }
            return Ical.Calendar(ev.Append("END:VEVENT\r\n").ToString());
        }
    }

    public class MapiTask : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }

        /// <summary>The task as an iCalendar VTODO.</summary>
        public override string ToString()
        {
            return Ical.Todo(Subject, Body, StartDate, DueDate);
        }
    }

    /// <summary>The few iCalendar and vCard lines the items write.</summary>
    internal static class Ical
    {
        internal static string Escape(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        internal static void Line(StringBuilder sb, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                sb.Append(name + ":" + Escape(value) + "\r\n");
            }
        }

        internal static string Date(DateTime date)
        {
            return date.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
        }

        internal static string Calendar(string component)
        {
            return "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//NotesToOffice365//EN\r\n" + component + "END:VCALENDAR\r\n";
        }

        internal static string Todo(string subject, string body, DateTime start, DateTime due)
        {
            StringBuilder todo = new StringBuilder("BEGIN:VTODO\r\n");
            todo.Append("UID:" + Guid.NewGuid() + "\r\n");
            if (start != default(DateTime))
            {
                todo.Append("DTSTART:" + Date(start) + "\r\n");
            }
            if (due != default(DateTime))
            {
                todo.Append("DUE:" + Date(due) + "\r\n");
            }
            Line(todo, "SUMMARY", subject);
            Line(todo, "DESCRIPTION", body);
            return Calendar(todo.Append("END:VTODO\r\n").ToString());
        }
    }
}
