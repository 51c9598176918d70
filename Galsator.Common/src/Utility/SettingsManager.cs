/*
 * Answers feature-availability questions by combining the per-user UserSettings singleton with
 * server settings fetched through IOfficeService. Documents, appointments and tasks need both the
 * user flag and the server flag; calendar, invoicing, entities, matters and file-drop checks read
 * only the server, and the browser check only the user. Each of these checks catches any
 * exception, logs it with its method name and returns false, so a failure reads as disabled.
 * SyncInterval has no such guard and lets exceptions reach the caller.
 */
using System;
using log4net;
using Galsator.Common.Rest.Service;
using Galsator.Common.Helpers;

namespace Galsator.Common.Utility
{
    public class SettingsManager 
    {
        private IOfficeService officeService;
        private static readonly ILog log = LogManager.GetLogger(typeof(SettingsManager));
        /// <summary>
        /// The {action} placeholder is replaced by the method name and the exception message is
        /// appended, e.g. "Error trying to get settings for IsTasksEnabled, details: timeout".
        /// </summary>
        private String ERROR_MESSAGE = "Error trying to get settings for {action}, details: ";

        /// <summary>
        /// officeService is stored unchecked; a null here shows up later as a
        /// NullReferenceException, which the guarded checks log and turn into false.
        /// </summary>
        public SettingsManager(IOfficeService officeService) 
        {
            this.officeService = officeService;
        }

        public bool IsDocumentsEnabled()
        {
            try
            {
                // && short-circuits: when the user flag is not true the server settings are never
                // fetched, so the server cannot be the cause of a false result then.
                return UserSettings.getInstance(false).DocsEnabled == true && officeService.GetSettings().DocumentsEnabled == true;
            }
            catch(Exception e)
            {
               log.Error(ERROR_MESSAGE.Replace("{action}", "IsDocumentsEnabled") + e.Message, e);
               return false;
            }
        }

        public bool IsAppointmentsEnabled()
        {
            try
            {
                return UserSettings.getInstance(false).ApptsEnabled == true && officeService.GetSettings().AppointmentsEnabled == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsAppointmentsEnabled") + e.Message, e);
                return false;
            }
        }

        public bool IsTasksEnabled()
        {
            try
            {
                return UserSettings.getInstance(false).TasksEnabled == true && officeService.GetSettings().TasksEnabled == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsTasksEnabled") + e.Message, e);
                return false;
            }
        }

		public bool isDefaultCalendarEnabled() 
        {
			try 
            {
				return officeService.GetSettings().DefaultCalendarEnabled == true;
			} 
            catch (Exception e) 
            {
				log.Error(ERROR_MESSAGE.Replace("{action}", "isDefaultCalendarEnabled") + e.Message, e);
				return false;
			}
		}

        public bool IsInvoicingEnabled()
        {
            try
            {
                return officeService.GetSettings().InvoicingEnabled == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsInvoicingEnabled") + e.Message, e);
                return false;
            }
        }

        public bool IsBrowserEnabled()
        {
            try
            {
                // Reads only the local user flag; the catch covers a failure inside
                // UserSettings.getInstance.
                return UserSettings.getInstance(false).IsBrowserEn;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsBrowserEnabled") + e.Message, e);
                return false;
            }
        }

        public bool IsEntitiesEnabled()
        {
            try
            {
                return officeService.GetSettings().EntitiesEnabled == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsEntitiesEnabled") + e.Message, e);
                return false;
            }
        }

        public bool CanDropFilesOnMatters()
        {
            try
            {
                return officeService.GetSettings().CanDropFilesOnMatters == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "CanDropFilesOnMatters") + e.Message, e);
                return false;
            }
        }

        public bool IsMattersEnabled()
        {
            try
            {
                return officeService.GetSettings().MattersEnabled == true;
            }
            catch(Exception e)
            {
                log.Error(ERROR_MESSAGE.Replace("{action}", "IsMattersEnabled") + e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Unlike the other checks there is no try/catch, so a failed settings fetch throws to the
        /// caller instead of yielding a default interval.
        /// </summary>
        public int SyncInterval()
        {
            return officeService.GetSettings().SyncInterval;
        }
    }
}
