using System;

namespace Galsator.Common.Helpers
{
    public class ApplicationUtility
    {
        #region format URL
        /// <summary>
        /// Format Url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static String FormatURL(String url)
        {
            if (url.IndexOf("/login") > 0 || url.IndexOf("/Login") > 0)
            {
                // Trim is applied only inside this branch. URLs without "/login" are returned
                // untrimmed. Only the last "login" after a "/" goes, so a host or an earlier path
                // segment that holds the word stays.
                url = url.IndexOf("/login") > 0 ? url.Trim().Remove(url.Trim().LastIndexOf("/login") + 1, "login".Length) : url.Trim();
                url = url.IndexOf("/Login") > 0 ? url.Trim().Remove(url.Trim().LastIndexOf("/Login") + 1, "Login".Length) : url.Trim();
            }
           
            return url;

        }
        #endregion
    }
}
