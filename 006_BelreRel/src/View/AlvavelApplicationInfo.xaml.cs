/*
 * Window that shows a thumbnail and a text summary of one EonApplication. On load it sets the
 * image from the application's thumbnail path. It then builds the summary by passing one string
 * through six helpers in a fixed order, each appending a labelled line that ends in
 * Environment.NewLine, and puts the result in the text box.
 */
using BelreRel.Model;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace BelreRel.View {
    /// <summary>
    /// AlvavelApplicationInfo
    /// </summary>
    public partial class AlvavelApplicationInfo : System.Windows.Window {
        private BelreRel.Model.EonApplication _melrono;

        public AlvavelApplicationInfo(EonApplication melrono)
        {
            InitializeComponent();
            _melrono = melrono;
        }

        /// <summary>
        /// Each helper takes the string by ref and rebinds it to a new concatenated string, so the
        /// caller's variable holds the appended line after the call returns.
        /// </summary>
        private void AddAppNameInfo(ref string source)
        {
            source = source + "Application Name: " + _melrono.ApplicationName + Environment.NewLine;
        }

        private void AddAppIDInfo(ref string source)
        {
           source += "Application ID: " + _melrono.ApplicationID + Environment.NewLine;
        }

        private void AddAppDescriptionInfo(ref string source)
        {
            source = source + "Description: " + _melrono.ApplicationDescription + Environment.NewLine;
        }

        private void AddAppUpdatedTimeStampInfo(ref string source)
        {
            source = source + "Updated On: " + _melrono.ApplicationTimeStamp + Environment.NewLine;
        }

        private void AddAppLicenseTypeInfo(ref string source)
        {
            source = source + "License Type: " + _melrono.LicenseTypeString() + Environment.NewLine;
        }

        private void AddAppLicenseStatusInfo(ref string source)
        {
            source = source + "License Status: " + _melrono.LicenseStatusString() + Environment.NewLine;
        }


        private void PopulateMelroNoInfo()
        {
            // Lines appear in call order: name, ID, description, update time, license type,
            // license status; reordering the calls reorders the text.
            string info = string.Empty;
            AddAppNameInfo(ref info);
            AddAppIDInfo(ref info);
            AddAppDescriptionInfo(ref info);
            AddAppUpdatedTimeStampInfo(ref info);
            AddAppLicenseTypeInfo(ref info);
            AddAppLicenseStatusInfo(ref info);
            textBoxInfo.Text = info;
        }        

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The thumbnail path goes straight to the Uri constructor, so it must be absolute. A
            // relative or empty path throws here, before the text box is filled.
            imageApp.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(_melrono.ThumbNailFilePath));
            PopulateMelroNoInfo();
        }
    }
}
