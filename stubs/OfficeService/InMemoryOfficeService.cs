// Stand-in for the document server: an in-memory IOfficeService for the tests and the example.
// The add-in that loads the libraries hands in the real one, which talks to the server over REST;
// neither is part of this repository. It starts from OfficeServiceData.xml, copied beside this
// assembly, and keeps every change in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Galsator.Common.Rest.Exceptions;
using Galsator.Common.Rest.Model;
using Galsator.Common.Rest.Service;

namespace Galsator.Stubs
{
    public class InMemoryOfficeService : IOfficeService
    {
        /// <summary>
        /// A filter with the kind of item it holds ("matter", "entity" or "invoice"), the matter
        /// type it belongs to, and the ids of its items.
        /// </summary>
        private class FilterEntry
        {
            public Filter Filter;
            public string Kind;
            public string TypeId;
            public List<string> Items;
        }

        private readonly Settings settings;
        private readonly List<MatterType> matterTypes;
        private readonly List<FilterEntry> filters;
        private readonly List<Matter> matters;
        private readonly List<Entity> entities;
        private readonly List<Invoice> invoices;
        private readonly List<FolderObject> folders;
        private readonly Dictionary<string, FileObject> files;
        private readonly HashSet<string> checkedOut = new HashSet<string>();
        private string accessToken;
        private string url;
        private string proxyParams;

