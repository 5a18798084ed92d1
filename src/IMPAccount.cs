namespace TelmeFen
{
    /// <summary>One line of an impersonation export: a Notes database and the mailbox it goes to.</summary>
    public class IMPAccount
    {
        public string File { get; set; }
        public string Username { get; set; }
    }
}
