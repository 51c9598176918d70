using System;
using System.IO;
using System.Runtime.Serialization;

namespace Galsator.Common.Helpers
{
    /// <summary>
    /// The user's own settings, one instance shared by both libraries. It is read from the
    /// settings file on first use and written back by save.
    /// </summary>
    [DataContract]
    public class UserSettings
    {
        private static readonly String SETTINGS_FILE = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            ApplicationConstant.TC_LOCAL_FOLDERNAME, "UserSettings.xml");

        private static UserSettings instance;

        [DataMember] public String Url { get; set; }
        [DataMember] public String AccessToken { get; set; }
        [DataMember] public String proxyParams { get; set; }
        [DataMember] public bool? DocsEnabled { get; set; }
        [DataMember] public bool? ApptsEnabled { get; set; }
        [DataMember] public bool? TasksEnabled { get; set; }
        [DataMember] public bool IsBrowserEn { get; set; }
        [DataMember] public int PageSize { get; set; } = 20;
        [DataMember] public int SortDocColumn { get; set; }
        [DataMember] public int SortDocDirection { get; set; }

        private UserSettings()
        {
        }

        public static UserSettings getInstance()
        {
            return getInstance(false);
        }

        /// <summary>
        /// reload true reads the settings file again, dropping changes that were not saved.
        /// </summary>
        public static UserSettings getInstance(bool reload)
        {
            if (instance == null || reload)
            {
                instance = new UserSettings();
                if (File.Exists(SETTINGS_FILE))
                {
                    using (FileStream fs = File.OpenRead(SETTINGS_FILE))
                    {
                        instance = (UserSettings)new DataContractSerializer(typeof(UserSettings)).ReadObject(fs);
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Writes every setting to the settings file; the access token only when withAccessToken
        /// is true, so that otherwise the next session signs in again.
        /// </summary>
        public void save(bool withAccessToken)
        {
            UserSettings saved = (UserSettings)MemberwiseClone();
            if (!withAccessToken)
            {
                saved.AccessToken = null;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(SETTINGS_FILE));
            using (FileStream fs = new FileStream(SETTINGS_FILE, FileMode.Create))
            {
                new DataContractSerializer(typeof(UserSettings)).WriteObject(fs, saved);
            }
        }
    }
}
