using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Sage.Data.File;
using System.Resources;
using System.Reflection;
using System.IO;

namespace Sage.Presentation.FileTools
{

    public class SimpleResolution : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Button buttonNone;
        private System.Windows.Forms.Button buttonAll;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem menuAction;
        private System.Windows.Forms.MenuItem menuSkip;
        private System.Windows.Forms.ColumnHeader stateCol;
        private System.Windows.Forms.ColumnHeader nameCol;
        private System.Windows.Forms.ColumnHeader pathCol;
        private System.Windows.Forms.ColumnHeader destCol;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button buttonSkip;
        private System.Windows.Forms.Button buttonAction;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        
        private const string DefaultActionStateName = "Include";
        private const string DefaultSkipStateName = "Skip";
        private const int StateCol = 0;
        private const int NameCol = 1;
        private const int DestCol = 2;
        /// <summary>
        /// Not a constant because the source path column moves: it is index 3 while the destination
        /// column is shown and index 2 after RemoveDestinationColumn. AddDestinationColumn and
        /// RemoveDestinationColumn keep it in step.
        /// </summary>
        private int PathCol = 3;

        private string actionStateName;
        private string skipStateName;
        /// <summary>
        /// Comparer to sort columns.
        /// </summary>
        private ListViewItemComparer[] comparers;
        private IValidator actionValidator;
        private ResourceManager resourceManager;
        private bool displayDestCol;
        
        public SimpleResolution()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The state name setters write to the menu and button texts, so they must run after
            // InitializeComponent. The list is still empty here, so UpdateStateNames changes no
            // rows.
            ActionStateName = DefaultActionStateName;
            SkipStateName = DefaultSkipStateName;
            comparers = new ListViewItemComparer[4];
            comparers[StateCol] = new ListViewItemComparer(StateCol);
            comparers[NameCol] = new ListViewItemComparer(NameCol);
            comparers[DestCol] = new ListViewItemComparer(DestCol);
            // Built while PathCol is still 3, so each comparer keeps the column index it was given
            // here. With the destination column removed, a click on the source path (now index 2)
            // picks comparers[2].
            comparers[PathCol] = new ListViewItemComparer(PathCol);

