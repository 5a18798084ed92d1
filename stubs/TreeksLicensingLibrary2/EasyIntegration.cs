// Stand-in for the licence library. There is no licence server here: no licence is ever
// loaded (MyLicense stays null) and every key offered for activation is refused.
namespace TreeksLicensingLibrary2
{
    public class License
    {
        public bool IsDemo { get; private set; }
    }

    public static class EasyIntegration
    {
        public class TLLInterface
        {
            public TLLInterface(string definition, string key)
            {
            }

            /// <summary>Always null: nothing is licensed.</summary>
            public License MyLicense { get { return null; } }

            /// <summary>Tries a licence key; always refused.</summary>
            public bool Activate(string key)
            {
                return false;
            }
        }
    }
}
