/*
 * A dialog shown after a scene object has been added, bound through its DataContext to a
 * SceneObject. When the DataContext changes, the dialog copies the object's type, bounding box and
 * scale, and then chooses manual scaling or scale-to-fit. Each ScaleFactor assignment updates the
 * size label and writes the scale straight back to the object. The radio buttons switch between a
 * typed factor and one that fits the longest side to 1 m. On close the scale is written once more,
 * and the controller is told it is no longer waiting for the object to load.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using AlnoRa.Model;
using AlnoRa.Controller;
using AlnoRa.Properties;
using LorveVio.Control.ContentRepository.Models;

namespace AlnoRa
{
    public partial class SceneObjectAddedNotification : Window, INotifyPropertyChanged
    {
        private double _ScaleFactor = 1.0;
        /// <summary>
        /// A value of -1 marks an unknown extent on that axis.
        /// </summary>
        private float[] _BBoxSize = { -1, -1, -1 };
        private bool _MaximumLength = false;
        private bool _IsEnvironment = false;
        private CreatorEonController _controller;

        public SceneObjectAddedNotification(CreatorEonController c)
        {
            _controller = c;
            InitializeComponent();
        }

        public double ScaleFactor
        {
            get
            {
                return _ScaleFactor;
            }
            set
            {
                _ScaleFactor = value;
                OnPropertyChanged("ScaleFactor");
                OnScaleFactorChanged();
            }
        }

        public float[] BBoxSize
        {
            get
            {
                return _BBoxSize;
            }
            set
            {
                // Copies three elements into the dialog's own array, so later changes to the
                // caller's array are not seen here. The value must hold at least three elements.
                Array.Copy(value, _BBoxSize, 3);
                OnPropertyChanged("BBoxSize");
            }
        }

        public bool IsEnvironment
        {
            get
            {
                return _IsEnvironment;
            }
            set
            {
                // Raises PropertyChanged only on a real change, while ScaleFactor raises it on
                // every assignment.
                if (value != _IsEnvironment)
                {
                    _IsEnvironment = value;
                    this.OnPropertyChanged("IsEnvironment");
                }
            }
        }

        private void OkButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The checkbox means "don't show again", so its value is stored inverted. A null
            // (indeterminate) state leaves the setting unchanged, but Save still runs.
            if (checkbox_showthismessage.IsChecked.HasValue)
            {
                Settings.Default.ShowScalingDialog = !(checkbox_showthismessage.IsChecked.Value);
            }
            Settings.Default.Save();
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            SceneObject obj = this.DataContext as SceneObject;

            if (obj != null)
            {
                obj.ScaleFactor = this.ScaleFactor;
            }

            // false.ToString() yields "False", so the message sent is
            // "IsWaitingForObjectLoaded=False".
            _controller.SendEventToEon("IsWaitingForObjectLoaded=" + false.ToString());
            
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SceneObject obj = this.DataContext as SceneObject;
            if (obj != null)
            {
                // Both Environment and Space count as environments, giving the title "Scene
                // Environment Added"; anything else gives "Scene Object Added".
                this.IsEnvironment = ((obj.Type==ContentType.Environment) || (obj.Type==ContentType.Space));
                this.Title = "Scene " + (IsEnvironment ? "Environment" : "Object") + " Added";

                // BBoxSize must be set before ScaleFactor, because the ScaleFactor setter builds
                // the dimension label from BBoxSize. Setting ScaleFactor also unlocks the object
                // and writes the same scale back to it.
                this.BBoxSize = obj.BBoxSize;
                this.ScaleFactor = obj.ScaleFactor;

                // Manual scaling is offered only when all three extents are known. A box with any
                // -1 extent starts in scale-to-fit mode instead.
                if ((this.BBoxSize[0] != (-1)) && (this.BBoxSize[1] != (-1)) && (this.BBoxSize[2] != (-1)))
                {
                    this.ScaleDoubleEditBox.IsEnabled = true;
                    this.radioButton_setscalefactor.IsChecked = true;
                }
                else
                {
                    this.ScaleDoubleEditBox.IsEnabled = false;
                    this.radioButton_scaletofit.IsChecked = true;
                }

                //also change description
                DescriptionTextBlock.Text = obj.DisplayName + " has been added successfully!\n";

                if (IsEnvironment)
                {
                    // Environment objects are always left unlocked, whatever their scale.
                    obj.IsLocked = false;
                }

                DescriptionTextBlock.Text += "After closing this window, left click to place the Object at the desired location.";

                // Same inversion as in OkButton_Click: a stored ShowScalingDialog of true shows
                // the box unchecked.
                checkbox_showthismessage.IsChecked = !Settings.Default.ShowScalingDialog;

                // IsChecked is a nullable bool, so an indeterminate checkbox sends
                // "PlaceObjectsOnGrid=" with an empty value. Otherwise it sends "True" or "False".
                this._controller.SendEventToEon("PlaceObjectsOnGrid=" + this.PlaceOnGridCheckBox.IsChecked.ToString());




            }
        }

        /// <summary>
        /// Example: a 2 x 0.5 x 4 box at a factor of 0.25 shows "0.5 m x 0.1 m x 1.0 m", because F1
        /// rounds each extent to one decimal.
        /// </summary>
        private void OnScaleFactorChanged()
        {
            //update label
            DimensionLabel.Content = (BBoxSize[0] * ScaleFactor).ToString("F1") + " m x " + (BBoxSize[1] * ScaleFactor).ToString("F1") + " m x " + (BBoxSize[2] * ScaleFactor).ToString("F1") + " m";

            //change the scale factor of selected object
            SceneObject obj = this.DataContext as SceneObject;
            if (obj != null)
            {
                // The object is unlocked before the new scale is written.
                obj.IsLocked = false;
                obj.ScaleFactor = ScaleFactor;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The two radio buttons are kept exclusive by hand: checking one clears the other.
        /// </summary>
        private void radioButton_setscalefactor_Checked(object sender, RoutedEventArgs e)
        {
            this.ScaleDoubleEditBox.IsEnabled = true;
            this.radioButton_scaletofit.IsChecked = false;
        }

        private void radioButton_scaletofit_Checked(object sender, RoutedEventArgs e)
        {
            this.ScaleDoubleEditBox.IsEnabled = false;
            // Example: a box of 2 x 0.5 x 4 has a largest side of 4, giving a factor of 0.25, so
            // the longest side becomes 1 m. A largest side of 0 gives an infinite factor. An
            // unknown size (-1) keeps the current scale.
            double m = BBoxSize.Select(p => p).Max();
            if (m != -1)
            {
                this.ScaleFactor = (1 / m);
            }
            this.radioButton_setscalefactor.IsChecked = false;
        }

        /// <summary>
        /// Sends the same message as the DataContext handler, so the controller receives the
        /// current grid setting after each check.
        /// </summary>
        private void checkbox_putobjectsongrid_Checked(object sender, RoutedEventArgs e)
        {
            this._controller.SendEventToEon("PlaceObjectsOnGrid=" + this.PlaceOnGridCheckBox.IsChecked.ToString());
        }




    }
}
