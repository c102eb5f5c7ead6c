using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Favourite
{
    /// <summary>
    /// The main window: a page for each "Tab" node of the favourites file, holding an Entry tile for
    /// each of its "Entry" nodes. The tiles edit the document, which is saved when the window closes.
    /// </summary>
    public class MainForm : Form
    {
        XmlDocument m_doc = new XmlDocument();
        string m_fileName;

        private TabControl tabControl1;

        public MainForm(string fileName)
        {
            InitializeComponent();
            m_fileName = fileName;
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "images"));
            m_doc.Load(fileName);
            foreach (XmlNode tabNode in m_doc.DocumentElement.SelectNodes("Tab"))
            {
                TabPage page = new TabPage(tabNode.SelectSingleNode("TabName").InnerText);
                page.AutoScroll = true;
                page.Tag = tabNode;
                tabControl1.TabPages.Add(page);
                ReloadTabControls(tabNode);
            }
        }

        public void ReloadTabControls(XmlNode tabNode)
        {
            foreach (TabPage page in tabControl1.TabPages)
                if (page.Tag == tabNode)
                {
                    // The old tiles are removed, not disposed: the tile that called this may still be
                    // running its menu handler.
                    page.Controls.Clear();
                    foreach (XmlNode node in tabNode.SelectNodes("Entry"))
                        page.Controls.Add(new Entry(node));
                }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_doc.Save(m_fileName);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // MainForm
            // 
            this.ClientSize = new Size(320, 400);
            this.Controls.Add(this.tabControl1);
            this.Name = "MainForm";
            this.Text = "Favourite";
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
