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
                // untrimmed.
                url = url.IndexOf("/login") > 0 ? url.Trim().Replace("login", string.Empty) : url.Trim();
                url = url.IndexOf("/Login") > 0 ? url.Trim().Replace("Login", string.Empty) : url.Trim();
            }
           
            return url;

        }
        #endregion
    }
}
