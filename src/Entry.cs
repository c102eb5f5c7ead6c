/*
 * Shows one saved shortcut, stored as an XML element, as a clickable row in a scrolling list, and
 * writes every change straight back into that element. The constructor binds the node, and
 * RefreshDisplay copies its title, path, colours and icon into the control. It also fills in a
 * missing id and a downloaded image path. A click or double-click launches the target on a worker
 * thread, with panel1 shown as a busy sign until timer1 ticks. Dragging works in three steps:
 * MouseDown takes a sorted snapshot of the sibling rows, MouseMove slides them aside, and MouseUp
 * commits the new order through the Index setter. The context menu edits, deletes, moves or clones
 * the node among sibling "Tab" elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Favourite.Properties;

namespace Favourite
{
    /// <summary>
    /// Instances sort by m_index through IComparable, which lets m_entryList.Sort() put sibling
    /// rows in display order.
    /// </summary>
    public class Entry : UserControl, IComparable
    {
        /// <summary>
        /// The backing element: index, id, image and other attributes are written into it directly,
        /// so the XML always holds the current state.
        /// </summary>
        XmlNode m_node;
        int m_index;
        string m_openingApp;
        /// <summary>
        /// True from a left press until its release; MouseMove does nothing while it is false.
        /// </summary>
        bool m_mouseDown;
        /// <summary>
        /// Offset from the cursor's screen Y to the control's top, so the grabbed point stays under
        /// the cursor while dragging.
        /// </summary>
        int m_deltaY;
        /// <summary>
        /// Total vertical pixels moved since the last left press; a value over 2 turns the release
        /// into a drag instead of an open.
        /// </summary>
        int m_distanceTraveled;

        private IContainer components;
        private PictureBox pictureBox1;
        private Label labelTitle;
        private Label labelFile;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private Panel panel1;
        private System.Windows.Forms.Timer timer1;
        private ToolStripMenuItem moveToTabToolStripMenuItem;
        private ToolStripMenuItem dummyToolStripMenuItem;
        private ToolStripMenuItem copyToTabToolStripMenuItem;
        private ToolStripMenuItem dummyToolStripMenuItem1;
        private PictureBox pictureBoxDoubleClick;
        private ToolStripMenuItem openContainingFolderToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// The argument must be an Entry. Order depends on m_index alone, so two rows with the same
        /// index compare as equal.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            Entry e = obj as Entry;
            if (m_index < e.m_index)
                return -1;
            else if (m_index > e.m_index)
                return 1;
            return 0;
        }
        #region properties
        public int Index
        {
            get { return m_index; }
            // Puts the row in slot value and saves the slot in the XML. With Height 40, index 3
            // and a parent scrolled so that DisplayRectangle.Y is -80, the top lands at 40. Parent
            // must not be null.
            set
            {
                m_index = value;
                this.Location = new Point(0, this.Height * m_index + this.Parent.DisplayRectangle.Y);
                m_node.Attributes["index"].Value = value.ToString();
            }
        }
        #endregion
        /// <summary>
        /// Filled only on MouseDown with every sibling except this one, sorted by index.
        /// </summary>
        List<Entry> m_entryList = new List<Entry>();

        public Entry(XmlNode node)
        {
            // Must run before RefreshDisplay, which writes into the labels and picture box.
            InitializeComponent();
            m_node = node;
            RefreshDisplay();
        }

        /// <summary>
        /// Expects the id, index and image attributes and the title, file and openingApp child
        /// elements. The backColour, fontColour and doubleClick attributes are optional. It is safe
        /// to call again after edits.
        /// </summary>
        public void RefreshDisplay()
        {
            if (string.IsNullOrEmpty(m_node.Attributes["id"].Value))
            {
                // Gives the node a tick-count id, which names its cached images\<id>.ico and .png
                // files.
                string id = DateTime.Now.Ticks.ToString();
                m_node.Attributes["id"].Value = id;
            }

            labelTitle.Text = m_node.SelectSingleNode("title").InnerText;
            labelFile.Text = m_node.SelectSingleNode("file").InnerText;
            m_openingApp = m_node.SelectSingleNode("openingApp").InnerText;
            // Non-numeric index text throws a FormatException here.
            m_index = int.Parse(m_node.Attributes["index"].Value);

            // Colours are stored as signed ARGB integers.
            if (m_node.Attributes["backColour"] != null && !string.IsNullOrEmpty(m_node.Attributes["backColour"].Value))
                this.BackColor = Color.FromArgb(int.Parse(m_node.Attributes["backColour"].Value));
            if (m_node.Attributes["fontColour"] != null && !string.IsNullOrEmpty(m_node.Attributes["fontColour"].Value))
                labelTitle.ForeColor = labelFile.ForeColor = Color.FromArgb(int.Parse(m_node.Attributes["fontColour"].Value));

            // Icon source, in order: a stored image file, the shell icon of an existing file, the
            // folder icon of an existing directory, and the site favicon for text starting with
            // "http" (any case). If none apply, the picture is left as it was.
            string imageFile = m_node.Attributes["image"].Value;
            if (!string.IsNullOrEmpty(imageFile) && File.Exists(imageFile))
            {
                using (FileStream fs = new FileStream(imageFile, FileMode.Open, FileAccess.Read))
                    pictureBox1.Image = Image.FromStream(fs);
            }
            else if (File.Exists(labelFile.Text))
                pictureBox1.Image = IconReader.GetFileIcon(labelFile.Text, IconReader.IconSize.Large, false).ToBitmap();
            else if (Directory.Exists(labelFile.Text))
                pictureBox1.Image = IconReader.GetFolderIcon(labelFile.Text, IconReader.IconSize.Large, IconReader.FolderType.Closed).ToBitmap();
            else if (labelFile.Text.ToLower().StartsWith("http"))
            {
                // Returns null on any failure, and File.Exists(null) is false, so a failed
                // download changes nothing. On success the saved png path goes into the image
                // attribute, so later refreshes take the first branch.
                imageFile = DownloadFavIcon(labelFile.Text, m_node.Attributes["id"].Value);
                if (File.Exists(imageFile))
                {
                    m_node.Attributes["image"].Value = imageFile;
                    // Copying the bitmap and then disposing the one built from the file releases
                    // the file lock, so the cached png can still be deleted later.
                    using (Bitmap bitMap = new Bitmap(imageFile))
                        pictureBox1.Image = new Bitmap(bitMap);
                }
            }

            string defaultImageFile = Application.StartupPath + "\\images\\" + m_node.Attributes["id"].Value + ".png";
            // Deletes a cached images\<id>.png when the chosen image is some other file. For
            // example, a user-picked image replaces an earlier favicon. Delete failures are
            // ignored.
            if (File.Exists(defaultImageFile) && imageFile != defaultImageFile)
            {
                try
                {
                    File.Delete(defaultImageFile);
                }
                catch { }
            }

            // Both handlers are removed before exactly one is added back, so repeated refreshes
            // never stack handlers and launch the target twice.
            this.MouseClick -= new MouseEventHandler(Entry_OpenFile);
            this.MouseDoubleClick -= new MouseEventHandler(Entry_OpenFile);

            // When doubleClick is absent, a single click opens the target. A value that isn't
            // "true" or "false" throws.
            if (m_node.Attributes["doubleClick"] != null && bool.Parse(m_node.Attributes["doubleClick"].Value))
            {
                this.MouseDoubleClick += new MouseEventHandler(Entry_OpenFile);
                pictureBoxDoubleClick.Visible = true;
            }
            else
            {
                this.MouseClick += new MouseEventHandler(Entry_OpenFile);
                pictureBoxDoubleClick.Visible = false;
            }
            // Both labels are hidden, so the text only appears once OnPaint runs again.
            this.Invalidate();
        }

        /// <summary>
        /// Keeps only the scheme and authority, so any path in the address is dropped. The icon is
        /// saved as images\&lt;nodeId&gt;.ico, converted to images\&lt;nodeId&gt;.png, and the png
        /// path is returned. Any exception, such as a bad URI, a network error or non-icon data,
        /// gives null.
        /// </summary>
        string DownloadFavIcon(string address, string nodeId)
        {
            try
            {
                Uri uri = new Uri(address);
                string iconAddress = uri.Scheme + "://" + uri.Authority + "/favicon.ico";
                string iconFilepath = Application.StartupPath + "\\images\\" + nodeId + ".ico";
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(iconAddress, iconFilepath);
                    using (Icon ico = new Icon(iconFilepath))
                    using (Bitmap bitMap = ico.ToBitmap())
                        bitMap.Save(Application.StartupPath + "\\images\\" + nodeId + ".png", ImageFormat.Png);
                }
                return Application.StartupPath + "\\images\\" + nodeId + ".png";
            }
            catch { return null; }
        }

        /// <summary>
        /// Draws both label texts at the labels' positions, in the title's colour, because the
        /// labels themselves stay hidden.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush brush = new SolidBrush(labelTitle.ForeColor))
            {
                e.Graphics.DrawString(labelTitle.Text, labelTitle.Font, brush, labelTitle.Location);
                e.Graphics.DrawString(labelFile.Text, labelFile.Font, brush, labelFile.Location);
            }
        }


        /// <summary>
        /// Handles either a click or a double-click, depending on RefreshDisplay. It ignores other
        /// buttons, and it ignores releases that ended a drag of more than 2 pixels. The target
        /// must be an existing file or directory, or text starting with "http". Anything else does
        /// nothing.
        /// </summary>
        void Entry_OpenFile(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (m_distanceTraveled > 2)
                return;
            m_mouseDown = false;
            string fileName;
            if (File.Exists(labelFile.Text) || Directory.Exists(labelFile.Text))
                fileName = labelFile.Text;
            else if (labelFile.Text.ToLower().StartsWith("http"))
                fileName = labelFile.Text;
            else
                return;
            // The busy sign is hidden by timer1_Tick about 500 ms later, or at once by
            // ShowOpenError.
            panel1.Visible = true;

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                // With an existing opening app, the target becomes its one quoted argument with
                // inner quotes stripped, so C:\a "b".txt is passed as "C:\a b.txt". The args
                // element is used only when the target is started directly.
                if (!string.IsNullOrEmpty(m_openingApp) && File.Exists(m_openingApp))
                {
                    psi.FileName = m_openingApp;
                    psi.Arguments = string.Format("\"{0}\"", fileName.Replace("\"", string.Empty));
                }
                else
                {
                    psi.FileName = fileName;
                    XmlNode xn = m_node.SelectSingleNode("args");
                    if (xn != null && !string.IsNullOrEmpty(xn.InnerText))
                        psi.Arguments = xn.InnerText;
                }
                psi.WorkingDirectory = GetWorkingDirectory();
                Process p = new Process();
                p.StartInfo = psi;
                // The process is started on a separate thread so the UI keeps running while it
                // launches. Errors thrown on that thread are shown on the UI thread, as the catch
                // below shows its own.
                ThreadStart myThreadStart = new ThreadStart(delegate
                {
                    try { p.Start(); }
                    catch (Exception err) { this.BeginInvoke(new Action<Exception>(ShowOpenError), err); }
                });
                Thread myThread = new Thread(myThreadStart);
                myThread.Start();
                // Restarting the timer starts the 500 ms countdown over for each launch.
                timer1.Start();
            }
            catch (Exception err)
            {
                ShowOpenError(err);
            }
        }

        /// <summary>
        /// Hides the busy sign first, so a failed launch does not leave it showing.
        /// </summary>
        void ShowOpenError(Exception err)
        {
            panel1.Visible = false;
            MessageBox.Show("Failed to open file.\n Error: " + err.Message, "Open Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Picks the directory in this order: an existing workingDir element, the folder of an
        /// existing file (C:\tools\app.exe gives C:\tools), or an existing directory itself. Web
        /// addresses and missing paths give null.
        /// </summary>
        string GetWorkingDirectory()
        {
            XmlNode workingDir = m_node.SelectSingleNode("workingDir");
            if (workingDir != null && !string.IsNullOrEmpty(workingDir.InnerText) && Directory.Exists(workingDir.InnerText))
                return workingDir.InnerText;

            string fileName = labelFile.Text;
            if (File.Exists(fileName))
                return new FileInfo(fileName).Directory.FullName;
            if (Directory.Exists(fileName))
                return fileName;
            return null;
        }
        /// <summary>
        /// Expects the parent to hold only Entry controls. Every row below this one moves up a
        /// slot, so deleting slot 1 of 0 to 3 turns 2 and 3 into 1 and 2. Then the XML node and the
        /// control are removed.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Control c in this.Parent.Controls)
                if ((c as Entry).Index > Index)
                    (c as Entry).Index -= 1;
            m_node.ParentNode.RemoveChild(m_node);
            this.Parent.Controls.Remove(this);
        }


        private void Entry_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            m_mouseDown = true;
            m_distanceTraveled = 0;
            // Screen and parent coordinates move together during a drag, so this one offset stays
            // valid the whole time.
            m_deltaY = this.Location.Y - Cursor.Position.Y;
            m_entryList.Clear();
            foreach (Control c in this.Parent.Controls)
            {
                Entry entry = c as Entry;
                if (entry != this)
                    m_entryList.Add(entry);
            }
            m_entryList.Sort();
        }

        private void Entry_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_mouseDown)
                return;
            Cursor.Current = Cursors.SizeNS;
            // Brings the dragged row to the front so it draws over the rows it passes.
            this.BringToFront();
            Point newLocation = new Point(this.Location.X, Cursor.Position.Y + m_deltaY);
            // Adds absolute steps, so moving 5 pixels down and 5 back counts as 10 and still ends
            // as a drag.
            m_distanceTraveled += Math.Abs(this.Location.Y - newLocation.Y);
            this.Location = newLocation;
            RepositionOtherControls();
        }

        private void Entry_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            m_mouseDown = false;
            Cursor.Current = Cursors.Default;
            SetNewIndexes();
        }

        /// <summary>
        /// Takes the slot nearest the row's centre, clamped to 0 to Count-1. With Height 40, no
        /// scroll and a top of 95, (95+20)/40 gives 2. Siblings are then numbered upward while
        /// skipping that slot, so four siblings and slot 2 become 0, 1, 3 and 4.
        /// </summary>
        void SetNewIndexes()
        {
            int desiredPosition = Math.Min((this.Location.Y - this.Parent.DisplayRectangle.Y + this.Height / 2) / this.Height, this.Parent.Controls.Count - 1);
            desiredPosition = Math.Max(0, desiredPosition);
            Index = desiredPosition;

            int listIndex = 0, i = 0;
            while (listIndex < m_entryList.Count)
            {
                if (i == desiredPosition)
                    i++;
                m_entryList[listIndex].Index = i;
                ++listIndex;
                ++i;
            }
        }

        /// <summary>
        /// Uses the same slot formula as SetNewIndexes but only moves the siblings, leaving a
        /// visual gap at the slot. The two formulas must stay the same, or the drop position will
        /// differ from the preview.
        /// </summary>
        private void RepositionOtherControls()
        {
            int desiredPosition = Math.Min((this.Location.Y - this.Parent.DisplayRectangle.Y + this.Height / 2) / this.Height, this.Parent.Controls.Count - 1);
            desiredPosition = Math.Max(0, desiredPosition);
            int listIndex = 0, i = 0;
            while (listIndex < m_entryList.Count)
            {
                if (i == desiredPosition)
                    i++;
                m_entryList[listIndex].Location = new Point(m_entryList[listIndex].Location.X, i * this.Height + this.Parent.DisplayRectangle.Y);
                ++listIndex;
                ++i;
            }
        }

        /// <summary>
        /// Stops itself so it acts as a one-shot. Because the timer is also created enabled, the
        /// first tick after creation just hides an already hidden panel.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            panel1.Visible = false;
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // EntryOptions edits the node itself, and the display is reread only when it returns
            // OK.
            EntryOptions editor = new EntryOptions(m_node);
            if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                RefreshDisplay();
        }

        /// <summary>
        /// Renumbers the "Entry" children to 0..n-1 in their current order, so 0, 2, 5 becomes 0,
        /// 1, 2. Duplicate index values make SortedDictionary.Add throw ArgumentException. Only the
        /// XML changes.
        /// </summary>
        void ReOrderNodes(XmlNode parentNode)
        {
            XmlNodeList ownNodes = parentNode.SelectNodes("Entry");
            SortedDictionary<int, XmlNode> indexedSortedOwnNodes = new SortedDictionary<int, XmlNode>();
            foreach (XmlNode node in ownNodes)
                indexedSortedOwnNodes.Add(int.Parse(node.Attributes["index"].Value), node);

            int i = 0;
            foreach (KeyValuePair<int, XmlNode> pair in indexedSortedOwnNodes)
            {
                pair.Value.Attributes["index"].Value = i.ToString();
                ++i;
            }
        }
        #region events
        private void Entry_MouseEnter(object sender, EventArgs e)
        {
            // Draws the hover border straight onto the screen rather than in OnPaint, so any
            // repaint, including the Invalidate on MouseLeave, erases it.
            using (Graphics gfx = this.CreateGraphics())
            using (Pen pen = new Pen(Color.Black, 3))
                gfx.DrawRectangle(pen, 0, 0, this.Width - 3, this.Height - 3);
        }

        private void Entry_MouseLeave(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void moveToTabToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Rebuilt on every opening. It lists each "Tab" sibling of this entry's tab except the
            // current one, named by its TabName child, and it replaces the placeholder item added
            // in InitializeComponent.
            moveToTabToolStripMenuItem.DropDownItems.Clear();
            XmlNode tabHolder = m_node.ParentNode.ParentNode;
            XmlNode currentHolder = m_node.ParentNode;
            foreach (XmlNode node in tabHolder.ChildNodes)
                if (node.Name == "Tab" && node != currentHolder)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(node.SelectSingleNode("TabName").InnerText);
                    item.Tag = node;
                    item.Click += new EventHandler(moveToTab);
                    moveToTabToolStripMenuItem.DropDownItems.Add(item);
                }
        }

        private void moveToTab(object sender, EventArgs e)
        {
            XmlNode targetNode = (sender as ToolStripMenuItem).Tag as XmlNode;
            // Requires the hosting form to be a MainForm.
            MainForm main = this.ParentForm as MainForm;

            //remove node from oldTab
            XmlNode oldParentNode = m_node.ParentNode;
            oldParentNode.RemoveChild(m_node);
            ReOrderNodes(oldParentNode);
            // The old tab is compacted and reloaded before the node joins the new tab.
            main.ReloadTabControls(oldParentNode);

            //add node to newTab
            m_node.Attributes["index"].Value = targetNode.SelectNodes("Entry").Count.ToString();
            targetNode.AppendChild(m_node);
            ReOrderNodes(m_node.ParentNode);
            main.ReloadTabControls(targetNode);
        }

        private void copyToTabToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            copyToTabToolStripMenuItem.DropDownItems.Clear();
            XmlNode tabHolder = m_node.ParentNode.ParentNode;
            XmlNode currentHolder = m_node.ParentNode;
            foreach (XmlNode node in tabHolder.ChildNodes)
                if (node.Name == "Tab" && node != currentHolder)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(node.SelectSingleNode("TabName").InnerText);
                    item.Tag = node;
                    item.Click += new EventHandler(copyToTab);
                    copyToTabToolStripMenuItem.DropDownItems.Add(item);
                }
        }

        private void copyToTab(object sender, EventArgs e)
        {
            XmlNode targetNode = (sender as ToolStripMenuItem).Tag as XmlNode;
            MainForm main = this.ParentForm as MainForm;

            // The deep clone copies every attribute, including id, so the original and the copy
            // share one id and the same cached image file names.
            XmlNode newNode = m_node.CloneNode(true);

            //add node to newTab
            newNode.Attributes["index"].Value = targetNode.SelectNodes("Entry").Count.ToString();
            targetNode.AppendChild(newNode);
            ReOrderNodes(newNode.ParentNode);
            main.ReloadTabControls(targetNode);
        }

        private void Entry_ParentChanged(object sender, EventArgs e)
        {
            // Resets the position from m_index whenever the row gains or loses a parent. With no
            // parent, the scroll offset counts as 0.
            this.Location = new Point(0, this.Height * m_index + (this.Parent == null ? 0 : this.Parent.DisplayRectangle.Y));
        }
        #endregion

        private void openContainingFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // For a directory this opens its parent. The menu item is enabled only for existing
            // paths, which contextMenuStrip1_Opening sets.
            Process.Start(Directory.GetParent(labelFile.Text).FullName);
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Disabling the item for web addresses and missing paths keeps Directory.GetParent
            // from being called on them.
            if (!File.Exists(labelFile.Text) && !Directory.Exists(labelFile.Text))
                openContainingFolderToolStripMenuItem.Enabled = false;
            else
                openContainingFolderToolStripMenuItem.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and timer1.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels hidden, panel1 hidden and timer1 enabled at 500 ms. The two tab
        /// submenus each start with one placeholder item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Entry));
            this.labelTitle = new Label();
            this.labelFile = new Label();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.copyToTabToolStripMenuItem = new ToolStripMenuItem();
            this.dummyToolStripMenuItem1 = new ToolStripMenuItem();
            this.moveToTabToolStripMenuItem = new ToolStripMenuItem();
            this.dummyToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.openContainingFolderToolStripMenuItem = new ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.pictureBoxDoubleClick = new PictureBox();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDoubleClick)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new Font("Verdana", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new Point(43, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(52, 16);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "label1";
            this.labelTitle.Visible = false;
            // 
            // labelFile
            // 
            this.labelFile.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new Point(43, 23);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new Size(35, 13);
            this.labelFile.TabIndex = 2;
            this.labelFile.Text = "label1";
            this.labelFile.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.openContainingFolderToolStripMenuItem,
                this.toolStripSeparator1,
                this.editToolStripMenuItem,
                this.copyToTabToolStripMenuItem,
                this.moveToTabToolStripMenuItem,
                this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(202, 142);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Image = Resources.edit;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(201, 22);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.Click += new EventHandler(this.editToolStripMenuItem_Click);
            // 
            // copyToTabToolStripMenuItem
            // 
            this.copyToTabToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.dummyToolStripMenuItem1});
            this.copyToTabToolStripMenuItem.Image = Resources.clone_med;
            this.copyToTabToolStripMenuItem.Name = "copyToTabToolStripMenuItem";
            this.copyToTabToolStripMenuItem.Size = new Size(201, 22);
            this.copyToTabToolStripMenuItem.Text = "Clone to Tab";
            this.copyToTabToolStripMenuItem.DropDownOpening += new EventHandler(this.copyToTabToolStripMenuItem_DropDownOpening);
            // 
            // dummyToolStripMenuItem1
            // 
            this.dummyToolStripMenuItem1.Name = "dummyToolStripMenuItem1";
            this.dummyToolStripMenuItem1.Size = new Size(116, 22);
            this.dummyToolStripMenuItem1.Text = "dummy";
            // 
            // moveToTabToolStripMenuItem
            // 
            this.moveToTabToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.dummyToolStripMenuItem});
            this.moveToTabToolStripMenuItem.Image = Resources.move_med;
            this.moveToTabToolStripMenuItem.Name = "moveToTabToolStripMenuItem";
            this.moveToTabToolStripMenuItem.Size = new Size(201, 22);
            this.moveToTabToolStripMenuItem.Text = "Move to Tab";
            this.moveToTabToolStripMenuItem.DropDownOpening += new EventHandler(this.moveToTabToolStripMenuItem_DropDownOpening);
            // 
            // dummyToolStripMenuItem
            // 
            this.dummyToolStripMenuItem.Name = "dummyToolStripMenuItem";
            this.dummyToolStripMenuItem.Size = new Size(116, 22);
            this.dummyToolStripMenuItem.Text = "dummy";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = Resources.close_med;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new Size(201, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // openContainingFolderToolStripMenuItem
            // 
            this.openContainingFolderToolStripMenuItem.Name = "openContainingFolderToolStripMenuItem";
            this.openContainingFolderToolStripMenuItem.Size = new Size(201, 22);
            this.openContainingFolderToolStripMenuItem.Text = "Open Containing Folder";
            this.openContainingFolderToolStripMenuItem.Click += new EventHandler(this.openContainingFolderToolStripMenuItem_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Enabled = false;
            this.pictureBox1.Location = new Point(4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.White;
            this.panel1.BackgroundImage = ((Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = ImageLayout.Center;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Enabled = false;
            this.panel1.Location = new Point(60, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(150, 26);
            this.panel1.TabIndex = 3;
            this.panel1.Visible = false;
            // 
            // pictureBoxDoubleClick
            // 
            this.pictureBoxDoubleClick.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBoxDoubleClick.Enabled = false;
            this.pictureBoxDoubleClick.Image = ((Image)(resources.GetObject("pictureBoxDoubleClick.Image")));
            this.pictureBoxDoubleClick.InitialImage = null;
            this.pictureBoxDoubleClick.Location = new Point(1, 27);
            this.pictureBoxDoubleClick.Name = "pictureBoxDoubleClick";
            this.pictureBoxDoubleClick.Size = new Size(10, 10);
            this.pictureBoxDoubleClick.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxDoubleClick.TabIndex = 4;
            this.pictureBoxDoubleClick.TabStop = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(198, 6);
            // 
            // Entry
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.pictureBoxDoubleClick);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Name = "Entry";
            this.Size = new Size(258, 40);
            this.MouseDown += new MouseEventHandler(this.Entry_MouseDown);
            this.MouseEnter += new EventHandler(this.Entry_MouseEnter);
            this.MouseLeave += new EventHandler(this.Entry_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.Entry_MouseMove);
            this.MouseUp += new MouseEventHandler(this.Entry_MouseUp);
            this.ParentChanged += new EventHandler(this.Entry_ParentChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDoubleClick)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
