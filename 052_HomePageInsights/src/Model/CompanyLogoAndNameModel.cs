/*
 * Holds the company name, the current date text, the logo image and the upload label texts for a
 * header area, and each setter raises NotifyPropertyChanged with the property's own name.
 * Initialize fills these values from QBProxy and from the repository's Today string. It then
 * chooses the label and tooltip texts by the admin flag and hands itself to
 * CompanyLogoAndNameViewModel.UpdateLogoImage to supply the logo. CleanUp clears the name, the
 * date and the logo.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using HomePageInsights.ViewModel;

namespace HomePageInsights.Model
{
   public class CompanyLogoAndNameModel : BusinessBase
   {
      private string _companyName;
      private string _currentDateLabelText;
      private BitmapSource _imageSource;
      private Visibility _uploadImageLabelTextVisibility;
      private bool _isAdminUser;
      private string _uploadImageLabelText;
      private string _uploadImageToolTipText;

      /// <summary>
      /// Parses the repository's Today string, which must match "yyyy/MM/dd" exactly. A string in
      /// any other shape throws FormatException, which reaches the catch in Initialize. Formatting
      /// uses the current culture, so day and month names follow the user's locale.
      /// </summary>
      private string GetCurrentDate()
      {
          return DateTime.ParseExact(InsightsRepository.Instance.Today, "yyyy/MM/dd", CultureInfo.InvariantCulture).ToString("dddd, MMMM dd yyyy");
      }

        public bool IsAdminUser
      {
         get { return _isAdminUser; }
         set
         {
            _isAdminUser = value;
            NotifyPropertyChanged("IsAdminUser");
         }
      }

      public string CompanyName
      {
         get { return _companyName; }
         set
         {
            _companyName = value;
            NotifyPropertyChanged("CompanyName");
         }
      }

      public BitmapSource CompanyLogoImageSource
      {
         get { return _imageSource; }
         set
         {
            _imageSource = value;
            NotifyPropertyChanged("CompanyLogoImageSource");
         }
      }

      public string CurrentDateLabelText
      {
         get { return _currentDateLabelText; }
         set
         {
            _currentDateLabelText = value;
            NotifyPropertyChanged("CurrentDateLabelText");
         }
      }

      public string UploadImageLabelText
      {
         get { return _uploadImageLabelText; }
         set
         {
            _uploadImageLabelText = value;
            NotifyPropertyChanged("UploadImageLabelText");
         }
      }

      public Visibility UploadImageLabelTextVisibility
      {
         get { return _uploadImageLabelTextVisibility; }
         set
         {
            _uploadImageLabelTextVisibility = value;
            NotifyPropertyChanged("UploadImageLabelTextVisibility");
         }
      }

      public string UploadImageToolTipText
      {
         get { return _uploadImageToolTipText; }
         set
         {
            _uploadImageToolTipText = value;
            NotifyPropertyChanged("UploadImageToolTipText");
         }
      }

      /// <summary>
      /// Any exception is logged and swallowed. Properties assigned before the failure keep their
      /// new values, and the rest keep their old ones.
      /// </summary>
      public void Initialize()
      {
         try
         {
            CompanyName = QBProxy.GetCurrentCompanyName();
            IsAdminUser = QBProxy.IsAdminUser();
            CurrentDateLabelText = GetCurrentDate();

            // Non-admin users get the plain logo label and tooltip, and admins get the upload
            // wording.
            if (!IsAdminUser)
            {
               UploadImageLabelText = DisplayStringResources.LogoImageLabelText;
               UploadImageToolTipText = DisplayStringResources.LogoImageToolTipText;
            }
            else
            {
               UploadImageLabelText = DisplayStringResources.UploadLogoImageLabelText;
               UploadImageToolTipText = DisplayStringResources.UploadLogoImageToolTipText;
           }

            // The name is read a second time and replaces CompanyName only when it is non-empty
            // and differs, so an empty result here never blanks the name set above.
            var companyName = QBProxy.GetCurrentCompanyName();
            if (!String.IsNullOrEmpty(companyName) && companyName != CompanyName)
            {
               CompanyName = companyName;
            }

            CurrentDateLabelText = GetCurrentDate();

            // The logo is supplied last, after the name and admin flag are in place, by passing
            // this model to the view model.
            CompanyLogoAndNameViewModel.UpdateLogoImage(this);

         }
         catch (Exception e)
         {
            TraceMessage.Error("CompanyLogoAndNameModel::Initialize - Exception in CompanyLogoAndNameModel Initialize: " + e);
         }
      }

      /// <summary>
      /// Only the name, date and logo are cleared; IsAdminUser and the upload label and tooltip
      /// texts keep their values until the next Initialize.
      /// </summary>
      public void CleanUp()
      {
         CompanyName = string.Empty;
         CurrentDateLabelText = string.Empty;
         CompanyLogoImageSource = null;
      }
   }
}
