/*
 * String constants used elsewhere as folder names, keys and labels; being const, each value is
 * built into every assembly that uses it, so changing one means rebuilding those assemblies.
 */
using System;

namespace Galsator.Common.Helpers
{
    public class ApplicationConstant
    {
        public const String TC_LOCAL_FOLDERNAME = "Galsator";
        public const String TC_VALIDATE_DATA = "Authenticate_ValidateData :";
        public const String TC_VALIDATE_PROXY = "Authenticate_Proxy :";
        public const String TC_TEAMCONNECT_ENCODE = "TeamCnct";
        public const String TC_HTTP_KEY = "http";
        public const String TC_BASEAPPOINTMENTFOLDER = "TeamConnect";
        public const String TC_APPOINTMENT_KEY = "APPT";
        public const String TC_INSPECTORAPPOINTMENTSAVE = "InspectorAppointmentSave";
        public const String TC_OUTLOOKCALENDARFOLDERNAME = "Calendarname";
        public const String TC_OUTLOOKCALENDARTITLE = "Appointment";
        /// <summary>
        /// Same value as TC_BASEAPPOINTMENTFOLDER, so appointments and tasks share one base folder
        /// name.
        /// </summary>
        public const String TC_BASETASKFOLDER = "TeamConnect";
        public const String TC_DOCUMENT_KEY = "DOCU";
        /// <summary>
        /// Begins with the TC_DOCUMENT_KEY value, so a prefix test for that key also matches this
        /// one.
        /// </summary>
        public const String TC_OFFICE_KEY = "DOCU_OUTL";
        public const String TC_TASK_KEY = "TASK";
        public const String TC_OFFICE_SETTINGS_KEY = "OIS$";
        public const String INVOICE_TREE_PARENT_NAME = "InvoiceParent";
        public const String ENTITY_TREE_PARENT_NAME = "EntitiesParent";
    }
}
