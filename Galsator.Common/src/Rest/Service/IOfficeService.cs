/*
 * Declares the calls made to the document server, all passing the model types: settings, matter
 * types and filters, paged filtered lists, folders, files with check-out and check-in, searches,
 * and adding items to filters.
 */
using System.Collections.Generic;
using Galsator.Common.Rest.Model;

namespace Galsator.Common.Rest.Service
{
    /// <summary>
    /// The document server as the libraries see it. The caller hands in the implementation that
    /// talks to the server. Pages are numbered from 1.
    /// </summary>
    public interface IOfficeService
    {
        Settings GetSettings();
        List<MatterType> GetMatterTypes();
        List<Filter> GetMatterFilters(MatterType matterType);
        List<Filter> GetEntityFilters();
        List<Filter> GetInvoiceFilters();
        /// <summary>
        /// With pages counted from 1, page 2 of size 20 is items 21 to 40 of the filter.
        /// </summary>
        List<Matter> GetFilteredMatters(MatterType matterType, Filter filter, int pageNumber, int pageSize);
        List<Entity> GetFilteredEntities(Filter filter, int pageNumber, int pageSize);
        List<Invoice> GetFilteredInvoices(Filter filter, int pageNumber, int pageSize);

        FolderObject GetFolder(string id);
        List<FolderObject> GetChildFolders(FolderObject folder);
        /// <summary>
        /// Returns the new folder's id.
        /// </summary>
        string CreateFolder(FolderObject folder);

        /// <summary>
        /// withContent false asks for metadata only; the example form uses it to list documents.
        /// </summary>
        FileObject GetFile(string id, bool withContent);
        void CreateFile(FileObject file);
        void UpdateFile(FileObject file);
        void CopyFile(FileObject file, FolderObject folder);
        void MoveFile(FileObject file, FolderObject folder);
        void DeleteFile(FileObject file);
        void CheckOut(FileObject file);
        /// <summary>
        /// The document is named by fileCheckIn.Content.FileId and must be checked out first.
        /// </summary>
        void CheckIn(FileCheckIn fileCheckIn);

        List<Matter> searchMatters(MatterSearch matterSearch, int pageNumber, int pageSize);
        List<Entity> searchEntities(EntitySearch entitySearch, int pageNumber, int pageSize);
        /// <summary>
        /// Unlike the matter and entity searches, this takes plain text and is not paged.
        /// </summary>
        List<Invoice> searchInvoices(string text);
        void addMatterToFilter(string typeId, string filterId, ItemIdentifier identifier);
        void addEntityToFilter(string filterId, ItemIdentifier identifier);

        void UpdateSettings(string accessToken, string url, string proxyParams);
    }
}
