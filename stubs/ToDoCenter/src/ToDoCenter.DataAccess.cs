// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls and the notices the to-do center sends the host.
using System;
using System.Collections.Generic;
using ToDoCenter.Model;

namespace ToDoCenter.DataAccess
{
    /// <summary>A to-do saved or deleted in the to-do center; IsNew when it has no id yet (the host adds it to its list).</summary>
    public class ToDoEventArgs : EventArgs
    {
        public ToDoEventArgs(ToDoModel toDo, bool isNew)
        {
            ToDo = toDo;
            IsNew = isNew;
        }

        public ToDoModel ToDo { get; private set; }

        public bool IsNew { get; private set; }
    }

    /// <summary>
    /// The to-dos of the open company file as the host reports them (its to-do list notifications), and the
    /// to-do center's saves and deletes, which go to the host through ToDoSaved and ToDoDeleted.
    /// </summary>
    public class ToDoRepository
    {
        private static readonly ToDoRepository instance = new ToDoRepository();
        private readonly List<ToDoModel> toDos = new List<ToDoModel>();

        public static ToDoRepository Instance
        {
            get { return instance; }
        }

        /// <summary>A to-do was saved in the to-do center (new or changed): the host writes it to the company file.</summary>
        public event EventHandler<ToDoEventArgs> ToDoSaved;

        /// <summary>A to-do was deleted in the to-do center: the host removes it from the company file.</summary>
        public event EventHandler<ToDoEventArgs> ToDoDeleted;

        /// <summary>The company database the to-dos live in, as the host hands it over.</summary>
        public string DbConnectionString { get; set; }

        public bool IsCompanyFileOpen { get; private set; }

        /// <summary>The help topic of the to-do window shown, set by the window; the host asks for it by its help message.</summary>
        public string HapId { get; set; }

        public IList<ToDoModel> ToDos
        {
            get { return toDos; }
        }

        public void CoFileOpened()
        {
            IsCompanyFileOpen = true;
        }

        /// <summary>The company file closed: its to-dos, names and connection are dropped.</summary>
        public static void CoFileClosed()
        {
            instance.IsCompanyFileOpen = false;
            instance.DbConnectionString = null;
            instance.toDos.Clear();
            EntityFactory.ClearLoaders();
        }

        /// <summary>The host's to-do list added (changed false) or changed (changed true) a to-do.</summary>
        public void HandleEdListNotification(ToDoModel toDo, bool changed)
        {
            int i = toDos.FindIndex(t => t.Id.HasValue && t.Id == toDo.Id);
            if (i >= 0)
            {
                toDos[i] = toDo;
            }
            else
            {
                toDos.Add(toDo);
            }
        }

        public string GetHapId()
        {
            return HapId;
        }

        /// <summary>A changed to-do is replaced at once; a new one enters the list when the host reports it added.</summary>
        public void SaveToDo(ToDoModel toDo)
        {
            bool isNew = !toDo.Id.HasValue;
            if (!isNew)
            {
                HandleEdListNotification(toDo, true);
            }
            ToDoSaved?.Invoke(this, new ToDoEventArgs(toDo, isNew));
        }

        public void DeleteToDo(ToDoModel toDo)
        {
            toDos.Remove(toDo);
            ToDoDeleted?.Invoke(this, new ToDoEventArgs(toDo, false));
        }
    }

    /// <summary>The names of one kind (leads, customers, vendors, ...) a to-do can be about, as the host hands them over.</summary>
    public class EntityLoader
    {
        private readonly List<QbEntity> entities = new List<QbEntity>();

        public IList<QbEntity> Entities
        {
            get { return entities; }
        }

        public void AddNewEntity(QbEntity entity)
        {
            entities.Add(entity);
        }

        /// <summary>Removes the entity, or the one with its id.</summary>
        public void DeleteEntity(QbEntity entity)
        {
            if (!entities.Remove(entity))
            {
                entities.RemoveAll(e => e.Id.HasValue && e.Id == entity.Id);
            }
        }

        /// <summary>The entity with the record id, or null.</summary>
        public QbEntity GetEntity(int recNum)
        {
            return entities.Find(e => e.Id == recNum);
        }
    }

    /// <summary>One entity loader per kind of name, by the kind's id ("0" leads, ...).</summary>
    public static class EntityFactory
    {
        private static readonly Dictionary<string, EntityLoader> loaders = new Dictionary<string, EntityLoader>();

        public static EntityLoader GetEntityLoader(string entityTypeId)
        {
            lock (loaders)
            {
                EntityLoader loader;
                if (!loaders.TryGetValue(entityTypeId, out loader))
                {
                    loader = new EntityLoader();
                    loaders.Add(entityTypeId, loader);
                }
                return loader;
            }
        }

        internal static void ClearLoaders()
        {
            lock (loaders)
            {
                loaders.Clear();
            }
        }
    }
}
