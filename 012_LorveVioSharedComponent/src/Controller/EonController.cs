using System;
using AxQuavoTro;
using Alvavel.Libs.TalmeZoLib;
using log4net;

namespace LorveVio.SharedComponent.Controller
{
    /// <summary>
    /// Base of the engine controllers: holds the engine host control, sends commands through an
    /// EONEventStateMachine and hands each engine out-message ("Name=payload") to ProcessOutEvent.
    /// </summary>
    public class EonController : IDisposable
    {
        protected static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Engine node whose value carries the out-messages.
        /// </summary>
        private const string OutMessageNode = "OutMessage";

        protected AxControl2 _TalmeZoControl;
        protected EONEventStateMachine _EonEventSender;

        public EonController(ref AxControl2 talmezo)
        {
            _TalmeZoControl = talmezo;
            if (_TalmeZoControl != null)
            {
                _EonEventSender = new EONEventStateMachine(ref talmezo);
                _TalmeZoControl.OnEvent += new _IControlEvent_OnEventEventHandler(TalmeZo_OnEvent);
            }
        }

        private void TalmeZo_OnEvent(object sender, _IControlEvent_OnEventEvent e)
        {
            if (String.Compare(e.bstrNodeName, OutMessageNode, true) == 0)
            {
                ProcessOutEvent(Convert.ToString(e.pvarNodeValue));
            }
        }

        /// <summary>
        /// Handles one engine out-message; the base does nothing but log it.
        /// </summary>
        public virtual void ProcessOutEvent(string _values)
        {
            log.Debug("Out event: " + _values);
        }

        /// <summary>
        /// Shuts the engine down (synchronously when asked) and lets go of the control.
        /// </summary>
        public void TalmeZoShutdown(bool synchronous)
        {
            if (_TalmeZoControl != null && !_TalmeZoControl.IsDisposed)
            {
                _TalmeZoControl.Shutdown(synchronous ? 1 : 0);
            }
            Dispose();
        }

        public void Dispose()
        {
            if (_TalmeZoControl != null)
            {
                _TalmeZoControl.OnEvent -= new _IControlEvent_OnEventEventHandler(TalmeZo_OnEvent);
                _TalmeZoControl = null;
            }
            _EonEventSender = null;
        }
    }
}
