/*
 * Lets a user pick a hydraulic model database file, find hydraulic elements that share a label,
 * preview a renamed label for each, and write those labels back into the file. Control flows from
 * Browse to Analyze to Fix. Browsing only fills the path. Analyze opens the model, collects the
 * duplicate IDs, groups them by label, builds one Notification per element and fills the list
 * view. Fix writes each Notification's new label through the element manager it stored. The open
 * data source, data set and notification dictionary are form state shared by these steps, and the
 * data source is closed before a new open or when the form closes.
 */
using Haestad.Domain;
using Haestad.Domain.ModelingObjects;
using Haestad.Support.Support;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ALDELIN.NET.FixDuplicateLabels.WaterGEMS.Forms
{
    /// <summary>
    /// Button availability carries the workflow: at first only Browse is enabled, Analyze and the
    /// separator follow once a file is chosen, and Fix is enabled only after an analysis finds
    /// duplicates.
    /// </summary>
    public class FixDuplicateLabelsForm : Haestad.Framework.Windows.Forms.Forms.HaestadForm
    {
        #region Local Members

        /// <summary>
        /// Data set of the open model, null until OpenModel succeeds; every label read, duplicate
        /// search and element manager comes from it.
        /// </summary>
        private Haestad.Domain.IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Connection to the model file; OpenModel replaces it and CloseDataSource closes and
        /// clears it, so at most one file is held open by this form.
        /// </summary>
        private Haestad.Domain.ModelingObjects.DataSourceBase m_dataSource;
        /// <summary>
        /// Notifications keyed by element ID, recreated by each analysis and read by
        /// UpdateDuplicateLabel, the list view fill and FixDuplicateLabels.
        /// </summary>
        private Dictionary<int, Notification> m_notifications;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="FixDuplicateLabelsForm"/> class.
        /// </summary>
        public FixDuplicateLabelsForm()
        {
            InitializeComponent();
        }
        #endregion

        #region Standard User Interface Design

        private System.Windows.Forms.ColumnHeader columnElementType;
        private System.Windows.Forms.ColumnHeader columnID;
        private System.Windows.Forms.ColumnHeader columnLabel;
        private System.Windows.Forms.ColumnHeader columnOnFixing;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxModelPath;
        private System.Windows.Forms.ListView listViewNotifications;
        private System.Windows.Forms.Button buttonAnalyze;
        private System.Windows.Forms.Button buttonFix;
        private System.Windows.Forms.ComboBox comboBoxSeparator;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxModelPath = new System.Windows.Forms.TextBox();
            this.listViewNotifications = new System.Windows.Forms.ListView();
            this.columnElementType = new System.Windows.Forms.ColumnHeader();
            this.columnID = new System.Windows.Forms.ColumnHeader();
            this.columnLabel = new System.Windows.Forms.ColumnHeader();
            this.columnOnFixing = new System.Windows.Forms.ColumnHeader();
            this.buttonAnalyze = new System.Windows.Forms.Button();
            this.buttonFix = new System.Windows.Forms.Button();
            this.comboBoxSeparator = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonBrowse.Location = new System.Drawing.Point(469, 12);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 25);
            this.buttonBrowse.TabIndex = 0;
            this.buttonBrowse.Text = "buttonBrowse";
            this.buttonBrowse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonBrowse.UseVisualStyleBackColor = true;
            // 
            // textBoxModelPath
            // 
            this.textBoxModelPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxModelPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxModelPath.Location = new System.Drawing.Point(12, 15);
            this.textBoxModelPath.Name = "textBoxModelPath";
            this.textBoxModelPath.Size = new System.Drawing.Size(451, 20);
            this.textBoxModelPath.TabIndex = 1;
            // 
            // listViewNotifications
            // 
            this.listViewNotifications.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewNotifications.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewNotifications.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnElementType,
            this.columnID,
            this.columnLabel,
            this.columnOnFixing});
            this.listViewNotifications.FullRowSelect = true;
            this.listViewNotifications.GridLines = true;
            this.listViewNotifications.HideSelection = false;
            this.listViewNotifications.Location = new System.Drawing.Point(12, 41);
            this.listViewNotifications.MultiSelect = false;
            this.listViewNotifications.Name = "listViewNotifications";
            this.listViewNotifications.Size = new System.Drawing.Size(451, 242);
            this.listViewNotifications.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewNotifications.TabIndex = 2;
            this.listViewNotifications.UseCompatibleStateImageBehavior = false;
            this.listViewNotifications.View = System.Windows.Forms.View.Details;
            // 
            // columnElementType
            // 
            this.columnElementType.Text = "Element Type";
            this.columnElementType.Width = 140;
            // 
            // columnID
            // 
            this.columnID.Text = "Element ID";
            this.columnID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnID.Width = 80;
            // 
            // columnLabel
            // 
            this.columnLabel.Text = "Label";
            this.columnLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnLabel.Width = 95;
            // 
            // columnOnFixing
            // 
            this.columnOnFixing.Text = "On Fixing";
            this.columnOnFixing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnOnFixing.Width = 95;
            // 
            // buttonAnalyze
            // 
            this.buttonAnalyze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAnalyze.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAnalyze.Location = new System.Drawing.Point(469, 227);
            this.buttonAnalyze.Name = "buttonAnalyze";
            this.buttonAnalyze.Size = new System.Drawing.Size(75, 25);
            this.buttonAnalyze.TabIndex = 0;
            this.buttonAnalyze.Text = "buttonAnalyze";
            this.buttonAnalyze.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAnalyze.UseVisualStyleBackColor = true;
            // 
            // buttonFix
            // 
            this.buttonFix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFix.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonFix.Location = new System.Drawing.Point(469, 258);
            this.buttonFix.Name = "buttonFix";
            this.buttonFix.Size = new System.Drawing.Size(75, 25);
            this.buttonFix.TabIndex = 0;
            this.buttonFix.Text = "buttonFix";
            this.buttonFix.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonFix.UseVisualStyleBackColor = true;
            // 
            // comboBoxSeparator
            // 
            this.comboBoxSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSeparator.Enabled = false;
            this.comboBoxSeparator.FormattingEnabled = true;
            this.comboBoxSeparator.Items.AddRange(new object[] {
            "▪",
            "|",
            "_",
            "-",
            "+",
            "~",
            "‡",
            "‖",
            "⁞",
            "Ꞌ",
            "♦",
            "."});
            this.comboBoxSeparator.Location = new System.Drawing.Point(469, 200);
            this.comboBoxSeparator.Name = "comboBoxSeparator";
            this.comboBoxSeparator.Size = new System.Drawing.Size(75, 21);
            this.comboBoxSeparator.TabIndex = 3;
            // 
            // FixDuplicateLabelsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 295);
            this.Controls.Add(this.comboBoxSeparator);
            this.Controls.Add(this.listViewNotifications);
            this.Controls.Add(this.textBoxModelPath);
            this.Controls.Add(this.buttonFix);
            this.Controls.Add(this.buttonAnalyze);
            this.Controls.Add(this.buttonBrowse);
            this.Name = "FixDuplicateLabelsForm";
            this.helpProviderHaestadForm.SetShowHelp(this, false);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FixDuplicateLabelsForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region HaestadForm Overrides

        protected override void InitializeEvents()
        {
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            buttonAnalyze.Click += new EventHandler(buttonAnalyze_Click);
            buttonFix.Click += new EventHandler(buttonFix_Click);
        }

        protected override void InitializeText()
        {
            this.Text = "Fix Duplicate Labels";

            buttonBrowse.Text = "Bro&wse...";
            // The path box starts with a warning instead of a path; since that text is not an
            // existing file, Analyze returns at its existence check until a model is browsed.
            textBoxModelPath.Text = "Please, make a copy of your model as there is no 'Save As' or 'Undo' available!";
            textBoxModelPath.BackColor = System.Drawing.Color.MistyRose;

            buttonAnalyze.Text = "&Analyze";
            buttonFix.Text = "&Fix";

            // Selecting the first separator here means SelectedItem is not null when
            // UpdateDuplicateLabel builds the new labels.
            comboBoxSeparator.SelectedIndex = 0;
        }

        protected override void InitializeVisually()
        {
            // Leaves only Browse enabled; the path box is read-only, so the path can change only
            // through the file dialog.
            EnableControls(false);
            textBoxModelPath.ReadOnly = true;

            this.Icon = (System.Drawing.Icon)Haestad.Support.Support.GraphicResourceManager.Current["backgroundlayers"];

            buttonBrowse.Image = (Haestad.Support.Support.GraphicResourceManager.Current["open"] as System.Drawing.Icon).ToBitmap();
            buttonAnalyze.Image = (Haestad.Support.Support.GraphicResourceManager.Current["validate"] as System.Drawing.Icon).ToBitmap();
            buttonFix.Image = (Haestad.Support.Support.GraphicResourceManager.Current["compute"] as System.Drawing.Icon).ToBitmap();

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Releases the model connection when the window closes, so the file is not left open.
            CloseDataSource();
        }

        private void EnableControls(bool enable)
        {
            // Browse is the inverse of every other control: once a model is chosen it cannot be
            // browsed again until InitializeVisually resets the form.
            buttonBrowse.Enabled = !enable;
            textBoxModelPath.Enabled = enable;
            buttonAnalyze.Enabled = enable;
            comboBoxSeparator.Enabled = enable;
            buttonFix.Enabled = enable;
            listViewNotifications.Enabled = enable;
        }

        private string BrowseModel()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = this.Text;
            dialog.Multiselect = false;
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            // Limits the selection to files ending in .wtg.mdb, which OpenModel opens with an
            // Access connection.
            dialog.Filter = "Hydraulic Model | *.wtg.mdb";
            
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Enables Analyze and the separator but keeps Fix off, since there is nothing to
                // write until an analysis has filled the notifications.
                EnableControls(true);
                buttonFix.Enabled = false;
                return dialog.FileName;
            }

            // An empty string signals a cancelled dialog; buttonBrowse_Click checks for it and
            // leaves the current path unchanged.
            return String.Empty;

        }

        private bool OpenModel(string modelPath)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Closing first means repeated Analyze clicks reopen the file instead of leaving
                // earlier connections open.
                CloseDataSource();

                m_dataSource = new Haestad.Domain.ModelingObjects.GenericDataSource();
                DataSource.SetConnectionProperty(Haestad.Domain.ConnectionProperty.FileName, modelPath);
                DataSource.SetConnectionProperty(Haestad.Domain.ConnectionProperty.ConnectionType, Haestad.Domain.ConnectionType.Access);
                // Opened writable because FixDuplicateLabels writes labels straight into this
                // file; there is no separate save step.
                DataSource.SetConnectionProperty(Haestad.Domain.ConnectionProperty.ReadOnly, false);
                DataSource.Open();

                m_domainDataSet = DataSource.DomainDataSetManager.DomainDataSet(1);

                return true;
            }
            catch (System.Runtime.InteropServices.SEHException ex)
            {
                MessageBox.Show("Exception occured while opening up the model." + Environment.NewLine + "Are you trying to open a model from a directory where _ADMIN_ rights is required to edit files?."+ 
                                Environment.NewLine + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace,
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // In this case the message is followed by ending the application, unlike the other
                // two handlers, which only return false.
                Application.Exit();
                return false;
            }
            catch (BadImageFormatException ex)
            {
                MessageBox.Show("Exception occured while opening up the model. It appears 32/64 bit version conflict occured." + Environment.NewLine + Environment.NewLine 
                                + ex.Message + Environment.NewLine + ex.StackTrace,
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured while opening up the model" + Environment.NewLine + Environment.NewLine + ex.Message,
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Restored in finally so the wait cursor is cleared both on success and after
                // every caught exception.
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        private void AnalyzeForDuplicateLabels()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Guards both the untouched warning text and a file moved or deleted after
                // browsing; in either case nothing is opened and no message is shown.
                if (textBoxModelPath.Text == String.Empty || !File.Exists(textBoxModelPath.Text))
                    return;

                // OpenModel reports its own errors, so a false result simply ends the analysis
                // here.
                if (OpenModel(textBoxModelPath.Text))
                {
                    HmIDCollection duplicateElementIDs = FindElementIDsWithDuplicateLabel();
                    Dictionary<string, List<int>> labelsToIDs = ElementLabelsToIdDictionary(duplicateElementIDs);
                    // Order matters: the notifications created while grouping must exist before
                    // new labels are assigned to them, and the list view shows ElementLabelFixed,
                    // so it is filled last.
                    UpdateDuplicateLabel(labelsToIDs);
                    UpdateNotificationListView(); 
                    
                    if (duplicateElementIDs.Count > 0)
                    {
                        buttonFix.Enabled = true;
                        buttonFix.Select();
                    }
                    else
                    {
                        MessageBox.Show(this, "No duplicate elements founds!", this.Text,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // With no duplicates the form goes back to its start state: warning text
                        // in the path box and only Browse enabled.
                        InitializeText();
                        InitializeVisually();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured while analyzing for duplicate labes." + 
                    Environment.NewLine + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private HmIDCollection FindElementIDsWithDuplicateLabel()
        {
            // The ID of each domain element type is copied into an array so the search covers all
            // of them.
            DomainElementTypeCollection elementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            int[] elementTypeIds = new int[elementTypes.Count];
            for (int i = 0; i < elementTypeIds.Length; i++)
            {
                elementTypeIds[i] = elementTypes[i].Id;
            }

            // Returns only the IDs of hydraulic elements whose labels clash, as found by the data
            // set's search interface; labels and types are read from the IDs afterwards.
            return ((IDomainDataSetSearch)DomainDataSet).GetElementIDsWithDuplicateLabels((ModelingElementType)ElementType.HydraulicElement, elementTypeIds, false);

        }

        private Dictionary<string, List<int>> ElementLabelsToIdDictionary(HmIDCollection duplicateElementIDs)
        {

            // Maps each label to its element IDs in the order the search returned them; that order
            // later sets the numeric suffixes.
            Dictionary<string, List<int>> labelsToIDs = new Dictionary<string, List<int>>();

            m_notifications = new Dictionary<int, Notification>();

            foreach (int currentElementID in duplicateElementIDs)
            {
                // Each element's own type manager is looked up, because duplicates can span types
                // and the Label field is reached through the type's manager.
                IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(currentElementID));
                IField labelField = domainElementManager.DomainElementField("Label");

                string elementLabel = (string)labelField.GetValue(currentElementID);

                Notification currentNotification = new Notification();
                currentNotification.ElementLabel = elementLabel;
                
                currentNotification.ElementID = currentElementID;
                currentNotification.ElementTypeLabel = domainElementManager.DomainElementType().Label;
                // The manager is kept so FixDuplicateLabels can write the label later without
                // looking up the type again.
                currentNotification.DomainElementManager = domainElementManager;
                // Dictionary.Add throws ArgumentException if an ID comes twice, and
                // AnalyzeForDuplicateLabels catches and reports it.
                Notifications.Add(currentElementID, currentNotification);

                List<int> ids;
                // The first sighting of a label starts a new list and later sightings append to
                // it. Example: IDs 10 and 25 labelled "J-1" and ID 31 labelled "P-7" give {"J-1":
                // [10, 25], "P-7": [31]}.
                if (!labelsToIDs.TryGetValue(elementLabel, out ids))
                {
                    ids = new List<int>();
                    ids.Add(currentElementID);
                    labelsToIDs.Add(elementLabel, ids);
                }
                else
                {
                    ids.Add(currentElementID);
                    labelsToIDs[elementLabel] = ids;
                }
            }

            return labelsToIDs;
        }

        private void UpdateDuplicateLabel(Dictionary<string, List<int>> labelToIDs)
        {
            foreach (KeyValuePair<string, List<int>> currentLabel in labelToIDs)
            {
                string labelValue = currentLabel.Key;

                for (int i = 0; i < currentLabel.Value.Count; i++)
                {
                    int elementID = currentLabel.Value[i];
                    // Every element in a group gets a 1-based suffix, including the first. Example
                    // with separator "|": "J-1" for [10, 25] becomes "J-1|1" for 10 and "J-1|2"
                    // for 25, and a label returned for one ID alone becomes "P-7|1".
                    string labelValueFixed = labelValue + comboBoxSeparator.SelectedItem.ToString() + (i + 1).ToString();

                    Notifications[elementID].ElementLabelFixed = labelValueFixed;
                }
            }
        }
        private void UpdateNotificationListView()
        {
            // Cleared first so a repeated analysis does not append rows; the list view's ascending
            // sorting orders rows by element type text, not by dictionary order.
            listViewNotifications.Items.Clear();

            foreach (KeyValuePair<int, Notification> currentNotification in Notifications)
            {
                // Cells follow the designer's column order: type, ID, original label, label after
                // fixing.
                ListViewItem listViewItem = listViewNotifications.Items.Add(currentNotification.Value.ElementTypeLabel);
                listViewItem.SubItems.Add(currentNotification.Value.ElementID.ToString());
                listViewItem.SubItems.Add(currentNotification.Value.ElementLabel);
                listViewItem.SubItems.Add(currentNotification.Value.ElementLabelFixed);
            }
        }

        private void FixDuplicateLabels()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                foreach (KeyValuePair<int, Notification> currentNotification  in Notifications)
                {
                    // The Label field is cast to IEditField to write it; writes go to the model
                    // opened writable in OpenModel.
                    IEditField labelField = (IEditField)currentNotification.Value.DomainElementManager.DomainElementField("Label");
                    // Labels are written element by element, and this method does not restore
                    // labels already written if a later write throws.
                    labelField.SetValue(currentNotification.Key, currentNotification.Value.ElementLabelFixed);
                }

                MessageBox.Show(this, "Duplicate Labes got fixed as shown. Please close this window and open the hydraulic model normally from the standard software.", this.Text,
                                         MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occured while analyzing for duplicate labes." + 
                    Environment.NewLine + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // Disabling Fix in finally, even after an error, means another write needs a new
                // Analyze, which reopens the model and rebuilds the notifications.
                buttonFix.Enabled = false;
            }
        }

        private void CloseDataSource()
        {
            // The null check lets this run from OnClosing and OpenModel whether or not a model was
            // ever opened.
            if (m_dataSource != null)
            {
                m_dataSource.Close();
                m_dataSource = null;
            }
        }

        #region Properties

        public IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        public DataSourceBase DataSource
        {
            get { return m_dataSource; }
        }

        private Dictionary<int, Notification> Notifications
        {
            get { return m_notifications; }
        }

        #endregion

        #region Events Handlers

        private void buttonBrowse_Click(object sender, EventArgs e)
        {

            string modelPath = BrowseModel();
            if (modelPath == String.Empty) return;

            textBoxModelPath.Text = modelPath;
            // Moves focus to Analyze as the next step.
            buttonAnalyze.Select();
        }
        private void buttonAnalyze_Click(object sender, EventArgs e)
        {
            AnalyzeForDuplicateLabels();
        }

        private void buttonFix_Click(object sender, EventArgs e)
        {
            FixDuplicateLabels();
        }
        #endregion

        #region Class Notification

        /// <summary>
        /// Row state for one duplicate element: its ID, its type label, its current and proposed
        /// labels, and the manager used to write its Label field.
        /// </summary>
        class Notification
        {
            int _elementID;
            string _elementTypeLabel;
            string _elementLabel;
            string _elementLabelFixed;
            IDomainElementManager _elementManager;

            public Notification()
            {

            }

            public Notification(int elementID, string elementTypeLabel, string elementLabel, string elementLabelFixed, IDomainElementManager elementManager)
            {
                ElementID = elementID;
                ElementTypeLabel = elementTypeLabel;
                ElementLabel = elementLabel;
                ElementLabelFixed = elementLabelFixed;
                DomainElementManager = elementManager;
            }

            public int ElementID
            {
                get { return _elementID; }
                set { _elementID = value; }
            }
            public string ElementTypeLabel
            {
                get { return _elementTypeLabel; }
                set { _elementTypeLabel = value; }
            }

            public string ElementLabel
            {
                get { return _elementLabel; }
                set { _elementLabel = value; }
            }
            public string ElementLabelFixed
            {
                get { return _elementLabelFixed; }
                set { _elementLabelFixed = value; }
            }
            public IDomainElementManager DomainElementManager
            {
                get { return _elementManager; }
                set { _elementManager = value; }
            }
        }
        #endregion
    }
}
