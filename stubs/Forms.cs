// Stands in for the WaterGEMS SDK (Bentley's Haestad.Framework): the base of the SDK's forms.
using System;
using System.Windows.Forms;

namespace Haestad.Framework.Windows.Forms.Forms
{
    public class HaestadForm : Form
    {
        protected HelpProvider helpProviderHaestadForm = new HelpProvider();

        /// <summary>
        /// Runs the three set-up steps of the form once, when it loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitializeEvents();
            InitializeText();
            InitializeVisually();
            base.OnLoad(e);
        }

        protected virtual void InitializeEvents()
        {
        }

        protected virtual void InitializeText()
        {
        }

        protected virtual void InitializeVisually()
        {
        }
    }
}
