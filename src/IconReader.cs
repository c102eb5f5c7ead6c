using System.Drawing;
using Favourite.Properties;

namespace Favourite
{
    /// <summary>
    /// Tile icons at the size asked: the icon the framework associates with a file, or the folder
    /// placeholder from the resources for a folder.
    /// </summary>
    public static class IconReader
    {
        public enum IconSize { Large = 32 }
        public enum FolderType { Closed }

        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            return new Icon(Icon.ExtractAssociatedIcon(name), (int)size, (int)size);
        }

        public static Icon GetFolderIcon(string name, IconSize size, FolderType folderType)
        {
            return new Icon(Resources.folder, (int)size, (int)size);
        }
    }
}
