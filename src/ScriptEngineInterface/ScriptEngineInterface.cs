/*
 * Holds one version entry and reads lists of entries from XML files. A VersionItem pairs a
 * System.Version with Pre and Post numbers, a sync flag and a checksum string, and it sorts by
 * Version alone. ReadVersionFile builds one item from each version child of a root element, gives
 * every item the root's pre and post values, and returns the list in ascending order.
 * ReadVersionFileCheckSum reads the root's id attribute from the same kind of file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Win32;
using System.IO;

namespace ScriptEngineInterface
{
    public class VersionItem : IComparable<VersionItem>
    {
        #region Members

        private Version version;
        private Int32 pre;
        private Int32 post;
        private bool synced = false;
        /// <summary>
        /// Starts as an empty string rather than null, so an item built with the Pre/Post
        /// constructor has an empty Checksum.
        /// </summary>
        private string checksum = string.Empty;

        #endregion Members

        #region Properties

        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        public Int32 Pre
        {
            get { return pre; }
            set { pre = value; }
        }

        public Int32 Post
        {
            get { return post; }
            set { post = value; }
        }

        public bool Synced
        {
            get { return synced; }
            set { synced = value; }
        }

        public String Checksum
        {
            get { return checksum; }
            set { checksum = value; }
        }

        #endregion Properties

        #region Constructors
        public VersionItem(Version Version, Int32 Pre, Int32 Post)
        {
            this.version = Version;
            this.pre = Pre;
            this.post = Post;
        }

        public VersionItem(Version Version, Int32 Pre, Int32 Post, bool Synced, String Checksum)
        {
            this.version = Version;
            this.pre = Pre;
            this.post = Post;
            this.synced = Synced;
            this.checksum = Checksum;
        }

        public VersionItem(Version Version, bool Synced, String Checksum)
        {
            this.version = Version;
            this.synced = Synced;
            this.checksum = Checksum;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Only Version is compared, so two items with the same Version count as equal whatever
        /// their Pre, Post, Synced or Checksum values. A null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(VersionItem other)
        {
            return this.Version.CompareTo(other.Version);
        }

        /// <summary>
        /// If a version child lacks release or script, or the root lacks pre or post, the attribute
        /// indexer returns null and reading Value throws NullReferenceException. A non-numeric pre
        /// or post makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public static List<VersionItem> ReadVersionFile(String path)
        {
            List<VersionItem> versions = new List<VersionItem>();

            XmlDocument readDoc = new XmlDocument();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                readDoc.Load(stream);
            }
            // If the document element is not named root, the method returns an empty list instead
            // of failing.
            XmlNode root = readDoc.SelectSingleNode("root");
            if (root != null)
            {
                Int32 preNoScript = Convert.ToInt32(root.Attributes["pre"].Value);
                Int32 postNoScript = Convert.ToInt32(root.Attributes["post"].Value);
                XmlNodeList nodes = root.SelectNodes("version");

                foreach (XmlNode node in nodes)
                {
                    string release = node.Attributes["release"].Value;
                    string script = node.Attributes["script"].Value;


                    if (script.IndexOf(".") < 0)
                        script += ".0"; //we need something after the ., if script value is "1" for example

                    versions.Add(new VersionItem(new Version(release + "." + script), preNoScript, postNoScript));
                }

            }
            versions.Sort();
            return versions;
        }

        /**
         * temporary function to provide the Id in a version file
         * 
         */
        public static String ReadVersionFileCheckSum(String path)
        {
            XmlDocument readDoc = new XmlDocument();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                readDoc.Load(stream);
            }
            XmlNode root = readDoc.SelectSingleNode("root");
            if (root != null)
            {
                // If the root has no id attribute, this line throws NullReferenceException; a
                // missing root gives an empty string below.
                return root.Attributes["id"].Value;
            }

            return string.Empty;
        }
        #endregion Methods

    }
}
