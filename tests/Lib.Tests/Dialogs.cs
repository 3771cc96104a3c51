// Shared by Lib.Tests, Lib.Data.Tests and Report.Tests (linked): runs a library call so that a modal dialog it opens cannot hang the run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lib.Tests
{
    public static class Dialogs
    {
        /// <summary>Runs the call; each modal dialog it opens is closed after a second; returns their "caption: texts".</summary>
        public static List<string> _shown(Action call)
        {
            var seen = new List<string>();
            using (var t = new Timer { Interval = 1000 })
            {
                t.Tick += (o, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        seen.Add(f.Text + ": " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)));
                        f.Close();
                    }
                };
                t.Start();
                call();
            }
            return seen;
        }
    }
}
