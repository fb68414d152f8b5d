/*
 * Runs a simulation in a hosted ActiveX control inside the main window. When the window loads, the
 * view model creates and hosts the control, reads the command-line options into its properties,
 * copies the simulation file and prototype path onto the control, and starts it. When the start
 * completes, it applies full screen and sends each configured event. An "OutMessage" node whose
 * value is "Exit" closes the window. Replacing the control detaches the old one and stops it, and
 * a stop-completion handler then shuts that old control down.
 */
using System;
using System.Windows;
using AxQuavoTro;
using LorveVio.SharedComponent.Model;
using LorveVio.Control.ContentRepository;
using Mono.Options;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace LorveVio.SimpleViewer
{
    internal class MainWindowViewModel : DomainObject
    {
        #region Public Properties

        private MainWindow owner;
        public MainWindow Owner
        {
            get { return owner; }
            set
            {
                // Each setter returns early on an equal value, so reassigning the same value
                // raises no change notification.
                if (value != owner)
                {
                    ValidateProperty(() => Owner, value);
                    owner = value;
                    RaisePropertyChanged(() => Owner);
                }
            }
        }

        private AxControl2 talmeZo;
        public AxControl2 TalmeZo
        {
            get { return talmeZo; }
            set
            {
                if (value != talmeZo)
                {
                    ValidateProperty(() => TalmeZo, value);

                    // The old control's handlers are removed so it no longer reaches this view
                    // model. The stop handler is attached before Stop2 so it is in place whenever
                    // the stop completes.
                    if (talmeZo != null && !talmeZo.IsDisposed && !talmeZo.Disposing)
                    {
                        talmeZo.OnStartComplete -= OnTalmeZoStartCompleted;
                        talmeZo.OnEvent -= OnTalmeZoEvent;

                        talmeZo.OnStopComplete += OnTalmeZoStopCompleted;
                        talmeZo.Stop2(0);
                    }

                    talmeZo = value;
                    RaisePropertyChanged(() => TalmeZo);
                }
            }
        }

        /// <summary>
        /// Acts on the sender rather than TalmeZo, because the field already holds the replacement
        /// by the time the old control finishes stopping. It unsubscribes itself, so each stopped
        /// control is shut down once.
        /// </summary>
        private void OnTalmeZoStopCompleted(object sender, EventArgs e)
        {
            AxControl2 stoppedControl = sender as AxControl2;

            if (stoppedControl == null) {
                return;
            }

            stoppedControl.OnStopComplete -= OnTalmeZoStopCompleted;
            stoppedControl.Shutdown(1);
        }

        private string simulationFile;
        public string SimulationFile
        {
            get { return simulationFile; }
            set
            {
                // The comparison ignores case, so changing "a.sim" to "A.SIM" keeps the old value
                // and raises nothing.
                if (String.Compare(value, simulationFile, true) != 0)
                {
                    ValidateProperty(() => SimulationFile, value);
                    simulationFile = value;
                    RaisePropertyChanged(() => SimulationFile);
                }
            }
        }

        private bool isFullScreen;
        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                if (value != isFullScreen)
                {
                    ValidateProperty(() => IsFullScreen, value);
                    isFullScreen = value;
                    RaisePropertyChanged(() => IsFullScreen);
                }
            }
        }

        private JObject eventsObject;
        public JObject EventsObject
        {
            get { return eventsObject; }
            set
            {
                // DeepEquals compares the JSON structure, so parsing identical text again counts
                // as unchanged.
                if (!JToken.DeepEquals(value, eventsObject))
                {
                    ValidateProperty(() => EventsObject, value);
                    eventsObject = value;
                    RaisePropertyChanged(() => EventsObject);
                }
            }
        }

        #endregion

        #region Constructor

        public MainWindowViewModel()
        {
            
        }

        #endregion

        #region Public Methods

        public void OnViewLoaded(object sender, RoutedEventArgs args)
        {
            Owner = sender as MainWindow;

            if (Owner != null)
            {
                // The control is created and hosted before the arguments are read. If the sender
                // is not a MainWindow, TalmeZo stays null and the lines after the parsing throw.
                Owner.Host_TalmeZo.Child = TalmeZo = new AxControl2();
            }

            // Parsing must happen before the next line, which copies SimulationFile onto the
            // control.
            ProcessCommandLineArguments(App.Args);

            TalmeZo.SimulationFile = SimulationFile;
            TalmeZo.PrototypebaseURL = Configurations.PrototypesPath;
            TalmeZo.OnStartComplete += OnTalmeZoStartCompleted;
            TalmeZo.OnEvent += OnTalmeZoEvent;


            // The handlers are attached before Start2 so the start completion reaches
            // OnTalmeZoStartCompleted.
            TalmeZo.Start2(0);
        }

        #endregion

        #region Private Methods

        private void OnTalmeZoStartCompleted(object sender, EventArgs args)
        {
            if (TalmeZo != null)
            {
                // Unsubscribing makes full screen and the events apply once for each subscription
                // made in OnViewLoaded.
                TalmeZo.OnStartComplete -= OnTalmeZoStartCompleted;

                if (IsFullScreen)
                {
                    TalmeZo.SetFullsize(1);
                }

                if (EventsObject != null)
                {
                    // Enumerating a JObject yields its properties in order. For example,
                    // --events={"Speed":5} calls SendEvent("Speed", 5), where 5 arrives as a boxed
                    // long.
                    foreach (var e in EventsObject)
                    {
                        // SendEvent takes its value by ref, so each JToken's plain value is copied
                        // into a local object first.
                        object value = e.Value.ToObject<object>();

                        TalmeZo.SendEvent(e.Key, ref value);
                    }
                }
            }
        }

        private void OnTalmeZoEvent(object sender, AxQuavoTro._IControlEvent_OnEventEvent e)
        {
            // Both names are compared without regard to case. A value that is not a string becomes
            // null through "as", and the window then stays open.
            if (String.Compare(e.bstrNodeName, "OutMessage", true) == 0 &&
                String.Compare(e.pvarNodeValue as string, "Exit", true) == 0 && Owner != null)
            {
                Owner.Close();
            }
        }

        internal void ProcessCommandLineArguments(string[] args)
        {
            // With no arguments, SimulationFile stays null and IsFullScreen stays false.
            if (args != null && args.Length > 0)
            {
                // A trailing "=" marks an option that needs a value, while "fullscreen|full" is a
                // bare flag. JObject.Parse throws if the events text is not a JSON object.
                OptionSet option = new OptionSet()
                    .Add("simulation|sim=", 
                        "Simulation file that will be loaded.", 
                        v => SimulationFile = v)
                    .Add("fullscreen|full", 
                        "Starts simulation in fullscreen mode.", 
                        v => IsFullScreen = true)
                    .Add("events|ev=",
                        "List of events in JSON format.",
                        v => EventsObject = JObject.Parse(v));

                // Parse returns the arguments it does not recognise, and that list is discarded
                // here.
                option.Parse(args);
            }
        }
        #endregion
    }
}
