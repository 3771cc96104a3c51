// Stand-in for DevExpress.XtraReports.UserDesigner (the report designer): the design panel, its commands and the
// command-handler interface that a host plugs in to take over Save / Save As.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    public enum ReportCommand { None, NewReport, OpenFile, SaveFile, SaveFileAs, SaveAll, Closing, ShowPreviewTab, ShowDesignerTab }
    public enum ReportState { None, Opened, Changed, Saved, Opening, Closing }

    public interface ICommandHandler
    {
        void HandleCommand(ReportCommand command, object[] args);
        bool CanHandleCommand(ReportCommand command, ref bool useNextHandler);
    }

    /// <summary>The design panel: holds the edited report and passes commands to the added handlers, newest first.</summary>
    public class XRDesignPanel : System.Windows.Forms.Panel
    {
        readonly List<ICommandHandler> _handlers = new List<ICommandHandler>();
        public XtraReport Report { get; private set; }
        public ReportState ReportState { get; set; }
        public void OpenReport(XtraReport report) { Report = report; ReportState = ReportState.Opened; }
        public void AddCommandHandler(ICommandHandler handler) { _handlers.Insert(0, handler); }
        public void RemoveCommandHandler(ICommandHandler handler) { _handlers.Remove(handler); }
        public void ExecCommand(ReportCommand command) { ExecCommand(command, new object[0]); }
        public void ExecCommand(ReportCommand command, object[] args)
        {
            foreach (ICommandHandler h in _handlers.ToList())
            {
                bool useNext = true;
                if (h.CanHandleCommand(command, ref useNext)) h.HandleCommand(command, args);
                if (!useNext) return;
            }
        }
    }

    public class XRDesignForm : System.Windows.Forms.Form { }

    public class XRDesignMdiController { }
}
