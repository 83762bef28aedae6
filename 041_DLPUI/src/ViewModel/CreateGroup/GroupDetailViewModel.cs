/*
 * Backs a group name-and-description editing form that sits over a GroupModel, in two modes chosen
 * by Model.GetEditableStatus(). When that status is true, the constructor preloads the fields from
 * the model, and later edits go through SetEditedGroupName and SetEditedGroupDescription, so
 * Model.Name keeps its original value. When it is false, edits are written straight to Model.Name
 * and Model.Description. Validate checks the name and asks a DLPBridge whether it is already
 * taken; an empty return means the name is valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DLP.UI.Model;
using DLP.UI.ViewModel.Base;
using DLP.UI.ViewModel.Events;
using DLP.UI.Resources;
using DLP.UI.Commands;
using DLP.UI.NativeBridge;

namespace DLP.UI.ViewModel.CreateGroup
{
    public class GroupDetailViewModel : BaseViewModel, IViewModel
    {
        /// <summary>
        /// Backing field for Name. It stays null until something assigns Name.
        /// </summary>
        private string nameField;
        private string descriptionField;

        public GroupModel Model { get; set; }

        /// <summary>
        /// Stores the validity state of each of the view model properties.
        /// </summary>
        private IDictionary<string, bool> propertyValidity =
            new Dictionary<string, bool>();

        /// <summary>
        /// In edit mode, assigning Name and Description here goes through the setters, so the
        /// loaded values are also passed to the model's SetEdited methods.
        /// </summary>
        public GroupDetailViewModel(GroupModel model)
        {
            Model = model;
            if(Model.GetEditableStatus())
            {
                Name = Model.Name;
                Description = Model.Description;
            }
        }

        public String Name
        {
            get
            {
                return nameField;
            }

            set
            {
                // The model is updated only when SetProperty returns true, so assigning the value
                // already held writes nothing.
                if(SetProperty(ref nameField, value))
                {
                    if (Model.GetEditableStatus() == false)
                    {
                        Model.Name = value;
                    }
                    else
                    {
                        // Routing edits here leaves Model.Name unchanged, which Validate relies on
                        // when it compares against the original name.
                        Model.SetEditedGroupName(value);
                    }
                }
            }
        }

        public String Description
        {
            get
            {
                return descriptionField;
            }

            set
            {
                if (SetProperty(ref descriptionField, value))
                {
                    // Follows the same routing as Name: a direct write when the status is false,
                    // and SetEditedGroupDescription otherwise.
                    if (Model.GetEditableStatus() == false)
                    {
                        Model.Description = value;
                    }
                    else
                    {
                        Model.SetEditedGroupDescription(value);
                    }
                }
            }
        }

        public bool IsBusy => false; 

        #region IViewModel

        /// <summary>
        /// Validates every time a property of the viewmodel changes. If all properties
        /// are valid, then the model should be valid too.
        /// </summary>
        public bool IsDataValid
        {
            get
            {
                // Returns true unless some entry is false, so an empty dictionary counts as valid.
                return (!propertyValidity.Values.Any(d => d == false));
            }
        }

        /// <summary>
        /// Determines if any property has changed as compared to the original value.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called when this ViewModel is activated.
        /// </summary>
        public void Enter()
        {
            //- Intentionally left empty.
        }

        /// <summary>
        /// Returns the message to be displayed in the busy state.
        /// </summary>
        /// <returns> Busy state string.</returns>
        public String GetBusyMessage()
        {
            return string.Empty;
        }

        public void UpdateModel()
        {
        }

        /// <summary>
        /// Returns String.Empty when the name is acceptable, and otherwise a message from
        /// StringResource.
        /// </summary>
        public String Validate()
        {   
            if (String.IsNullOrWhiteSpace(Name) == true)
            {   
                return StringResource.EnterGroupName;
            }
            else
            {
                // Trimming happens before both the comparison and the bridge lookup, so "Sales "
                // and "Sales" are treated as one name.
                String ValidateName = Name.Trim();
                IDLPBridge bridge = new DLPBridge();
                int result = -1;

                // Keeping the original name in edit mode passes without a bridge call. For
                // example, original " Sales" and typed "Sales " both trim to "Sales", so the group
                // does not clash with itself.
                if ((Model.GetEditableStatus() == true) && (ValidateName.Equals(Model.Name.Trim())))
                {
                    return String.Empty;
                }

                // A result of 0 means the name is free and 1 means it is taken. Any other value,
                // including the initial -1 if it came back unchanged, falls through to the generic
                // error.
                result = bridge.IsGroupNameExisting(ValidateName);

                if (result == 0)
                {
                    //The Name does not exist.
                    return String.Empty;
                }
                else if(result == 1)
                {
                    //The Name already exists.
                    return StringResource.GroupNameExist;
                }
                else
                {
                    return StringResource.GenericErrorMessage;
                }
            }

        }
        #endregion

        #region Commands
        public ICommand EnterPressOnNameBox
        {
            get
            {
                // A new DelegatedCommand is built on every read of this property.
                return new DelegatedCommand(this.EnterPressOnNameBoxAction);
            }
        }

        private void EnterPressOnNameBoxAction(object param)
        {
        }

        public ICommand EnterPressOnDescriptionBox
        {
            get
            {
                return new DelegatedCommand(this.EnterPressOnDescriptionBoxAction);
            }
        }

        private void EnterPressOnDescriptionBoxAction(object param)
        {
        }
        #endregion
    }
}
