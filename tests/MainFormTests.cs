/*
 * Drives the program through MainForm against a favourites file in a fresh temporary folder for
 * each test. Mouse events are raised by reflection, and modal windows are handled from UI timers
 * while a blocking call waits. Results are read back as each tile's address and vertical slot, and
 * as the index attributes in the document. Launches are checked through small shell scripts that
 * record their arguments and working folder, and a local HttpListener serves a favicon. Dispose
 * disposes the form and deletes the folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Favourite;
using Xunit;

/// <summary>
/// Each job of the program, run through MainForm as Program starts it, on a favourites file of the
/// test's own with a "Main" tab of the given tiles and an "Other" tab of one tile.
/// </summary>
public class MainFormTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own GUID-named folder.
    /// </summary>
    readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    MainForm m_form;

    public void Dispose()
    {
        // Every test calls Open, so m_form is set by this point.
        m_form.Dispose();
        Directory.Delete(m_dir, true);
    }

    static string Tile(int index, string file, string attributes = "image=\"\"", string children = "<openingApp/>")
    {
        return string.Format("<Entry id=\"\" index=\"{0}\" {2}><title>{1}</title><file>{1}</file>{3}</Entry>", index, file, attributes, children);
    }

    void Open(params string[] tiles)
    {
        // The "Other" tab always holds one "/nowhere" tile, so the copy and move menus offer
        // exactly one other tab.
        File.WriteAllText(Temp("favourites.xml"), "<Favourites><Tab><TabName>Main</TabName>" + string.Concat(tiles) +
            "</Tab><Tab><TabName>Other</TabName>" + Tile(0, "/nowhere") + "</Tab></Favourites>");
        m_form = new MainForm(Temp("favourites.xml"));
        // The form is shown, not run with Application.Run. The test keeps the thread and pumps
        // messages itself through WaitFor.
        m_form.Show();
    }

    string Temp(string name) { return Path.Combine(m_dir, name); }
    /// <summary>
    /// The TabControl is the only control MainForm adds, so it is Controls[0].
    /// </summary>
    TabPage Page(int page) { return ((TabControl)m_form.Controls[0]).TabPages[page]; }
    Entry Tile(int page, int i) { return (Entry)Page(page).Controls[i]; }
    /// <summary>
    /// Entries come in document order, not in display order.
    /// </summary>
    XmlNode Node(int page, int i) { return ((XmlNode)Page(page).Tag).SelectNodes("Entry")[i]; }
    static ToolStripMenuItem Menu(Entry tile, string name) { return (ToolStripMenuItem)tile.ContextMenuStrip.Items[name]; }

    /// <summary>The shown tiles top down, each as its address and slot.</summary>
    string[] Shown(int page)
    {
        // The slot is Top divided by Height using integer division. With 30-pixel tiles, a tile at
        // Top 60 is in slot 2. This assumes all tiles share one height.
        return Page(page).Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Controls["labelFile"].Text + "@" + c.Top / c.Height).ToArray();
    }

    string[] Indexes(int page)
    {
        return ((XmlNode)Page(page).Tag).SelectNodes("Entry").Cast<XmlNode>().Select(n => n.Attributes["index"].Value).ToArray();
    }

    static void Raise(Control tile, string method, MouseButtons button = MouseButtons.Left)
    {
        // The OnMouse methods are protected on Control, so reflection calls them directly. Every
        // call uses one click at (5,5).
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tile, new object[] { new MouseEventArgs(button, 1, 5, 5, 0) });
    }

    static void Drag(Entry tile, int distance)
    {
        // The event arguments always carry (5,5), so only Cursor.Position changes between the down
        // and move events, by exactly distance pixels vertically.
        Cursor.Position = new Point(100, 100);
        Raise(tile, "OnMouseDown");
        Cursor.Position = new Point(100, 100 + distance);
        Raise(tile, "OnMouseMove");
        Raise(tile, "OnMouseUp");
    }

    static void WaitFor(Func<bool> done)
    {
        // Waits at most 200 passes of 50 ms, about ten seconds. It then returns without failing,
        // and the caller's assertion decides.
        for (int i = 0; i < 200 && !done(); i++)
        {
            // Pumping messages lets timers, modal windows and the tiles act while the test waits.
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    /// <summary>Acts on the modal window of that title once it shows.</summary>
    static void WhenShown(string text, Action<Form> act)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        // A Windows Forms timer ticks on the UI thread, including inside a modal dialog's message
        // loop. That is how it finds a dialog opened by a later blocking call.
        timer.Tick += delegate
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == text);
            if (form == null)
                return;
            // Stopping before acting means act runs only once, on the first matching window.
            timer.Stop();
            act(form);
        };
        timer.Start();
    }

    /// <summary>An executable script that appends its arguments and working folder to a file.</summary>
    string Script(string name, string output)
    {
        // Each run appends one line of the form "args|folder". For example, run with -a b in work,
        // it writes "-a b|" followed by the work path.
        File.WriteAllText(Temp(name), "#!/bin/sh\necho \"$@|$(pwd)\" >> " + Temp(output) + "\n");
        // The script has to be made executable before it can be started, which needs the chmod
        // tool.
        Process.Start(new ProcessStartInfo("chmod", "+x " + Temp(name)) { UseShellExecute = false }).WaitForExit();
        return Temp(name);
    }

    string Output(string name)
    {
        // Waits until the file ends with a newline, so a whole echo line has been written.
        WaitFor(() => File.Exists(Temp(name)) && File.ReadAllText(Temp(name)).EndsWith("\n"));
        return File.ReadAllText(Temp(name)).TrimEnd();
    }

    static int FreePort()
    {
        // Port 0 lets the system choose a free port. The listener is stopped again, leaving only
        // the number.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void StartShowsATabPerTabNodeAndTheTilesInIndexOrder()
    {
        Open(Tile(2, "/c"), Tile(0, "/a"), Tile(1, "/b"));
        Assert.Equal(new[] { "Main", "Other" }, ((TabControl)m_form.Controls[0]).TabPages.Cast<TabPage>().Select(p => p.Text));
        // The tiles were written with indexes 2, 0, 1, yet they show in index order.
        Assert.Equal(new[] { "/a@0", "/b@1", "/c@2" }, Shown(0));
    }

    [Fact]
    public void TileDrawsTitleAndAddressInItsColoursWithTheMarkAndGetsAnId()
    {
        // -256 is opaque yellow and -16776961 is opaque blue.
        Open(Tile(0, "/etc", "image=\"\" backColour=\"-256\" fontColour=\"-16776961\" doubleClick=\"true\""));
        Entry tile = Tile(0, 0);
        Bitmap drawn = new Bitmap(tile.Width, tile.Height);
        tile.DrawToBitmap(drawn, new Rectangle(Point.Empty, drawn.Size));
        Assert.Equal(new[] { "/etc", "/etc" }, new[] { tile.Controls["labelTitle"].Text, tile.Controls["labelFile"].Text });
        Assert.Equal(Color.Yellow.ToArgb(), tile.BackColor.ToArgb());
        // Scans x from 43 to 142 on row 10 for any pixel in the font colour.
        Assert.Contains(Enumerable.Range(43, 100).Select(x => drawn.GetPixel(x, 10).ToArgb()), c => c == Color.Blue.ToArgb());
        Assert.True(tile.Controls["pictureBoxDoubleClick"].Visible);
        Assert.NotEqual("", Node(0, 0).Attributes["id"].Value);
    }

    [Fact]
    public void IconComesFromTheImageThenTheFileThenTheFolder()
    {
        // A 5 by 7 image cannot be confused with the 32 by 32 icons, so its size shows where the
        // icon came from.
        new Bitmap(5, 7).Save(Temp("own.png"), ImageFormat.Png);
        File.WriteAllText(Temp("doc.txt"), "");
        Open(Tile(0, Temp("doc.txt"), "image=\"" + Temp("own.png") + "\""), Tile(1, Temp("doc.txt")), Tile(2, m_dir));
        Image[] icons = Enumerable.Range(0, 3).Select(i => ((PictureBox)Tile(0, i).Controls["pictureBox1"]).Image).ToArray();
        Assert.Equal(new Size(5, 7), icons[0].Size);
        Assert.Equal(new Size(32, 32), icons[1].Size);
        // The folder placeholder is expected to have this centre colour. A file icon must differ
        // from it and the folder tile must match it.
        Assert.NotEqual(Color.FromArgb(240, 200, 60), ((Bitmap)icons[1]).GetPixel(16, 16));
        Assert.Equal(Color.FromArgb(240, 200, 60), ((Bitmap)icons[2]).GetPixel(16, 16));
    }

    [Fact]
    public void FaviconComesFromTheSiteRootAtItsPortAndAFailedDownloadOrBadAddressLeavesNoIcon()
    {
        int port = FreePort();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        MemoryStream icon = new MemoryStream();
        // The favicon served is the folder placeholder, so a downloaded icon can be recognised by
        // that same centre pixel.
        IconReader.GetFolderIcon(m_dir, IconReader.IconSize.Large, IconReader.FolderType.Closed).Save(icon);
        new Thread(delegate ()
        {
            // The thread answers a single request. Only /favicon.ico gets the icon; any other path
            // gets 404.
            HttpListenerContext context = listener.GetContext();
            if (context.Request.Url.AbsolutePath == "/favicon.ico")
                context.Response.OutputStream.Write(icon.ToArray(), 0, (int)icon.Length);
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }).Start();
        // Tile 1 points at a second free port with nothing listening. Tile 2 is not a web address
        // at all.
        Open(Tile(0, "http://127.0.0.1:" + port + "/page/index.html"), Tile(1, "http://127.0.0.1:" + FreePort() + "/"), Tile(2, "http-notes"));
        listener.Stop();
        string id = Node(0, 0).Attributes["id"].Value;
        // The downloaded icon is stored under a name ending in the tile's id.
        Assert.EndsWith(id + ".png", Node(0, 0).Attributes["image"].Value);
        Assert.Equal(Color.FromArgb(240, 200, 60), ((Bitmap)((PictureBox)Tile(0, 0).Controls["pictureBox1"]).Image).GetPixel(16, 16));
        Assert.Equal("", Node(0, 1).Attributes["image"].Value);
        Assert.Null(((PictureBox)Tile(0, 1).Controls["pictureBox1"]).Image);
        Assert.Null(((PictureBox)Tile(0, 2).Controls["pictureBox1"]).Image);
        // Removes the files named with the tile's id from the startup folder, outside the test
        // folder.
        foreach (string file in Directory.GetFiles(Application.StartupPath, "*" + id + ".*"))
            File.Delete(file);
    }

    [Fact]
    public void ClickStartsTheTargetWithArgsAndWorkingFolderOrItsOpeningAppWithTheTarget()
    {
        Directory.CreateDirectory(Temp("work"));
        File.WriteAllText(Temp("doc.txt"), "");
        // Tile 0 has arguments and a working folder set. Tile 1 names an opening app that should
        // receive the target file.
        Open(Tile(0, Script("target.sh", "target.out"), children: "<openingApp/><args>-a b</args><workingDir>" + Temp("work") + "</workingDir>"),
            Tile(1, Temp("doc.txt"), children: "<openingApp>" + Script("app.sh", "app.out") + "</openingApp>"));
        Raise(Tile(0, 0), "OnMouseClick");
        Raise(Tile(0, 1), "OnMouseClick");
        Assert.Equal("-a b|" + Temp("work"), Output("target.out"));
        // With no working folder set, the app runs in the target file's own folder, m_dir.
        Assert.Equal(Temp("doc.txt") + "|" + m_dir, Output("app.out"));
    }

    [Fact]
    public void OnlyTheLeftButtonAndTheRightClickOpenAndAFailedStartIsShown()
    {
        // Tile 0 needs a double click. Tile 1 points at a file that does not exist. Tile 2 is a
        // folder.
        Open(Tile(0, Script("target.sh", "target.out"), "image=\"\" doubleClick=\"true\""), Tile(1, Temp("gone.sh")), Tile(2, m_dir));
        Raise(Tile(0, 0), "OnMouseClick");
        Raise(Tile(0, 0), "OnMouseDoubleClick", MouseButtons.Right);
        Raise(Tile(0, 0), "OnMouseDoubleClick");
        Raise(Tile(0, 1), "OnMouseClick");
        Assert.False(Tile(0, 1).Controls["panel1"].Visible);
        // Mono here has no desktop opener, so a folder with no opening app fails to start.
        bool shown = false;
        WhenShown("Open Error", delegate (Form box) { shown = true; box.Close(); });
        Raise(Tile(0, 2), "OnMouseClick");
        WaitFor(() => shown);
        Assert.True(shown);
        Assert.False(Tile(0, 2).Controls["panel1"].Visible);
        // Output trims only the end, so a single line here proves the double-click tile ran
        // exactly once. The single click and the right-button double click started nothing.
        Assert.Equal("|" + m_dir, Output("target.out"));
    }

    [Fact]
    public void DragTakesTheNearestSlotAndASmallMoveIsStillAClick()
    {
        Open(Tile(0, "/a"), Tile(1, "/b"), Tile(2, Script("target.sh", "target.out")));
        Entry first = Tile(0, 0), last = Tile(0, 2);
        // The move is 2H minus H/3, for example 50 pixels on a 30-pixel tile. That is 1.67 slots,
        // so the nearest slot is 2, and /a lands last while the others move up.
        Drag(first, first.Height * 2 - first.Height / 3);
        Assert.Equal(new[] { "/b@0", Temp("target.sh") + "@1", "/a@2" }, Shown(0));
        // Indexes are read in document order, so /a now has 2, /b has 0 and the script has 1.
        Assert.Equal(new[] { "2", "0", "1" }, Indexes(0));
        // A 2-pixel move leaves the order unchanged, and the click that follows still starts the
        // script.
        Drag(last, 2);
        Raise(last, "OnMouseClick");
        Assert.Equal("|" + m_dir, Output("target.out"));
    }

    [Fact]
    public void EditOkWritesEveryFieldAndCancelChangesNothing()
    {
        Open(Tile(0, "/a"));
        XmlNode node = Node(0, 0);
        string before = node.OuterXml;
        WhenShown("Edit", delegate (Form edit)
        {
            edit.Controls["textBoxTitle"].Text = "Changed";
            ((Button)edit.Controls["buttonCancel"]).PerformClick();
        });
        // PerformClick blocks inside the modal Edit window until the timer's action closes it.
        Menu(Tile(0, 0), "editToolStripMenuItem").PerformClick();
        Assert.Equal(before, node.OuterXml);
        WhenShown("Edit", delegate (Form edit)
        {
            foreach (string field in new[] { "Title", "File", "OpeningApp", "Args", "WorkingDir", "Image" })
                edit.Controls["textBox" + field].Text = field;
            edit.Controls["buttonBackColour"].BackColor = Color.Yellow;
            edit.Controls["buttonFontColour"].BackColor = Color.Blue;
            ((CheckBox)edit.Controls["checkBoxDoubleClick"]).Checked = true;
            ((Button)edit.Controls["buttonOK"]).PerformClick();
        });
        Menu(Tile(0, 0), "editToolStripMenuItem").PerformClick();
        // title, file and openingApp already existed. args and workingDir were appended in the
        // order OK writes them.
        Assert.Equal(new[] { "Title", "File", "OpeningApp", "Args", "WorkingDir" }, node.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText));
        Assert.Equal(new[] { "Image", "-256", "-16776961", "true" }, new[] { "image", "backColour", "fontColour", "doubleClick" }.Select(a => node.Attributes[a].Value));
        Assert.Equal("Title", Tile(0, 0).Controls["labelTitle"].Text);
        Assert.Equal(Color.Yellow.ToArgb(), Tile(0, 0).BackColor.ToArgb());
        Assert.True(Tile(0, 0).Controls["pictureBoxDoubleClick"].Visible);
    }

    /// <summary>Opens the tile's menu and that item's list of tabs, as a user does, and picks the one tab offered.</summary>
    static void ToTab(Entry tile, string item)
    {
        // The menu and the item's drop-down are opened first, so the tab list is read in the state
        // a user would see.
        tile.ContextMenuStrip.Show(tile, Point.Empty);
        Menu(tile, item).ShowDropDown();
        // Only the other tab is offered; the tile's own tab is absent.
        Assert.Equal(new[] { "Other" }, Menu(tile, item).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        Menu(tile, item).DropDownItems[0].PerformClick();
    }

    [Fact]
    public void CloneToTabCopiesTheTileToTheEndOfTheChosenTab()
    {
        Open(Tile(0, "/a"));
        ToTab(Tile(0, 0), "copyToTabToolStripMenuItem");
        Assert.Equal(new[] { "/a@0" }, Shown(0));
        Assert.Equal(new[] { "/nowhere@0", "/a@1" }, Shown(1));
        // The copied tile gets index 1, after the tile already in Other.
        Assert.Equal(new[] { "0", "1" }, Indexes(1));
    }

    [Fact]
    public void MoveToTabRenumbersTheOldTabAndAddsTheTileToTheEndOfTheChosenTab()
    {
        Open(Tile(0, "/a"), Tile(1, "/b"));
        ToTab(Tile(0, 0), "moveToTabToolStripMenuItem");
        Assert.Equal(new[] { "/b@0" }, Shown(0));
        Assert.Equal(new[] { "0" }, Indexes(0));
        Assert.Equal(new[] { "/nowhere@0", "/a@1" }, Shown(1));
        Assert.Equal(new[] { "0", "1" }, Indexes(1));
    }

    [Fact]
    public void DeleteRemovesTheTileAndItsNodeAndTheLaterTilesMoveUp()
    {
        Open(Tile(0, "/a"), Tile(1, "/b"), Tile(2, "/c"));
        // Deleting the middle of three tiles, so only the last one has to move up.
        Menu(Tile(0, 1), "deleteToolStripMenuItem").PerformClick();
        Assert.Equal(new[] { "/a@0", "/c@1" }, Shown(0));
        Assert.Equal(new[] { "0", "1" }, Indexes(0));
    }

    [Fact]
    public void OpenContainingFolderOpensTheParentAndIsDisabledForAMissingTarget()
    {
        Open(Tile(0, Temp("gone")), Tile(1, Script("target.sh", "target.out")));
        Tile(0, 0).ContextMenuStrip.Show(Tile(0, 0), Point.Empty);
        Assert.False(Menu(Tile(0, 0), "openContainingFolderToolStripMenuItem").Enabled);
        Tile(0, 1).ContextMenuStrip.Show(Tile(0, 1), Point.Empty);
        Assert.True(Menu(Tile(0, 1), "openContainingFolderToolStripMenuItem").Enabled);
        // Mono here has no desktop opener to hand the folder to; the script itself would start.
        Assert.Throws<Win32Exception>(() => Menu(Tile(0, 1), "openContainingFolderToolStripMenuItem").PerformClick());
    }

    [Fact]
    public void ClosingTheWindowSavesTheFile()
    {
        Open(Tile(0, "/a"), Tile(1, "/b"));
        Menu(Tile(0, 0), "deleteToolStripMenuItem").PerformClick();
        // Closing raises FormClosed, which saves the document to the file.
        m_form.Close();
        XmlDocument saved = new XmlDocument();
        saved.Load(Temp("favourites.xml"));
        XmlNode node = saved.SelectSingleNode("Favourites/Tab/Entry");
        // The remaining /b tile was renumbered to 0 and kept the id it was given.
        Assert.Equal(new[] { "/b", "0" }, new[] { node["file"].InnerText, node.Attributes["index"].Value });
        Assert.NotEqual("", node.Attributes["id"].Value);
        Assert.Single(saved.SelectNodes("Favourites/Tab[TabName='Main']/Entry"));
    }
}