        public InMemoryOfficeService()
        {
            XElement data = XDocument.Load(Path.Combine(
                Path.GetDirectoryName(typeof(InMemoryOfficeService).Assembly.Location), "OfficeServiceData.xml")).Root;

            matterTypes = data.Elements("MatterType")
                .Select(e => new MatterType { Id = (string)e.Attribute("Id"), Description = (string)e.Attribute("Description") }).ToList();
            filters = data.Elements("Filter").Select(e => new FilterEntry
            {
                Filter = new Filter { Id = (string)e.Attribute("Id"), Description = (string)e.Attribute("Description"), CanPurge = (bool?)e.Attribute("CanPurge") },
                Kind = (string)e.Attribute("Kind"),
                TypeId = (string)e.Attribute("TypeId"),
                Items = ((string)e.Attribute("Items")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList()
            }).ToList();
            matters = data.Elements("Matter").Select(e => new Matter
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                TypeId = (string)e.Attribute("TypeId"),
                FolderId = (string)e.Attribute("FolderId"),
                readOnly = (bool?)e.Attribute("readOnly")
            }).ToList();
            entities = data.Elements("Entity").Select(e => new Entity
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                FolderId = (string)e.Attribute("FolderId"),
                readOnly = (bool?)e.Attribute("readOnly")
            }).ToList();
            invoices = data.Elements("Invoice")
                .Select(e => new Invoice { Id = (string)e.Attribute("Id"), Name = (string)e.Attribute("Name") }).ToList();
            folders = data.Elements("Folder").Select(e => new FolderObject
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                ParentId = (string)e.Attribute("ParentId"),
                readOnly = (bool?)e.Attribute("readOnly")
            }).ToList();
            files = data.Elements("File").Select(e => new FileObject
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                FolderId = (string)e.Attribute("FolderId"),
                ContentType = (string)e.Attribute("ContentType"),
                AuthorName = (string)e.Attribute("AuthorName"),
                CreatedOn = (DateTime?)e.Attribute("CreatedOn"),
                ModifiedOn = (DateTime?)e.Attribute("ModifiedOn"),
                Size = Encoding.UTF8.GetByteCount(e.Value),
                Content = new FileContent { FileId = (string)e.Attribute("Id"), Content = Encoding.UTF8.GetBytes(e.Value) }
            }).ToDictionary(f => f.Id);

            XElement s = data.Element("Settings");
            settings = new Settings
            {
                DocumentsEnabled = (bool?)s.Attribute("DocumentsEnabled"),
                AppointmentsEnabled = (bool?)s.Attribute("AppointmentsEnabled"),
                TasksEnabled = (bool?)s.Attribute("TasksEnabled"),
                DefaultCalendarEnabled = (bool?)s.Attribute("DefaultCalendarEnabled"),
                InvoicingEnabled = (bool?)s.Attribute("InvoicingEnabled"),
                EntitiesEnabled = (bool?)s.Attribute("EntitiesEnabled"),
                CanDropFilesOnMatters = (bool?)s.Attribute("CanDropFilesOnMatters"),
                MattersEnabled = (bool?)s.Attribute("MattersEnabled"),
                SyncInterval = (int)s.Attribute("SyncInterval"),
                DocumentUploadSizeLimit = (int)s.Attribute("DocumentUploadSizeLimit"),
                SystemName = (string)s.Attribute("SystemName"),
                SearchFilterSettings = new SearchFilterSettings
                {
                    AddMatterFilters = s.Elements("AddMatterFilter").Select(e => FindFilter((string)e.Attribute("Id")).Filter).ToList(),
                    AddEntityFilters = s.Elements("AddEntityFilter").Select(e => FindFilter((string)e.Attribute("Id")).Filter).ToList()
                }
            };
        }

        /// <summary>
        /// The stored settings themselves: a change to them is a change to the server's settings.
        /// </summary>
        public Settings GetSettings()
        {
            return settings;
        }

        public List<MatterType> GetMatterTypes()
        {
            return matterTypes.ToList();
        }

        public List<Filter> GetMatterFilters(MatterType matterType)
        {
            return filters.Where(f => f.Kind == "matter" && f.TypeId == matterType.Id).Select(f => f.Filter).ToList();
        }

        public List<Filter> GetEntityFilters()
        {
            return filters.Where(f => f.Kind == "entity").Select(f => f.Filter).ToList();
        }

        public List<Filter> GetInvoiceFilters()
        {
            return filters.Where(f => f.Kind == "invoice").Select(f => f.Filter).ToList();
        }

        public List<Matter> GetFilteredMatters(MatterType matterType, Filter filter, int pageNumber, int pageSize)
        {
            return FilteredPage(filter, matters.Where(m => m.TypeId == matterType.Id), m => m.Id, pageNumber, pageSize);
        }

        public List<Entity> GetFilteredEntities(Filter filter, int pageNumber, int pageSize)
        {
            return FilteredPage(filter, entities, e => e.Id, pageNumber, pageSize);
        }

        public List<Invoice> GetFilteredInvoices(Filter filter, int pageNumber, int pageSize)
        {
            return FilteredPage(filter, invoices, i => i.Id, pageNumber, pageSize);
        }

        public FolderObject GetFolder(string id)
        {
            return folders.FirstOrDefault(f => f.Id == id);
        }

        public List<FolderObject> GetChildFolders(FolderObject folder)
        {
            return folders.Where(f => f.ParentId == folder.Id).ToList();
        }

        /// <summary>
        /// Fails with the texts that the server gives: an unknown parent, a read-only parent, or a
        /// name that the parent already holds.
        /// </summary>
        public string CreateFolder(FolderObject folder)
        {
            FolderObject parent = GetFolder(folder.ParentId);
            if (parent == null)
            {
                throw new Exception("Cannot create a folder with an empty parent.");
            }
            if (parent.readOnly == true)
            {
                throw new Exception("You are not allowed to create a folder in " + parent.Name + ".");
            }
            if (folders.Any(f => f.ParentId == parent.Id && f.Name == folder.Name))
            {
                throw new Exception("A folder named " + folder.Name + " already exists in " + parent.Name + ".");
            }

            string id = Guid.NewGuid().ToString();
            folders.Add(new FolderObject { Id = id, Name = folder.Name, ParentId = parent.Id, readOnly = folder.readOnly });
            return id;
        }

        /// <summary>
        /// Content is returned only when withContent is true.
        /// </summary>
        public FileObject GetFile(string id, bool withContent)
        {
            return Copy(FindFile(id), withContent);
        }

        /// <summary>
        /// Stores a copy under a new id and sets that id on file. A name that its folder already
        /// holds fails.
        /// </summary>
        public void CreateFile(FileObject file)
        {
            if (files.Values.Any(f => f.FolderId == file.FolderId && f.Name == file.Name))
            {
                throw new Exception("The document name " + file.Name + " is not unique in its folder.");
            }

            file.Id = Guid.NewGuid().ToString();
            files[file.Id] = Copy(file, true);
        }

        /// <summary>
        /// Replaces the stored metadata; the stored content stays when file carries none.
        /// </summary>
        public void UpdateFile(FileObject file)
        {
            FileObject stored = FindFile(file.Id);
            FileObject updated = Copy(file, true);
            updated.Content = updated.Content ?? stored.Content;
            files[file.Id] = updated;
        }

        public void CopyFile(FileObject file, FolderObject folder)
        {
            FileObject copy = Copy(FindFile(file.Id), true);
            copy.Id = Guid.NewGuid().ToString();
            copy.FolderId = folder.Id;
            if (copy.Content != null)
            {
                copy.Content.FileId = copy.Id;
            }
            files[copy.Id] = copy;
        }

        public void MoveFile(FileObject file, FolderObject folder)
        {
            FindFile(file.Id).FolderId = folder.Id;
        }

        public void DeleteFile(FileObject file)
        {
            files.Remove(FindFile(file.Id).Id);
        }

        public void CheckOut(FileObject file)
        {
            checkedOut.Add(FindFile(file.Id).Id);
        }

        /// <summary>
        /// Replaces the content of a checked-out document and checks it in.
        /// </summary>
        public void CheckIn(FileCheckIn fileCheckIn)
        {
            FileObject file = FindFile(fileCheckIn.Content.FileId);
            if (!checkedOut.Remove(file.Id))
            {
                throw new Exception("The document " + file.Name + " is not checked out.");
            }

            file.Content = new FileContent { FileId = file.Id, Content = fileCheckIn.Content.Content };
            file.Size = fileCheckIn.Content.Content.Length;
        }

        public List<Matter> searchMatters(MatterSearch matterSearch, int pageNumber, int pageSize)
        {
            return Page(matters.Where(m => Contains(m.Name, matterSearch.Name)), pageNumber, pageSize);
        }

        public List<Entity> searchEntities(EntitySearch entitySearch, int pageNumber, int pageSize)
        {
            return Page(entities.Where(e => Contains(e.Name, entitySearch.Name)), pageNumber, pageSize);
        }

        public List<Invoice> searchInvoices(string text)
        {
            return invoices.Where(i => Contains(i.Name, text)).ToList();
        }

        public void addMatterToFilter(string typeId, string filterId, ItemIdentifier identifier)
        {
            AddToFilter(filterId, identifier);
        }

        public void addEntityToFilter(string filterId, ItemIdentifier identifier)
        {
            AddToFilter(filterId, identifier);
        }

        /// <summary>
        /// Keeps what a REST client would send with each request.
        /// </summary>
        public void UpdateSettings(string accessToken, string url, string proxyParams)
        {
            this.accessToken = accessToken;
            this.url = url;
            this.proxyParams = proxyParams;
        }

        private FilterEntry FindFilter(string id)
        {
            FilterEntry filter = filters.FirstOrDefault(f => f.Filter.Id == id);
            if (filter == null)
            {
                throw new NotFoundException("No filter with id " + id + ".");
            }
            return filter;
        }

        private FileObject FindFile(string id)
        {
            FileObject file;
            if (id == null || !files.TryGetValue(id, out file))
            {
                throw new NotFoundException("No document with id " + id + ".");
            }
            return file;
        }

        private void AddToFilter(string filterId, ItemIdentifier identifier)
        {
            List<string> items = FindFilter(filterId).Items;
            if (!items.Contains(identifier.Id))
            {
                items.Add(identifier.Id);
            }
        }

        /// <summary>
        /// The items that the filter holds, in its order, paged.
        /// </summary>
        private List<T> FilteredPage<T>(Filter filter, IEnumerable<T> items, Func<T, string> id, int pageNumber, int pageSize)
        {
            return Page(FindFilter(filter.Id).Items.SelectMany(held => items.Where(item => id(item) == held)), pageNumber, pageSize);
        }

        /// <summary>
        /// Pages are counted from 1; a page below 1 is empty.
        /// </summary>
        private static List<T> Page<T>(IEnumerable<T> items, int pageNumber, int pageSize)
        {
            return pageNumber < 1 ? new List<T>() : items.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }

        private static bool Contains(string name, string text)
        {
            return name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static FileObject Copy(FileObject file, bool withContent)
        {
            return new FileObject
            {
                Id = file.Id,
                Name = file.Name,
                ContentType = file.ContentType,
                FolderId = file.FolderId,
                AuthorName = file.AuthorName,
                ModifiedBy = file.ModifiedBy,
                Size = file.Size,
                CreatedOn = file.CreatedOn,
                ModifiedOn = file.ModifiedOn,
                AuthoredDate = file.AuthoredDate,
                Content = withContent && file.Content != null ? new FileContent { FileId = file.Id, Content = file.Content.Content } : null,
                EmailInfo = file.EmailInfo
            };
        }
    }
}
