using DLP.UI.Model;

namespace DLP.UI.ViewModel.Base
{
    /// <summary>
    /// Represents the base class for ViewModels that are based on a model.
    /// </summary>
    /// <typeparam name="T">The type of the model.</typeparam>
    public abstract class BaseViewModel<T> : BaseViewModel where T : IDirty
    {
        /// <summary>
        /// Gets a value indicating if the model has changed.
        /// </summary>
        public virtual bool IsDirty
        {
            // Dirty state lives on Model, so Model must be set before IsDirty or SetProperty is
            // used.
            get => Model.IsDirty;

            protected set
            {
                Model.IsDirty = value;
            }
        }

        public T Model { get; protected set; }

        /// <summary>
        /// Leaves Model null; the derived class must assign it.
        /// </summary>
        public BaseViewModel() : base()
        {
        }

        protected BaseViewModel(T model)
        {
            Model = model;
        }

        /// <summary>
        /// Sets the property to have a new value and sets the model to have the property indicate if it is now dirty.
        /// </summary>
        /// <typeparam name="U">The type of the value.</typeparam>
        /// <param name="storage">The model where the property value is stored.</param>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">The name of the property to update.</param>
        /// <returns>Flag indicating if the property has changed</returns>
        protected override bool SetProperty<U>(ref U storage, U value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            bool changed = base.SetProperty(ref storage, value, propertyName);
            // Uses |= so a setter only ever raises the flag: assigning an equal value leaves it as
            // it was, and clearing goes only through IsDirty's setter.
            this.IsDirty |= changed;
            return changed;
        }
    }
}