            resourceManager = new ResourceManager("Sage.Presentation.FileTools.Strings", 
                                                  Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Clears all items.
        /// </summary>
        public void Clear()
        {
            foreach (ListViewItem item in this.listView.Items)
            {
                // The nodes are dropped from the rows before the rows are removed, so the list
                // keeps no references to the file set.
                item.Tag = null;
            }

            this.listView.Items.Clear();
        }

        /// <summary>
        /// Causes the control to reset by populating its 
        /// list with the specified set of OpConditions.
        /// </summary>
        /// <param name="conds">The conditions to use to filter the list of
        ///                     files in the FileSet.</param>
        /// <param name="files">All files to test for a hit against the conditions.</param>
        public void Reset(OpConditions conds, FileSet files)
        {
            // The list is always emptied, even when files is null, which leaves an empty list.
            Clear();

            if (files != null)
            {
                IFileSystemNode[] nodes = files.Match(Match.Conditions(conds));

                LoadListView(nodes);
            }
        }

        /// <summary>
        /// Causes this control to reset by populating its list with 
        /// the specified set of OpConditions and a 
        /// Destination Path column that contains the specified set of files 
        /// as potential destination paths. 
        /// </summary>
        /// <param name="conds">The conditions to use to filter the list of source
        ///                     files in the FileSet.</param>
        /// <param name="files">All source files to test for a hit against the conditions.</param>
        /// <param name="destFiles">All destinations files to test for a hit against the conditions.</param>
        public void Reset(OpConditions conds, FileSet files, FileSet destFiles)
        {
            // load the list of source files.
            Reset(conds, files);

            // Runs only while the destination column is in the list, so the result depends on the
            // last visibility change.
            if (destFiles != null && this.listView.Columns.Contains(destCol))
            {
                IFileSystemNode[] nodes = destFiles.Match(Match.Conditions(conds));

                // fill the empty destination paths of the source files of the same name.
                foreach (IFileSystemNode destNode in nodes)
                {
                    foreach (ListViewItem item in this.listView.Items)
                    {
                        // Matches by file name and extension only. Only cells still empty are
                        // filled, so a destination already set from the DESTINATION attribute is
                        // kept, and the first matching destination node wins.
                        if (item.SubItems[NameCol].Text == destNode.Name.BasenameExt &&
                            item.SubItems[DestCol].Text == String.Empty)
                        {
                            item.SubItems[DestCol].Text = destNode.Name.Path;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Causes the control to reset by populating its 
        /// list with the specified FileSet.
        /// </summary>
        /// <param name="files"></param>
        public void Reset(FileSet files)
        {
            Clear();

            if (files != null)
            {
                // Without conditions, only file and data file nodes are listed.
                IFileSystemNode[] nodes = files.Match(
                    Match.Or(Match.FileNode, Match.DataFileNode));

                LoadListView(nodes);
            }
        }

        /// <summary>
        /// Specifies whether this control will include a destination paths.
        /// </summary>
        public bool DisplayDestinationColumn
        {
            set {this.displayDestCol = value;}
        }

        /// <summary>
        /// Loads the passed set of nodes into the list view.
        /// </summary>
        /// <param name="nodes"></param>
        private void LoadListView(IFileSystemNode[] nodes)
        {
            // Rows are built first and added in one batch inside BeginUpdate/EndUpdate, so the
            // list redraws once and not once per file.
            ListViewItem[] items = new ListViewItem[nodes.Length];

            for (int i = 0; i < nodes.Length; i++)
            {
                IFileSystemNode node = nodes[i];
                bool skipValue = node.FlagAttribute("SKIP");

                IFileSystemNode destNode = node.Attributes["DESTINATION"] as IFileSystemNode;
                ListViewItem item = null;

                // The sub-item layout follows the columns present at load time: four cells with
                // the destination, three without. Item text indexes must match the column indexes.
                if (this.listView.Columns.Contains(destCol))
                {
                    string destPath = String.Empty;

                    if (destNode != null)
                    {
                        destPath = destNode.Name.Path;
                    }

                    string[] subItems = {
                        skipValue ? skipStateName : actionStateName,
                        node.Name.BasenameExt,
                        destPath,
                        node.Name.Path}; 

                    item = new ListViewItem(subItems); 
                }
                else
                {
                    string[] subItems = {
                        skipValue ? skipStateName : actionStateName,
                        node.Name.BasenameExt,
                        node.Name.Path}; 

                    item = new ListViewItem(subItems); 
                }

                // The row owns a reference to its node, and state changes are written back through
                // it.
                item.Tag = node;
                items[i] = item;
            }

            listView.BeginUpdate();
            listView.Items.AddRange(items);
            listView.EndUpdate();
            listView.Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.listView = new System.Windows.Forms.ListView();
			this.stateCol = new System.Windows.Forms.ColumnHeader();
			this.nameCol = new System.Windows.Forms.ColumnHeader();
			this.destCol = new System.Windows.Forms.ColumnHeader();
			this.pathCol = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuAction = new System.Windows.Forms.MenuItem();
			this.menuSkip = new System.Windows.Forms.MenuItem();
			this.buttonNone = new System.Windows.Forms.Button();
			this.buttonAll = new System.Windows.Forms.Button();
			this.buttonSkip = new System.Windows.Forms.Button();
			this.buttonAction = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.AllowColumnReorder = true;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.stateCol,
																					   this.nameCol,
																					   this.destCol,
																					   this.pathCol});
			this.listView.ContextMenu = this.contextMenu;
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(456, 186);
			this.listView.TabIndex = 1;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.VisibleChanged += new System.EventHandler(this.listView_VisibleChanged);
			this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			// 
			// stateCol
			// 
			this.stateCol.Text = "State";
			this.stateCol.Width = 120;
			// 
			// nameCol
			// 
			this.nameCol.Text = "Name";
			this.nameCol.Width = 120;
			// 
			// destCol
			// 
			this.destCol.Text = "Destination Path";
			this.destCol.Width = 120;
			// 
			// pathCol
			// 
			this.pathCol.Text = "Source Path";
			this.pathCol.Width = 120;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuAction,
																						this.menuSkip});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuAction
			// 
			this.menuAction.Index = 0;
			this.menuAction.Text = "Include";
			this.menuAction.Click += new System.EventHandler(this.menuAction_Click);
			// 
			// menuSkip
			// 
			this.menuSkip.Index = 1;
			this.menuSkip.Text = "Skip";
			this.menuSkip.Click += new System.EventHandler(this.menuSkip_Click);
			// 
			// buttonNone
			// 
			this.buttonNone.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonNone.Location = new System.Drawing.Point(381, 6);
			this.buttonNone.Name = "buttonNone";
			this.buttonNone.Size = new System.Drawing.Size(75, 24);
			this.buttonNone.TabIndex = 5;
			this.buttonNone.Text = "&None";
			this.buttonNone.Click += new System.EventHandler(this.buttonNone_Click);
			// 
			// buttonAll
			// 
			this.buttonAll.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAll.Location = new System.Drawing.Point(290, 6);
			this.buttonAll.Name = "buttonAll";
			this.buttonAll.Size = new System.Drawing.Size(85, 24);
			this.buttonAll.TabIndex = 4;
			this.buttonAll.Text = "&All";
			this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
			// 
			// buttonSkip
			// 
			this.buttonSkip.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonSkip.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSkip.Location = new System.Drawing.Point(209, 6);
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.Size = new System.Drawing.Size(75, 24);
			this.buttonSkip.TabIndex = 3;
			this.buttonSkip.Text = "Skip";
			this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
			// 
			// buttonAction
			// 
			this.buttonAction.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAction.Location = new System.Drawing.Point(128, 6);
			this.buttonAction.Name = "buttonAction";
			this.buttonAction.Size = new System.Drawing.Size(75, 24);
			this.buttonAction.TabIndex = 2;
			this.buttonAction.Text = "Action";
			this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(456, 216);
			this.panel1.TabIndex = 6;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.listView);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(456, 186);
			this.panel2.TabIndex = 7;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.buttonAction);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.buttonSkip);
			this.panel3.Controls.Add(this.panel6);
			this.panel3.Controls.Add(this.buttonAll);
			this.panel3.Controls.Add(this.panel7);
			this.panel3.Controls.Add(this.buttonNone);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.DockPadding.Top = 6;
			this.panel3.Location = new System.Drawing.Point(0, 186);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(456, 30);
			this.panel3.TabIndex = 7;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.panel5);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel4.Location = new System.Drawing.Point(203, 6);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(6, 24);
			this.panel4.TabIndex = 8;
			// 
			// panel5
			// 
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(6, 100);
			this.panel5.TabIndex = 9;
			// 
			// panel6
			// 
			this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel6.Location = new System.Drawing.Point(284, 6);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(6, 24);
			this.panel6.TabIndex = 8;
			// 
			// panel7
			// 
			this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel7.Location = new System.Drawing.Point(375, 6);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(6, 24);
			this.panel7.TabIndex = 8;
			// 
			// SimpleResolution
			// 
			this.Controls.Add(this.panel1);
			this.Name = "SimpleResolution";
			this.Size = new System.Drawing.Size(456, 216);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

        #region Properties

        /// <summary>
        /// Accessor to retrieve or assign the state name used when a file is in the action
        /// state. 
        /// </summary>
        [Category("Behavior")]
        public string ActionStateName
        {
            get
            {
                return this.actionStateName;
            }
            set
            {
                // A null or empty name falls back to the default, so the Substring calls below
                // always have at least one character.
                if (value != null && value != String.Empty)
                    this.actionStateName = value;
                else
                    this.actionStateName = DefaultActionStateName;

                this.menuAction.Text = actionStateName;

                // The All button's mnemonic starts at the second character, or the first when the
                // name has one character. Letters N, B and H, in either case, are passed over, and
                // if the name runs out the mnemonic falls back to the first character. For
                // example, "Include" skips 'n' at index 1 and stops at 'c', giving "In&clude All".
                int index = actionStateName.Length > 1 ? 1 : 0;
                while (actionStateName.Substring(index , 1).ToUpper() == "N" ||
                       actionStateName.Substring(index , 1).ToUpper() == "B" ||
                       actionStateName.Substring(index , 1).ToUpper() == "H")
                {
                    index++;

                    if (index >= this.actionStateName.Length)
                    {
                        index = 0;
                        break;
                    }
                }

                this.buttonAll.Text = String.Format("{0}&{1} All",
                                                    actionStateName.Substring(0 , index),
                                                    actionStateName.Substring(index , 
                                                                              actionStateName.Length - index));

                this.buttonAction.Text = String.Format("&{0}", actionStateName);

                UpdateStateNames();
            }
        }

        /// <summary>
        /// Accessor to retrieve or assign the state name used when a file is in 
        /// the skipped state.
        /// </summary>
        [Category("Behavior")]
        public string SkipStateName
        {
            get
            {
                return this.skipStateName;
            }
            set
            {
                // A null or empty name falls back to "Skip", so the Substring calls below have at
                // least one character.
                if (value != null && value != String.Empty)
                    this.skipStateName = value;
                else
                    this.skipStateName = DefaultSkipStateName;

                this.menuSkip.Text = skipStateName;

                // The None button's mnemonic is always the second character, e.g. "Skip" gives
                // "S&kip All".
                this.buttonNone.Text = String.Format("{0}&{1} All",
                                                     skipStateName.Substring(0, 1),
                                                     skipStateName.Substring(1, skipStateName.Length - 1));

                this.buttonSkip.Text = String.Format("&{0}", skipStateName);

                UpdateStateNames();
            }
        }

        /// <summary>
        /// Assigns an IValidator if specific action validation is required.
        /// </summary>
        [Browsable(false)]
        public IValidator ActionValidator
        {
            set {this.actionValidator = value;}
        }

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Updates the names of the states.
        /// </summary>
        private void UpdateStateNames()
        {
            try
            {
                // EndUpdate in the finally block makes sure drawing resumes even if a row's Tag is
                // not a node and the cast throws.
                this.listView.BeginUpdate();

                foreach (ListViewItem item in listView.Items)
                {
                    // Every row's Tag must be the IFileSystemNode set in LoadListView; the state
                    // text is rebuilt from that node's SKIP flag, not from the current cell text.
                    if (!((IFileSystemNode)item.Tag).FlagAttribute("SKIP"))
                        item.SubItems[StateCol].Text = actionStateName;
                    else
                        item.SubItems[StateCol].Text = skipStateName;
                }
            }
            finally
            {
                this.listView.EndUpdate();
            }
        }

        /// <summary>
        /// Handler for when the control is displayed. At this point
        /// it is possible that calls made to update attributes when the
        /// control was not visible actually took place.  This handler
        /// allows the control to respond to these potential changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_VisibleChanged(object sender, EventArgs e)
        {
            // Widths are fractions of the list width. At 456 pixels: state 54, name 118, and then
            // either destination and source 214 each (132% in all) or source alone 264 (96% in
            // all).
            this.listView.Columns[StateCol].Width = ((int)(listView.Width * .12));
            this.listView.Columns[NameCol].Width = ((int)(listView.Width * .26));

            // The destination column is added or removed only here. A change to
            // DisplayDestinationColumn takes effect the next time the list's visibility changes.
            if (displayDestCol)
            {
                if (!this.listView.Columns.Contains(this.destCol))
                {
                    AddDestinationColumn();
                }

                this.listView.Columns[DestCol].Width = ((int)(listView.Width * .47));
                this.listView.Columns[PathCol].Width = ((int)(listView.Width * .47));
            }
            else
            {
                if (this.listView.Columns.Contains(this.destCol))
                {
                    RemoveDestinationColumn();
                }
                this.listView.Columns[PathCol].Width = ((int)(listView.Width * .58));
            }
        }

        /// <summary>
        /// Removes the destination column in use.
        /// </summary>
        private void RemoveDestinationColumn()
        {
            this.listView.Columns.Remove(destCol);
            // The source path column moves one place left, so PathCol must follow it.
            PathCol--;
        }

        /// <summary>
        /// Adds the destination column back to the list view.
        /// </summary>
        private void AddDestinationColumn()
        {
            this.listView.Columns.Insert(DestCol, destCol);
            // The destination column goes back at index 2, pushing the source path back to index
            // 3.
            PathCol++;
        }

        /// <summary>
        /// Changes the state base if it is currently enabled.
        /// </summary>
        /// <param name="item"></param>
        private void ToggleState(ListViewItem item)
        {
            // Any text other than the action name counts as skipped, so such a row is switched to
            // the action state, subject to the validator.
            if (item.SubItems[StateCol].Text == this.actionStateName)
            {
                this.SetSkipState(item);
            }
            else
            {
                this.SetActionState(item);
            }
        }

        /// <summary>
        /// Sets the specified item into the state used to performed the 
        /// specified action.
        /// </summary>
        /// <param name="item">A list view Item (a row in the listview control).</param>
        private void SetActionState(ListViewItem item)
        {
            bool result = true;
            string msg = String.Empty;

            if (actionValidator != null)
            {
                // The validator can refuse the action and fill msg with a reason, which is
                // appended to the error text.
                result = actionValidator.Validate((IFileSystemNode)item.Tag, ref msg);
            }

            // On refusal neither the row text nor the node's SKIP attribute changes.
            if (result)
            {
                item.SubItems[StateCol].Text = this.actionStateName;
                IFileSystemNode node = (IFileSystemNode)item.Tag;
                // The SKIP attribute on the node is the state itself; the cell text only mirrors
                // it.
                node.Attributes["SKIP"] = false;
            }
            else
            {
                string defaultMsg = String.Format(resourceManager.GetString("CANNOT_PERFORM_ACTION"),
                                                   this.ActionStateName, item.SubItems[NameCol].Text);
                MessageBox.Show(String.Format("{0}\n\n{1}", defaultMsg, msg),
                                this.resourceManager.GetString("FILE_TOOLS"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the specified item into the skipped state.
        /// </summary>
        /// <param name="item">A list view Item (a row in the listview control).</param>
        private void SetSkipState(ListViewItem item)
        {
            item.SubItems[StateCol].Text = this.skipStateName;
            IFileSystemNode node = (IFileSystemNode)item.Tag;
            node.Attributes["SKIP"] = true;
        }
        #endregion (Private methods)
        #region Events Handling

        /// <summary>
        /// Sets all items to the action state.
        /// </summary>
        private void buttonAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.listView.BeginUpdate();

                // Each refused item shows its own message box, so a failing validator can raise
                // one dialog per row.
                foreach (ListViewItem item in this.listView.Items)
                {
                    this.SetActionState(item);
                }
            }
            finally
            {
                this.listView.EndUpdate();
            }
        }

        /// <summary>
        /// Sets all items to the skip state.
        /// </summary>
        private void buttonNone_Click(object sender, EventArgs e)
        {
            try
            {
                this.listView.BeginUpdate();

                foreach (ListViewItem item in listView.Items)
                {
                    SetSkipState(item);
                }
            }
            finally
            {
                this.listView.EndUpdate();
            }
        }

        /// <summary>
        /// Disables or enables the popup menu for the state changing. 
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            // With nothing selected both state commands are disabled, since DoAction and DoSkip
            // act only on the selection.
            if (this.listView.SelectedItems.Count == 0)
            {
                this.menuAction.Enabled = false;
                this.menuSkip.Enabled = false;
            }
            else
            {
                this.menuAction.Enabled = true;
                this.menuSkip.Enabled = true;
            }
        }

        /// <summary>
        /// Sets all selected items to the action state.
        /// </summary>
        private void menuAction_Click(object sender, EventArgs e)
        {
            this.DoAction();
        }

        /// <summary>
        /// Sets all selected items to the skip state.
        /// </summary>
        private void menuSkip_Click(object sender, EventArgs e)
        {
            this.DoSkip();
        }

        /// <summary>
        /// Sets all selected items to the action state.
        /// </summary>
        private void buttonAction_Click(object sender, EventArgs e)
        {
            this.DoAction();
        }

        /// <summary>
        /// Sets all selected items to the skip state.
        /// </summary>
        private void buttonSkip_Click(object sender, EventArgs e)
        {
            DoSkip();
        }

        /// <summary>
        /// Sets all selected items to action state.
        /// </summary>
        private void DoAction()
        {
            try
            {
                listView.BeginUpdate();

                foreach (ListViewItem item in listView.SelectedItems)
                {
                    SetActionState(item);
                }
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Sets all selected items to the skipped state.
        /// </summary>
        private void DoSkip()
        {
            try
            {
                listView.BeginUpdate();

                foreach (ListViewItem item in listView.SelectedItems)
                {
                    SetSkipState(item);
                }
            }
            finally
            {
                listView.EndUpdate();
            }
        }

        /// <summary>
        /// Sorts the items in the list view based on the user selected column.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is  
            // being sorted. 
            ListViewItemComparer currentSorter = this.listView.ListViewItemSorter as ListViewItemComparer;                        
                        
            ListViewItemComparer newSorter = comparers[e.Column];
            
            if (currentSorter != null)
            {
                // Only a second click on the same column reverses the order. Each comparer keeps
                // its own order between clicks.
                if (currentSorter.Column == e.Column)
                {
                    // If so invert the sort column.
                    newSorter.ToggleSortOrder();                   
                }
            }

            // Reset the column sorter.
            this.listView.ListViewItemSorter = null;
            
            // Update the comparer and sort the list view.
            this.listView.ListViewItemSorter = newSorter;
        }

        /// <summary>
        /// Toggles the state by double clicking on an entry.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            ToggleState(this.listView.SelectedItems[0]);
        }
        #endregion (Events handling)
    }
}
