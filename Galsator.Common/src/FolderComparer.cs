/*
 * Orders FolderObject items by Name with culture-aware string.CompareTo. If comparing throws, for
 * example on a null x, y or x.Name, Global.HandleError gets the error and the pair counts as equal
 * (0).
 */
using Galsator.Common.Helpers;
using Galsator.Common.Rest.Model;
using System;
using System.Collections.Generic;

namespace Galsator.Common
{
    public class FolderComparer : IComparer<FolderObject>
    {
        public FolderComparer() { }

        public int Compare(FolderObject x, FolderObject y)
        {
            int compareResult = 0;
            try
            {
                compareResult = x.Name.CompareTo(y.Name);
            }
            catch (Exception e)
            {
                Global.HandleError(e);
            }
            return compareResult;
        }

    }

}
