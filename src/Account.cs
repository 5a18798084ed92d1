namespace TelmeFen
{
    /// <summary>One line of a bulk export: a Notes database and the mailbox it goes to.</summary>
    public class Account
    {
        public string File { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
