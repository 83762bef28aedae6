// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ToDoCenter.DataAccess;
using ToDoCenter.Model;
using ToDoCenter.ViewModel;

namespace ToDoCenter
{
    /// <summary>The to-dos of one name: loaded by GetToDo, then deleted, edited or added to.</summary>
    public interface IToDoRequest
    {
        void GetToDo(string entityTypeId, int entityId);

        void DeleteToDo(int entityTypeId, int entityId, int toDoId);

        void LaunchEditToDo(ToDoCenterViewModel viewModel, int toDoId);

        void LaunchAddToDo(ToDoCenterViewModel viewModel);
    }

    public static class ToDoCenterFactory
    {
        public static IToDoRequest GetToDoRequest()
        {
            return new ToDoRequest();
        }

        /// <summary>The to-do form's view model for the request's name, owned by the host window parent.</summary>
        public static ToDoCenterViewModel GetToDoViewModel(IToDoRequest request, IntPtr parent)
        {
            return new ToDoCenterViewModel(request, parent);
        }
    }

    internal class ToDoRequest : IToDoRequest
    {
        private string entityTypeId;
        private int entityId = -1;
        private List<ToDoModel> toDos = new List<ToDoModel>();

        /// <summary>Loads the to-dos of the name entityId of the kind entityTypeId from the repository.</summary>
        public void GetToDo(string entityTypeId, int entityId)
        {
            this.entityTypeId = entityTypeId;
            this.entityId = entityId;
            int typeId;
            bool hasType = int.TryParse(entityTypeId, NumberStyles.Integer, CultureInfo.InvariantCulture, out typeId);
            toDos = ToDoRepository.Instance.ToDos
                .Where(t => t.EntityType != null && hasType && t.EntityType.Id == typeId && t.EntityType.FetchedQbEntityID == entityId)
                .ToList();
        }

        public void DeleteToDo(int entityTypeId, int entityId, int toDoId)
        {
            ToDoModel toDo = toDos.Find(t => t.Id == toDoId && t.EntityType.Id == entityTypeId && t.EntityType.FetchedQbEntityID == entityId);
            if (toDo != null)
            {
                toDos.Remove(toDo);
                ToDoRepository.Instance.DeleteToDo(toDo);
            }
        }

        /// <summary>Puts the to-do with the id into the form; an id not loaded leaves the form empty.</summary>
        public void LaunchEditToDo(ToDoCenterViewModel viewModel, int toDoId)
        {
            viewModel.Entity = Entity();
            viewModel.CurrentToDo = toDos.Find(t => t.Id == toDoId);
        }

        /// <summary>Puts a new open to-do about the request's name, due today, into the form.</summary>
        public void LaunchAddToDo(ToDoCenterViewModel viewModel)
        {
            int typeId;
            viewModel.Entity = Entity();
            viewModel.CurrentToDo = new ToDoModel
            {
                EntityType = new EntityType
                {
                    Id = int.TryParse(entityTypeId, NumberStyles.Integer, CultureInfo.InvariantCulture, out typeId) ? typeId : (int?)null,
                    FetchedQbEntityID = entityId,
                },
                Status = new ToDoStatus { ID = 0 },
                DateTime = new ToDoDateTime { ToDoDueDateName = DateTime.Today },
            };
        }

        private QbEntity Entity()
        {
            return entityTypeId == null ? null : EntityFactory.GetEntityLoader(entityTypeId).GetEntity(entityId);
        }
    }
}
