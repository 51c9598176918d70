// Stand-in for the Redemption library for Outlook, which no registry serves: only what
// Galsator.Common.Utility.EmailInfo calls. It hands the reading of .msg and .eml files on to MsgReader.
namespace Redemption
{
    public static class RedemptionLoader
    {
        public static RDOSession new_RDOSession()
        {
            return new RDOSession();
        }
    }
}
