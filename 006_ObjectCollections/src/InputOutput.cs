/*
 * Defines a base input/output with a type tag, a direction, a parser link and a running flag
 * guarded by a lock, plus CacheDirectory, which treats a folder of text files as a record queue.
 * The base ToXML and FromXML handle the shared settings, then call the lower-case toXML and
 * fromXML hooks that subclasses override for their own fields. CacheDirectory waits until the
 * number of files stops changing before handing them out, and it names new files by timestamp. It
 * reads and removes records line by line and deletes a file once no record is left.
 * SaveToTalveRioCache instead fills a record's system items and adds the record to two database
 * tables.
 */
using System;
using System.ComponentModel;

using System.Xml;
using System.Threading;
using Common;

namespace ObjectCollections
{
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class InputOutput : myObjectBase
    {
        public const string IO_CACHE_DIRECTORY = "CacheDirectory";
        public const string IO_COM_PORT = "ComPort";
        public const string IO_TCPIP = "TCPIP";

        public const string DIRECTION_IN = "In";
        public const string DIRECTION_OUT = "Out";
        public const string DIRECTION_TALVERIO = "To TalveRio";

        /// <summary>
        /// Selects the element name written by ToXML and is hidden from the property grid; the
        /// CacheDirectory constructor sets it.
        /// </summary>
        [Browsable(false)]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        string type = "";

        [TypeConverterAttribute(typeof(DirectionTypeConverter))]
        public virtual string Direction 
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
        string direction = DIRECTION_IN;

        [Description("This input/outputs associated parser.")]
        [TypeConverterAttribute(typeof(ParserTypeConverter))]
        public virtual string Parser
        {
            get
            {
                // Only the numeric ID is stored. Each read looks the name up in Parser.list, and
                // each write stores the ID found for the given name.
                return ObjectCollections.Parser.list.GetName(parserID);
            }
            set
            {
                parserID = ObjectCollections.Parser.list.GetID(value);
            }
        }
        int parserID = -1;

        /// <summary>
        /// Guards running; Start, Stop and CacheDirectory.IsRunning all take this lock.
        /// </summary>
        public object runningLock = new object();
        public bool running = false;
        
        public InputOutput()
        {
        }
        public virtual void Start()
        {
            lock (runningLock)
            {
                running = true;
            }
        }
        public virtual void Stop()
        {
            lock (runningLock)
            {
                running = false;
            }
        }
        public virtual void toXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode xe) { }
        /// <summary>
        /// Writes one element named after Type (comPort, cacheDirectory or TCPIP) under xe and
        /// fills it through the base class. It then adds direction and parserID and calls the toXML
        /// hook last, so subclass fields come after the shared ones.
        /// </summary>
        public override void ToXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode xe)
        {
            System.Xml.XmlNode xn = null;

            switch (Type)
            {
                case IO_COM_PORT:
                    xn = xd.CreateNode(XmlNodeType.Element, "comPort", "");
                    break;
                case IO_CACHE_DIRECTORY:
                    xn = xd.CreateNode(XmlNodeType.Element, "cacheDirectory", "");
                    break;
                case IO_TCPIP:
                    xn = xd.CreateNode(XmlNodeType.Element, IO_TCPIP, "");
                    break;
                default:
                    break;
            }
            xe.AppendChild(xn);
            base.ToXML(ref xd, ref xn);

            System.Xml.XmlNode xt = xd.CreateNode(XmlNodeType.Element, "direction", "");
            xt.InnerText = Direction;
            xn.AppendChild(xt);

            xt = xd.CreateNode(XmlNodeType.Element, "parserID", "");
            xt.InnerText = this.parserID.ToString();
            xn.AppendChild(xt);

            toXML(ref xd, ref xn);
        }
        public virtual void fromXML(System.Xml.XmlNode deviceNode) { }
        /// <summary>
        /// Reads in the same order that ToXML writes: base, shared fields, then the fromXML hook. A
        /// parserID that fails to parse leaves the previous ID in place.
        /// </summary>
        public override void FromXML(System.Xml.XmlNode deviceNode)
        {
            base.FromXML(deviceNode);
            foreach (System.Xml.XmlNode xr in deviceNode.ChildNodes)
            {
                switch (xr.Name)
                {
                    case "direction":
                        Direction = xr.InnerText;
                        break;
                    case "parserID":
                        try
                        {
                            parserID = int.Parse(xr.InnerText);
                        }
                        catch { }
                        break;
                    default:
                        break;
                }
            }
            fromXML(deviceNode);
        }
    }
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class CacheDirectory : InputOutput
    {
        public const string FVAR_VERSION = "sversion";
        public const string FVAR_USER = "suserid";
        public const string FVAR_TIMESTAMP = "sdatetime";
        public const string FVAR_FUNCTION = "sfunction";
        public const string FVAR_LOCATION = "slocation";
        public const string FVAR_DATA = "sdata";
        public const string FVAR_COMMAND = "scommand";
        public const string FVAR_GUID = "sguid";

        public const string FCOMMAND_ARCHIVE_ADD = "add";
        public const string FCOMMAND_ARCHIVE_REMOVE = "remove";

        public const string FVAR_CACHE_ACTION = "@action@";
        public const string ACTION_ADD_TO_ARCHIVE = "addArchive";
        public const string ACTION_REMOVE_FROM_ARCHIVE = "removeFromArchive";

        /// <summary>
        /// The last file count seen and how many polls in a row have repeated it; both are reset
        /// when CheckFileCount sees zero or returns true.
        /// </summary>
        public int fileCount = 0;
        public int sameCounts = 0;

        [Editor(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }
        string path = "";

        /// <summary>
        /// How many repeats of the same file count CheckFileCount needs before it reports the
        /// folder as settled.
        /// </summary>
        public int CacheCounts
        {
            get
            {
                return cacheCounts;
            }
            set
            {
                cacheCounts = value;
            }
        }

        int cacheCounts = 0;

        /// <summary>
        /// Static, so every CacheDirectory shares one flag, which is read and written only under
        /// cacheRunningLock.
        /// </summary>
        static bool cacheRunning = false;
        static object cacheRunningLock = new object();
        
        public static void SetCacheRunning(bool running)
        {
            lock (cacheRunningLock)
            {
                cacheRunning = running;
            }
        }
        public static bool GetCacheRunning()
        {
            bool running = false;
            lock (cacheRunningLock)
            {
                running = cacheRunning;
            }

            return running;
        }
        /// <summary>
        /// Converts names to IDs and stamps slot 5 with the current DateTime ticks. It then passes
        /// slots 2, 3, 4, 6 and 10 through Item.CheckSystemItem with -1, the monitor name, the
        /// current function name, the logged-in user and the sub-account name. Finally it adds the
        /// record to both tableData and tableFullData.
        /// </summary>
        public static void SaveToTalveRioCache(itemVal record)
        {
            Item.ConvertNamesToID(record);
            record.SetVal("5", System.DateTime.Now.Ticks.ToString());
            Item.CheckSystemItem(ref record, 2, "-1");
            Item.CheckSystemItem(ref record, 3, Moniter.thisMoniter.Name);
            Item.CheckSystemItem(ref record, 4, FunctionBase.currentFunction.Name);
            Item.CheckSystemItem(ref record, 6, Moniter.thisMoniter.loggedInUsername);
            Item.CheckSystemItem(ref record, 10, Account.thisSubAccount.Name);
            newDB.tableData t = new newDB.tableData();
            t.AddCacheRecord(record);
            newDB.tableFullData tfd = new newDB.tableFullData();
            tfd.AddCacheRecord(record);
        }
        /*
         * Check the file number found in the directory.  If the number of files found equals 
         * the number the same as input (t) the count equals the cacheCounts then return true, 
         * otherwise return false.  This parameter is used to set the time for the file are not being
         * still loaded into the cache directory.  only process if count reaches t.
         */
        public bool CheckFileCount(int thisCount)
        {
            if (thisCount == 0)
            {
                //Reset the count
                sameCounts = 0;
                fileCount = 0;
            }
            else if (thisCount == fileCount)
            {
                // Trace with cacheCounts 3 and polls of 5, 5, 5, 5: the first poll stores 5, the
                // next three raise sameCounts to 1, 2 and 3, and the last one returns true. So
                // cacheCounts + 1 equal readings in a row are needed, and with cacheCounts 0 the
                // second equal reading is enough.
                this.sameCounts++;
                if (sameCounts >= cacheCounts)
                {
                    sameCounts = 0;
                    fileCount = 0;
                    return true;
                }
            }
            else
            {
                // A different count restarts the wait from the new number.
                fileCount = thisCount;
                sameCounts = 0;
            }
            return false;
        }
        public System.Collections.ArrayList GetFiles(bool wait)
        {
            return GetFiles(wait, false);
        }
        /// <summary>
        /// Returns null when path is empty, when the folder holds no files, or when wait is set and
        /// the count has not settled yet. Otherwise it returns the full paths, sorted by numeric id
        /// when sort is set. A missing folder makes Directory.GetFiles throw.
        /// </summary>
        public System.Collections.ArrayList GetFiles(bool wait,bool sort)
        {

            System.Collections.ArrayList fnames = null;
            if (path == "") return fnames;
            string[] files = System.IO.Directory.GetFiles(path, "*");
            if (files.Length > 0)
            {
                if (wait == true)
                {
                    if (CheckFileCount(files.Length) == false)
                        return null;
                }
                fnames = new System.Collections.ArrayList(files);
                if (sort == true)
                {
                    System.Collections.ArrayList ids = new System.Collections.ArrayList();
                    int firstIndex = -1;
                    int endIndex = -1;
                    string sid = "";
                    foreach (string fname in fnames)
                    {
                        // Sorting needs names that end in "_<digits>.<ext>"; otherwise long.Parse
                        // throws. For example, "_637.txt" gives 637. The files are returned in
                        // numeric order of id, so 9 comes before 10.
                        firstIndex = fname.LastIndexOf("_");
                        endIndex = fname.LastIndexOf(".");
                        sid = fname.Substring(firstIndex + 1, endIndex - firstIndex-1);
                        ids.Add(long.Parse(sid));
                    }
                    long[] keys = (long[])ids.ToArray(typeof(long));
                    string[] sorted = (string[])fnames.ToArray(typeof(string));
                    // Array.Sort reorders sorted by the matching keys. Names from
                    // GetUniqueFilename that have leading zeros, such as _0123.txt and _123.txt,
                    // parse to the same key 123.
                    Array.Sort(keys, sorted);
                    fnames.Clear();
                    fnames.AddRange(sorted);
                }
            }
            return fnames;
        }
        /// <summary>
        /// Reads the base class's running flag under its lock.
        /// </summary>
        public bool IsRunning()
        {
            bool run = false;
            lock (runningLock)
            {
                run = running;
            }


            return run;
        }

        public override string ToString()
        {
            return Name;
        }
        public CacheDirectory()
        {
            Type = IO_CACHE_DIRECTORY;
        }
    
        /// <summary>
        /// Tries _&lt;timestamp&gt;.txt in path and puts one more zero before the timestamp each
        /// time the name already exists; for timestamp 42 it tries _42.txt, _042.txt, _0042.txt and
        /// so on. After 20 names that are all taken, it returns an empty string.
        /// </summary>
        public string GetUniqueFilename(string timestamp)
        {
            string temp = "";
            string fname = "";
            string newpath = "";
            while (temp.Length < 20)
            {
                fname = "_"+temp + timestamp + ".txt";
                newpath = path + "\\" + fname;
                if (!System.IO.File.Exists(newpath))
                {
                    break;
                }

                temp += "0";
            }

            if (temp.Length >= 20)
            {
                return "";//return if no unique file can be found
            }
            return newpath;
        }

        /// <summary>
        /// Returns false when no unique name is found or the file cannot be created; the creation
        /// exception is swallowed.
        /// </summary>
        public bool SaveFile(string sdata,string timestamp)
        {
            string newpath = GetUniqueFilename(timestamp);
            if (newpath == "")
                return false;

            System.IO.StreamWriter sw = null;
            try
            {
                sw = System.IO.File.CreateText(newpath);
            }
            catch (Exception e) { }

            if (sw != null)
            {
                sw.WriteLine(sdata);
                sw.Close();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes each element on its own line; every element must be a string, or the foreach cast
        /// throws.
        /// </summary>
        public bool SaveFile(System.Collections.ArrayList data,string timestamp)
        {
            string newpath = GetUniqueFilename(timestamp);
            if (newpath == "")
                return false;

            System.IO.StreamWriter sw = null;
            try
            {
                sw = System.IO.File.CreateText(newpath);
            }
            catch (Exception e) { }

            if (sw != null)
            {

                foreach (string s in data)
                    sw.WriteLine(s);

                sw.Close();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Uses slot 5 as the file timestamp, the slot that SaveToTalveRioCache fills with ticks,
        /// and writes one item=val line per entry.
        /// </summary>
        public bool SaveFile(itemVal record)
        {

            string timestamp = record.GetVal(5);
            string newpath = GetUniqueFilename(timestamp);
            if (newpath == "")
                return false;

            System.IO.StreamWriter sw = null;
            try
            {
                sw = System.IO.File.CreateText(newpath);
            }
            catch (Exception e) { }

            if (sw != null)
            {

                foreach (itemVal.itemval i in record.list)
                    sw.WriteLine(i.item + "=" + i.val);

                sw.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first line that is not empty or spaces only and leaves the file unchanged.
        /// When only blank lines remain, it deletes the file, waits until the file is gone and
        /// returns an empty string. RemoveRecord skips the same blank lines, so calling it
        /// afterwards drops the line just returned.
        /// </summary>
        public string GetNextRecordLine(string fname)
        {
            System.IO.StreamReader sr = null;
            try
            {
                 sr = System.IO.File.OpenText(fname);
            }
            catch (Exception e) { }
            if (sr == null)
                return "";

            string data = "";
            do
            {
                data = sr.ReadLine();
            } while ((sr.EndOfStream == false) && data.Replace(" ", "") == "");
            //if last line is empty then close the file

            if ((sr.EndOfStream == true) && (data == null || data.Replace(" ", "") == ""))
            {
                sr.Close();
                System.IO.File.Delete(fname);
                // Polls every 20 ms until the deleted file no longer shows up.
                while (System.IO.File.Exists(fname))
                {
                    Thread.Sleep(20);
                }
                data = "";
            }
            else
                sr.Close();


            return data;
        }
        /// <summary>
        /// Creates or overwrites fname with data; any failure is swallowed.
        /// </summary>
        public void SaveToFile(string fname,string data)
        {
                System.IO.StreamWriter sr = null;
                try
                {
                    sr = System.IO.File.CreateText(fname);
                    if (sr != null)
                    {
                        sr.Write(data);
                        sr.Close();
                    }
                }
                catch (Exception e) { }
            
        }

        /// <summary>
        /// Trace: for a file holding a blank line, A and B, the loop reads past the blank line to
        /// A, ReadToEnd keeps B, and the file is rewritten to hold only B. A file with one record
        /// becomes empty, and the next GetNextRecordLine deletes it.
        /// </summary>
        public void RemoveRecord(string fname)
        {
            System.IO.StreamReader sr = null;
            try
            {
                sr = System.IO.File.OpenText(fname);
            }
            catch (Exception e) { }
            if (sr == null)
                return;

            string data = "";
            do
            {
                data = sr.ReadLine();
            } while ((sr.EndOfStream == false) && data.Replace(" ", "") == "");
            //remove the first one
            data = sr.ReadToEnd();
            sr.Close();
            SaveToFile(fname, data);
        }

        /// <summary>
        /// Writes cacheCounts and path inside the element that the base ToXML created.
        /// </summary>
        public override void toXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode xe)
        {
            System.Xml.XmlNode xn = xd.CreateNode(XmlNodeType.Element, "cacheCounts", "");
            xn.InnerText = this.cacheCounts.ToString();
            xe.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "path", "");
            xn.InnerText = Path;
            xe.AppendChild(xn);
        }
        /// <summary>
        /// Children it does not know, including the base fields, are skipped, and a cacheCounts
        /// that fails to parse keeps its value.
        /// </summary>
        public override void fromXML(System.Xml.XmlNode deviceNode)
        {
            foreach (System.Xml.XmlNode xr in deviceNode.ChildNodes)
            {
                switch (xr.Name)
                {
                    case "path":
                        Path = xr.InnerText;
                        break;
                    case "cacheCounts":
                        try
                        {
                            cacheCounts = int.Parse(xr.InnerText);
                        }
                        catch { }
                        break;
                    default:
                        break;
                }
            }
        }
    }

}
