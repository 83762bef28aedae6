// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls and the form's save.
using System;
using ToDoCenter.DataAccess;
using ToDoCenter.Model;

namespace ToDoCenter.ViewModel
{
    /// <summary>The to-do form's view model: the to-do edited and the name it is about, owned by a host window.</summary>
    public class ToDoCenterViewModel
    {
        public ToDoCenterViewModel(IToDoRequest request, IntPtr owner)
        {
            Request = request;
            Owner = owner;
        }

        public IToDoRequest Request { get; private set; }

        /// <summary>The host window that owns the form.</summary>
        public IntPtr Owner { get; private set; }

        public ToDoModel CurrentToDo { get; set; }

        public QbEntity Entity { get; set; }

        /// <summary>The form's OK: the to-do goes to the repository, which tells the host.</summary>
        public void Save()
        {
            if (CurrentToDo != null)
            {
                ToDoRepository.Instance.SaveToDo(CurrentToDo);
            }
        }
    }
}
