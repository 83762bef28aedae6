/*
 * Lets a user pick a logo image, checks and resizes it, stores it as a serialized string in a
 * preference through QBProxy, and shows the stored logo on a CompanyLogoAndNameModel.
 * OpenLogoFileDialog handles the picking, checking, resizing and saving, then calls
 * UpdateLogoImage. UpdateLogoImage reads the preference back, so the model always shows the stored
 * copy rather than the picked file. UpdateLogoImage also sets the tooltip and the visibility of
 * the upload label.
 */
namespace HomePageInsights.ViewModel
{
    using HomePageInsights.Model;
    using HomePageInsights.Resources;
    using HomePageInsights.Utils;
    using ManagedCommon.BusienssObjects;
    using ManagedCommon.Utils.Tracing;
    using Microsoft.Win32;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Provides the view model for the My Company settings view.
    /// </summary>
    public class CompanyLogoAndNameViewModel
    {
        #region Public Methods
        /// <summary>
        /// Opens the logo file dialog to upload the image.
        /// </summary>
        public static void OpenLogoFileDialog(CompanyLogoAndNameModel companyLogoAndNameModel)
        {
            OpenFileDialog dlg = null;

            dlg = new OpenFileDialog
            {
                Filter = "Company Logo(*.png,*.jpg,*.gif)|*.png;*.jpg;*.gif",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)
            };

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog (false or null)
            // ends the method without changing anything.
            if (dlg.ShowDialog() == true)
            {
                string fileName = dlg.FileName;

                string extension = Path.GetExtension(fileName);
                if (extension != null)
                {
                    string lowercaseExtension = extension.ToLower();

                    BitmapSource img;
                    MemoryStream ms = null;

                    try
                    {
                        // The whole file is read into memory so the same stream can be decoded
                        // here and passed to the resize step later. A read or decode failure
                        // leaves img null, which sends control to the invalid-format branch below.
                        ms = new MemoryStream(File.ReadAllBytes(fileName));
                        img = new ImageSourceConverter().ConvertFrom(ms) as BitmapSource;
                    }
                    catch (Exception ex)
                    {
                        img = null;
                        TraceMessage.Error("CompanyLogoAndNameViewModel::OpenLogoFileDialog - " + ex);
                    }

                    // Both a listed extension and a successful decode are required. On failure the
                    // stream is released, a message is shown and the dialog reopens through a
                    // recursive call. Each retry nests one call deeper, and the return stops the
                    // outer call from going on with a bad image.
                    if ((lowercaseExtension != ".png" && lowercaseExtension != ".jpg" && lowercaseExtension != ".gif") || img == null)
                    {
                        if (ms != null)
                        {
                            ms.Close();
                            ms.Dispose();
                        }
                        MessageBox.Show(DisplayStringResources.InvalidFileFormatText);
                        OpenLogoFileDialog(companyLogoAndNameModel);
                        return;
                    }

                    // The smaller side sets the scale, so that side becomes LogoImageMaxWidth and
                    // the aspect ratio is kept. For example, with an 800x400 image and a maximum
                    // of M, ratio = 400/M, so width = 2M and height = M.
                    double ratio = (img.Width < img.Height ?  img.Width: img.Height) / StaticConstants.LogoImageMaxWidth;
                    double height = (double)img.Height / ratio;
                    double width = (double)img.Width / ratio;

                    // Resizing works from the original in-memory stream. A null result is reported
                    // as a size error that cites both maximum dimensions, and the dialog then
                    // reopens.
                    img = ImageSerializer.ResizeImage(ms, new System.Drawing.Size((int)width, (int)height));
                    if (img == null)
                    {
                        ms.Close();
                        ms.Dispose();

                        string errorMessage = string.Format(DisplayStringResources.LogoFileSizeErrorMessage, StaticConstants.LogoImageMaxWidth, StaticConstants.LogoImageMaxHeight);
                        MessageBox.Show(errorMessage);
                        OpenLogoFileDialog(companyLogoAndNameModel);
                        return;
                    }

                    try
                    {
                        // A failure to serialize, store or refresh is only traced and shown
                        // nowhere. The finally block closes the stream on both paths.
                        string serializedLogoImage = ImageSerializer.SerializeImage(img);
                        QBProxy.WritePreferencesToQB(StaticConstants.InsightCompanyLogoFileProperty, serializedLogoImage, false);
                        UpdateLogoImage(companyLogoAndNameModel);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("CompanyLogoAndNameViewModel::OpenLogoFileDialog - " + ex);
                    }
                    finally
                    {
                        ms.Close();
                        ms.Dispose();
                    }
                }

            }
        }

        public static bool UpdateLogoImage(CompanyLogoAndNameModel companyLogoAndNameModel)
        {
            if (companyLogoAndNameModel.IsAdminUser)
            {
                companyLogoAndNameModel.UploadImageToolTipText = DisplayStringResources.UploadLogoImageToolTipText;
            }
            else
            {
                companyLogoAndNameModel.UploadImageToolTipText = DisplayStringResources.LogoImageToolTipText;
            }
            bool isLogoUpdated = false;
            string logoImage = QBProxy.ReadPreferencesFromQB(StaticConstants.InsightCompanyLogoFileProperty, false, 0);
            // A null or empty preference means no logo is stored, so the upload label stays
            // visible.
            if (logoImage != null && logoImage != string.Empty)
            {
                BitmapSource img = ImageSerializer.DeSerializeImage(logoImage);
                if (img != null)
                {
                    companyLogoAndNameModel.CompanyLogoImageSource = img;
                    companyLogoAndNameModel.UploadImageLabelTextVisibility = Visibility.Collapsed;
                    isLogoUpdated = true;
                    companyLogoAndNameModel.UploadImageToolTipText = companyLogoAndNameModel.IsAdminUser ? DisplayStringResources.UpdateLogoImageToolTipText : DisplayStringResources.LogoImageToolTipText;
                }
                else
                {
                    companyLogoAndNameModel.UploadImageLabelTextVisibility = Visibility.Visible;
                }
            }
            else
            {
                companyLogoAndNameModel.UploadImageLabelTextVisibility = Visibility.Visible;
            }
            // The result is true only when a stored logo was found and decoded.
            return isLogoUpdated;
        }

        #endregion Public Methods
    }
}
