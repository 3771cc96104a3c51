/*
 * Supplies a report designer command handler that takes over Save and Save As and writes the
 * edited layout to one fixed file path. The designer asks CanHandleCommand first, then calls
 * HandleCommand, which wraps Save in a wait form. Save writes the layout, marks the panel saved
 * and shows any error instead of throwing.
 */
using DevExpress.XtraReports.UserDesigner;
using vLib = IXVILIA.LIB.Library;
using vReportCls = IXVILIA.REPORT.Library;
using IXVILIA.LIB;
using IXVILIA.LIB.Library;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.OleDb;
using DevExpress.XtraReports.UI;

namespace IXVILIA.REPORT.Library
{
    public class vEditReport
    {
        public vEditReport() { }
        public class SaveCommandHandler : ICommandHandler
        {
            DevExpress.XtraPrinting.Preview.DocumentViewer _documentviewer;
            string _filepath;
            XRDesignPanel _xrdesignpanel;

            public XRDesignForm _xrdesignform;
            XRDesignMdiController _xrdesignmdicontroller;

            int _solien;
            Control _oParent;
            vLib.objSettings _oSettings;

            IXVILIA.LIB.Model.UnitModel _oUnitModel;
            IXVILIA.LIB.Model.UserModel _oUserModel;

            public XtraReport _oXtraReport;
            private XRDesignPanel xrdesignpanel;

            /// <summary>
            /// Keeps the panel in xrdesignpanel, the field Save uses; the field _xrdesignpanel is
            /// not set here.
            /// </summary>
            public SaveCommandHandler(XtraReport oXtraReport, string filepath, XRDesignPanel _xrdesignpanel)
            {
                _oXtraReport = oXtraReport;
                _filepath = filepath;
                this.xrdesignpanel = _xrdesignpanel;
            }
            public void HandleCommand(ReportCommand command, object[] args)
            {
                // Save catches its own exceptions, so a failed save still reaches _closeWaiForm.
                LIB.Library.vWaiForm._showWaiFormDefault();
                this.Save();
                LIB.Library.vWaiForm._closeWaiForm();
            }
            public bool CanHandleCommand(ReportCommand command, ref bool useNextHandler)
            {
                // For SaveFile or SaveFileAs, useNextHandler becomes false and true is returned;
                // any other command returns false and passes on to the next handler.
                useNextHandler = !(command == ReportCommand.SaveFile || command == ReportCommand.SaveFileAs);
                return !useNextHandler;
            }
            void Save()
            {
                try
                {
                    // _solien is never assigned in this class, so it stays 0 and the else branch
                    // runs.
                    if (_solien > 0)
                    {
                    }
                    else
                    {
                        _oXtraReport.SaveLayout(_filepath);
                        // Both writes go to the same path, so the file ends up holding the panel's
                        // report layout.
                        this.xrdesignpanel.Report.SaveLayout(_filepath);
                        this.xrdesignpanel.ReportState = ReportState.Saved;
                    }
                }
                catch (Exception ex)
                {
                    vLib.Publib._showError(ex);
                }
            }
        }
    }
}
