/*
 * Edits one XML entry node through a modal form. The constructor copies the title, file,
 * openingApp, args and workingDir child elements and the image, backColour, fontColour and
 * doubleClick attributes into controls; anything missing reads as empty text or the given system
 * colour. The OK click writes every field back and appends any element or attribute the node
 * lacks. Cancel has no handler, so the node stays as it was. Colours are stored as signed ARGB
 * integers in decimal text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Favourite
{
    /// <summary>
    /// The Edit dialog of one "Entry" node. OK writes every field back into the node, creating the
    /// elements and attributes it lacks; Cancel leaves the node as it was.
    /// </summary>
    public class EntryOptions : Form
    {
        /// <summary>
        /// The node every Read and Write method works on. The constructor sets it after
        /// InitializeComponent and before the first read.
        /// </summary>
        XmlNode m_node;

        private TextBox textBoxTitle;
        private TextBox textBoxFile;
        private TextBox textBoxOpeningApp;
        private TextBox textBoxArgs;
        private TextBox textBoxWorkingDir;
        private TextBox textBoxImage;
        private Button buttonBackColour;
        private Button buttonFontColour;
        private CheckBox checkBoxDoubleClick;
        private Button buttonOK;
        private Button buttonCancel;
        private ColorDialog colorDialog1;

        public EntryOptions(XmlNode node)
        {
            InitializeComponent();
            m_node = node;
            textBoxTitle.Text = ReadElement("title");
            textBoxFile.Text = ReadElement("file");
            textBoxOpeningApp.Text = ReadElement("openingApp");
            textBoxArgs.Text = ReadElement("args");
            textBoxWorkingDir.Text = ReadElement("workingDir");
            textBoxImage.Text = ReadAttribute("image");
            buttonBackColour.BackColor = ReadColour("backColour", SystemColors.Control);
            buttonFontColour.BackColor = ReadColour("fontColour", SystemColors.ControlText);
            // A missing attribute leaves the box unchecked. Any other value goes through
            // bool.Parse, which accepts only "true" or "false" in any letter case.
            checkBoxDoubleClick.Checked = ReadAttribute("doubleClick") != "" && bool.Parse(ReadAttribute("doubleClick"));
        }

        string ReadElement(string name)
        {
            // A bare name as the XPath selects the first child element of that name.
            XmlNode element = m_node.SelectSingleNode(name);
            return element == null ? "" : element.InnerText;
        }

        string ReadAttribute(string name)
        {
            XmlAttribute attribute = m_node.Attributes[name];
            return attribute == null ? "" : attribute.Value;
        }

        Color ReadColour(string name, Color unset)
        {
            string value = ReadAttribute(name);
            // The stored text is a signed ARGB integer, for example "-256" is 0xFFFFFF00, opaque
            // yellow.
            return value == "" ? unset : Color.FromArgb(int.Parse(value));
        }

        void WriteElement(string name, string value)
        {
            XmlNode element = m_node.SelectSingleNode(name);
            // A missing element is appended after the node's existing children. Fields that were
            // absent therefore end up in the order buttonOK_Click writes them.
            if (element == null)
                element = m_node.AppendChild(m_node.OwnerDocument.CreateElement(name));
            element.InnerText = value;
        }

        void WriteAttribute(string name, string value)
        {
            XmlAttribute attribute = m_node.Attributes[name];
            if (attribute == null)
                attribute = m_node.Attributes.Append(m_node.OwnerDocument.CreateAttribute(name));
            attribute.Value = value;
        }

        /// <summary>
        /// This runs on Click, before the form closes with the button's DialogResult.OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            WriteElement("title", textBoxTitle.Text);
            WriteElement("file", textBoxFile.Text);
            WriteElement("openingApp", textBoxOpeningApp.Text);
            WriteElement("args", textBoxArgs.Text);
            WriteElement("workingDir", textBoxWorkingDir.Text);
            WriteAttribute("image", textBoxImage.Text);
            // ToArgb gives the signed form that ReadColour parses back, for example Color.Blue
            // becomes "-16776961".
            WriteAttribute("backColour", buttonBackColour.BackColor.ToArgb().ToString());
            WriteAttribute("fontColour", buttonFontColour.BackColor.ToArgb().ToString());
            WriteAttribute("doubleClick", checkBoxDoubleClick.Checked ? "true" : "false");
        }

        private void buttonColour_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            // One handler serves both colour buttons, with the sender saying which one. Seeding
            // the dialog with the button's colour means a cancelled dialog keeps it.
            colorDialog1.Color = button.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
                button.BackColor = colorDialog1.Color;
        }

        private void InitializeComponent()
        {
            this.textBoxTitle = new TextBox();
            this.textBoxFile = new TextBox();
            this.textBoxOpeningApp = new TextBox();
            this.textBoxArgs = new TextBox();
            this.textBoxWorkingDir = new TextBox();
            this.textBoxImage = new TextBox();
            this.buttonBackColour = new Button();
            this.buttonFontColour = new Button();
            this.checkBoxDoubleClick = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.colorDialog1 = new ColorDialog();
            this.SuspendLayout();
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new Point(12, 12);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new Size(360, 20);
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new Point(12, 38);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new Size(360, 20);
            // 
            // textBoxOpeningApp
            // 
            this.textBoxOpeningApp.Location = new Point(12, 64);
            this.textBoxOpeningApp.Name = "textBoxOpeningApp";
            this.textBoxOpeningApp.Size = new Size(360, 20);
            // 
            // textBoxArgs
            // 
            this.textBoxArgs.Location = new Point(12, 90);
            this.textBoxArgs.Name = "textBoxArgs";
            this.textBoxArgs.Size = new Size(360, 20);
            // 
            // textBoxWorkingDir
            // 
            this.textBoxWorkingDir.Location = new Point(12, 116);
            this.textBoxWorkingDir.Name = "textBoxWorkingDir";
            this.textBoxWorkingDir.Size = new Size(360, 20);
            // 
            // textBoxImage
            // 
            this.textBoxImage.Location = new Point(12, 142);
            this.textBoxImage.Name = "textBoxImage";
            this.textBoxImage.Size = new Size(360, 20);
            // 
            // buttonBackColour
            // 
            this.buttonBackColour.Location = new Point(12, 168);
            this.buttonBackColour.Name = "buttonBackColour";
            this.buttonBackColour.Size = new Size(90, 23);
            this.buttonBackColour.Text = "Back colour";
            this.buttonBackColour.Click += new EventHandler(this.buttonColour_Click);
            // 
            // buttonFontColour
            // 
            this.buttonFontColour.Location = new Point(108, 168);
            this.buttonFontColour.Name = "buttonFontColour";
            this.buttonFontColour.Size = new Size(90, 23);
            this.buttonFontColour.Text = "Font colour";
            this.buttonFontColour.Click += new EventHandler(this.buttonColour_Click);
            // 
            // checkBoxDoubleClick
            // 
            this.checkBoxDoubleClick.AutoSize = true;
            this.checkBoxDoubleClick.Location = new Point(212, 172);
            this.checkBoxDoubleClick.Name = "checkBoxDoubleClick";
            this.checkBoxDoubleClick.Text = "Double click";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(216, 200);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(297, 200);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // EntryOptions
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 235);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.textBoxOpeningApp);
            this.Controls.Add(this.textBoxArgs);
            this.Controls.Add(this.textBoxWorkingDir);
            this.Controls.Add(this.textBoxImage);
            this.Controls.Add(this.buttonBackColour);
            this.Controls.Add(this.buttonFontColour);
            this.Controls.Add(this.checkBoxDoubleClick);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EntryOptions";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
