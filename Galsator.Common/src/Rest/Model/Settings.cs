/*
 * Holds the server's feature switches and limits as plain properties; nothing here sets or checks
 * a value.
 */
namespace Galsator.Common.Rest.Model
{
    /// <summary>
    /// The server's settings for this client. DocumentUploadSizeLimit is in MB.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The switches are bool?, so null stands apart from false as a third state.
        /// </summary>
        public bool? DocumentsEnabled { get; set; }
        public bool? AppointmentsEnabled { get; set; }
        public bool? TasksEnabled { get; set; }
        public bool? DefaultCalendarEnabled { get; set; }
        public bool? InvoicingEnabled { get; set; }
        public bool? EntitiesEnabled { get; set; }
        public bool? CanDropFilesOnMatters { get; set; }
        public bool? MattersEnabled { get; set; }
        public int SyncInterval { get; set; }
        public int DocumentUploadSizeLimit { get; set; }
        public string SystemName { get; set; }
        public SearchFilterSettings SearchFilterSettings { get; set; }
    }
}
