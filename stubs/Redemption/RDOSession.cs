// Stand-in for the Redemption library for Outlook, which no registry serves: only what
// Galsator.Common.Utility.EmailInfo calls. It hands the reading of .msg and .eml files on to MsgReader.
namespace Redemption
{
    public class RDOSession
    {
        /// <summary>
        /// Reads the message in an Outlook .msg file. The stand-in only reads, so readOnly changes
        /// nothing.
        /// </summary>
        public RDOMail GetMessageFromMsgFile(string path, bool readOnly)
        {
            return RDOMail.FromMsgFile(path);
        }

        /// <summary>
        /// Makes an empty message that Save writes to path.
        /// </summary>
        public RDOMail CreateMessageFromMsgFile(string path, string messageClass, int format)
        {
            return new RDOMail(path);
        }
    }
}
