/*
 * Loads, edits and saves a world document kept as JSON. The document holds a respawn point, ocean
 * level, weather, ambient values and a tree of objects, where an object named "group" holds
 * children. Analysis and removal passes first flatten that tree with FindAllObjects into
 * WEObjectRef entries. Each entry remembers its parent container and a comparable key, and the
 * passes count objects or remove them from that parent. Other passes shift positions, flatten or
 * regroup by material and colour, merge another file's objects, and reorder top-level objects to
 * encode a repeated key that Analyze later reads back. Objects removed as zero-sized wait in
 * DeletedObjects until Save writes them to their own file.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DrareTro.WorldEditor
{
    /// <summary>
    /// Counts filled by Analyze; the watermark fields stay false, null and 0 unless DetectWatermark
    /// finds a repeated key.
    /// </summary>
    public class WEDocumentInfo
    {
        public bool WatermarkDetected { get; set; }
        public string Watermark { get; set; }
        public int WatermarkCount { get; set; }
        public int DuplicateObjects { get; set; }
        public int TotalObjects { get; set; }
        public int TotalGroups { get; set; }
        public int UniqueObjects { get; set; }
        public int ZeroSizeObjects { get; set; }
    }

    public class WEDocument : IWEContainer
    {
        /// <summary>
        /// WEObject multiplies coordinates by this before truncating to int when building
        /// comparison keys, so 1.23456 becomes 12345 and finer differences are lost.
        /// </summary>
        public static double ComparePrecision = 10000.0f;
        public static double Threshold2D = 0.0001;
        public static double Threshold3D = 0.0001;

        [JsonProperty("respawn")]
        public WERespawn Respawn { get; set; }

        [JsonProperty("oceanlevel")]
        public double OceanLevel { get; set; }

        [JsonProperty("weather")]
        public string Weather { get; set; }

        [JsonProperty("ambient")]
        public double[] Ambient { get; set; }

        [JsonProperty("valuetype")]
        public string ValueType { get; set; }

        [JsonProperty("objects")]
        public List<WEObject> Objects { get; set; }

        /// <summary>
        /// Filled by RemoveZeroSizeObjects and emptied by Save once written; JsonIgnore keeps it
        /// out of the document's own JSON.
        /// </summary>
        [JsonIgnore]
        public List<WEObject> DeletedObjects { get; set; } = new List<WEObject>();

        #region Analyze ...
        /// <summary>
        /// Depth-first, pre-order walk: each group's entry comes before its children, and each
        /// entry records its direct parent as container. Entries are appended to the passed list,
        /// which is also returned. A group's key contains every descendant's key, so deep trees
        /// rebuild the same substrings many times.
        /// </summary>
        private List<WEObjectRef> FindAllObjects(List<WEObjectRef> list, IWEContainer container, bool ignoreColorAndMaterial)
        {
            foreach (var obj in container.Objects)
            {
                var objRef = new WEObjectRef(obj, container);
                objRef.ComparableStringRepresentation = obj.GetComparableStringRepresentation(ignoreColorAndMaterial);
                list.Add(objRef);
                if (objRef.IsGroup)
                {
                    FindAllObjects(list, objRef.ObjectRef, ignoreColorAndMaterial);
                }
            }
            return list;
        }

        /// <summary>
        /// Flattens the tree once, then makes three passes over the flat list (zero size,
        /// uniqueness, groups) before reading the watermark from the top-level order.
        /// </summary>
        public WEDocumentInfo Analyze(bool ignoreColorAndMaterial, bool detectZeroSizeObjects)
        {
            var result = new WEDocumentInfo();

            List<WEObjectRef> allObjects = FindAllObjects(new List<WEObjectRef>(), this, ignoreColorAndMaterial);
            foreach (var o in allObjects)
            {
                // IsZeroSizedObject reads Scale[0..2], so only leaves with exactly three scale
                // values are tested; the rest are never counted as zero-sized.
                if (!o.IsGroup && o.ObjectRef.Scale != null && o.ObjectRef.Scale.Length == 3)
                {
                    if (detectZeroSizeObjects && IsZeroSizedObject(o))
                    {
                        result.ZeroSizeObjects++;
                    }
                }
            }

            // Quadratic scan: the first leaf with a given key counts as unique and later ones as
            // duplicates. For example, three leaves with equal keys give Unique 1, Duplicate 2,
            // Total 3. Groups are compared but never added or counted here.
            var uniqueObjects = new List<WEObjectRef>();
            foreach (var obj in allObjects)
            {
                bool unique = true;
                foreach (var uobj in uniqueObjects)
                {
                    if (obj.ComparableStringRepresentation == uobj.ComparableStringRepresentation)
                    {
                        unique = false;
                        break;
                    }
                }
                if (obj.IsGroup == false)
                {
                    if (unique)
                    {
                        uniqueObjects.Add(obj);
                        result.UniqueObjects++;
                    }
                    else
                    {
                        result.DuplicateObjects++;
                    }

                    result.TotalObjects++;
                }
            }

            foreach (var obj in allObjects)
            {
                if (obj.IsGroup)
                {
                    result.TotalGroups++;
                }
            }

            DetectWatermark(result);

            return result;
        }
        #endregion Analyze ...

        #region Zero Size ...
        /// <summary>
        /// Zero-sized means all three axes are within 0.001, or any two axes are within 0.0001. A
        /// name containing ROCK or STONE in any case also counts when any one axis is within 0.01.
        /// For example, scale (0.005, 1, 1) is zero-sized for "BigRock" but not for "Tree".
        /// </summary>
        private bool IsZeroSizedObject(WEObjectRef objRef)
        {
            if (Math.Abs(objRef.ObjectRef.Scale[0]) <= 0.001 &&
                Math.Abs(objRef.ObjectRef.Scale[1]) <= 0.001 &&
                Math.Abs(objRef.ObjectRef.Scale[2]) <= 0.001)
            {
                return true;
            }
            if (Math.Abs(objRef.ObjectRef.Scale[0]) <= 0.0001 &&
                Math.Abs(objRef.ObjectRef.Scale[1]) <= 0.0001)
            {
                return true;
            }
            if (Math.Abs(objRef.ObjectRef.Scale[0]) <= 0.0001 &&
                Math.Abs(objRef.ObjectRef.Scale[2]) <= 0.0001)
            {
                return true;
            }
            if (Math.Abs(objRef.ObjectRef.Scale[1]) <= 0.0001 &&
                Math.Abs(objRef.ObjectRef.Scale[2]) <= 0.0001)
            {
                return true;
            }
            if (objRef.ObjectRef.Name.ToUpper().Contains("ROCK") || objRef.ObjectRef.Name.ToUpper().Contains("STONE"))
            {
                if (Math.Abs(objRef.ObjectRef.Scale[0]) <= 0.01 ||
                Math.Abs(objRef.ObjectRef.Scale[1]) <= 0.01 ||
                Math.Abs(objRef.ObjectRef.Scale[2]) <= 0.01)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Zero Size ...

        #region Translate All ...
        /// <summary>
        /// Moves every object at every depth and the respawn point by the same offset;
        /// Respawn.Position must hold three values.
        /// </summary>
        public void TranslateAll(double x, double y, double z)
        {
            TranslateAll(this, x, y, z);
            var p = Respawn.Position;
            Respawn.Position = new double[] { p[0] + x, p[1] + y, p[2] + z };
        }

        private void TranslateAll(IWEContainer container, double x, double y, double z)
        {
            foreach (var obj in container.Objects)
            {
                // Objects without a position of at least three values are left where they are. A
                // new array replaces the old one, so any other holder of the old array keeps the
                // old values.
                if (obj.Position != null && obj.Position.Length > 2)
                {
                    var p = obj.Position;
                    obj.Position = new double[] { p[0] + x, p[1] + y, p[2] + z };
                }
                if (obj.IsGroup)
                {
                    TranslateAll(obj, x, y, z);
                }
            }
        }
        #endregion Translate All ...

        #region Remove ...
        /// <summary>
        /// Same case-insensitive ROCK/STONE name test used inside IsZeroSizedObject.
        /// </summary>
        private bool IsRock(WEObjectRef objRef) 
        {
            if (objRef.ObjectRef.Name.ToUpper().Contains("ROCK") || objRef.ObjectRef.Name.ToUpper().Contains("STONE"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keys are built without ignoring colour. The loop walks the flattened snapshot, not the
        /// container lists, so removing an object from its parent does not disturb the iteration.
        /// Each removed object is kept in DeletedObjects for Save.
        /// </summary>
        public int RemoveZeroSizeObjects(bool ignoreColorAndMaterial)
        {
            List<WEObjectRef> allObjects = FindAllObjects(new List<WEObjectRef>(), this, false);
            int removedCount = 0;
            foreach (var o in allObjects)
            {
                if (!o.IsGroup && o.ObjectRef.Scale != null && o.ObjectRef.Scale.Length == 3)
                {
                    if (IsZeroSizedObject(o))
                    {
                        o.ContainerRef.Objects.Remove(o.ObjectRef);
                        this.DeletedObjects.Add(o.ObjectRef);
                        removedCount++;
                    }
                }
            }
            return removedCount;
        }

        /// <summary>
        /// Keeps the first object with each key and removes every later match from its own parent,
        /// groups included. Keys are built before any removal, so a group's key reflects its
        /// original children.
        /// </summary>
        public int RemoveDuplicateObjects(bool ignoreColorAndMaterial)
        {
            List<WEObjectRef> allObjects = FindAllObjects(new List<WEObjectRef>(), this, ignoreColorAndMaterial);

            var uniqueObjects = new List<WEObjectRef>();
            foreach (var obj in allObjects)
            {
                bool unique = true;
                foreach (var uobj in uniqueObjects)
                {
                    if (obj.ComparableStringRepresentation == uobj.ComparableStringRepresentation)
                    {
                        obj.ContainerRef.Objects.Remove(obj.ObjectRef);
                        unique = false;
                        break;
                    }
                }
                if (unique)
                {
                    uniqueObjects.Add(obj);
                }
            }

            // remove empty groups
            foreach (var obj in allObjects)
            {
                // Groups left with no children after the pass above are dropped from their parent.
                if (obj.IsGroup && obj.ObjectRef.Objects.Count == 0)
                {
                    obj.ContainerRef.Objects.Remove(obj.ObjectRef);
                }
            }

            // Removed leaves equal all leaves minus unique leaves; for example, 5 leaves with 3
            // distinct keys return 2.
            return allObjects.Count(o => !o.IsGroup) - uniqueObjects.Count(o => !o.IsGroup);
        }

        /// <summary>
        /// Replaces the top-level list with every leaf in depth-first order, optionally shuffled,
        /// and returns how many groups were discarded.
        /// </summary>
        public int RemoveAllGroups(bool shuffle = false)
        {
            List<WEObjectRef> allObjects = FindAllObjects(new List<WEObjectRef>(), this, false);
            var objects = new List<WEObject>();
            int groupCount = 0;
            foreach (var obj in allObjects)
            {
                if (obj.IsGroup == false)
                {
                    objects.Add(obj.ObjectRef);
                }
                else
                {
                    groupCount++;
                }
            }
            if (shuffle)
            {
                objects.Shuffle();
            }
            this.Objects = objects;
            return groupCount;
        }
        #endregion Remove ...

        #region GroupByMaterial ...
        /// <summary>
        /// Recurses into existing groups and keeps them in place. Leaves in each container are
        /// bucketed into new "group" objects keyed by material plus HTML colour, appended after the
        /// kept groups. The return value is the container's entry count afterwards.
        /// </summary>
        public int ReGroupByMaterial(IWEContainer container = null)
        {
            if (container == null)
            {
                container = this;
            }

            var materialGroups = new Dictionary<string, WEObject>();

            // The container gets a fresh list before the old one is walked, so adding regrouped
            // entries never touches the list being iterated.
            var objectsBefore = container.Objects;
            container.Objects = new List<WEObject>();
            foreach (var obj in objectsBefore)
            {
                if (obj.IsGroup)
                {
                    ReGroupByMaterial(obj);
                    container.Objects.Add(obj);
                }
                else
                {
                    // Missing material becomes "none" and missing colour black. For example,
                    // "wood" with colour (1, 0, 0) gives key "wood#FF0000". Components are only
                    // clamped above 255.
                    var material = obj.Material != null ? obj.Material : "none";
                    var color = obj.Color != null ? obj.Color : new double[3];
                    string hex = ColorTranslator.ToHtml(Color.FromArgb(
                        (int)Math.Round(Math.Min(255, (255 * color[0]))),
                        (int)Math.Round(Math.Min(255, (255 * color[1]))),
                        (int)Math.Round(Math.Min(255, (255 * color[2])))));
                    var key = material + hex;
                    if (!materialGroups.ContainsKey(key))
                    {
                        materialGroups.Add(key, new WEObject { Name = "group", Objects = new List<WEObject>() });
                    }
                    materialGroups[key].Objects.Add(obj);
                }
            }

            container.Objects.AddRange(materialGroups.Values.ToList());

            return container.Objects.Count;
        }

        #endregion GroupByMaterial ...

        #region Merge ...

        /// <summary>
        /// Reads and parses like Load, wrapping read and parse failures separately. Only the other
        /// file's top-level objects are taken, deep-cloned with the optional offset; its respawn,
        /// weather and other fields are ignored.
        /// </summary>
        public void Merge(string fileName, double[] offset = null)
        {
            string str = null;
            WEDocument doc = null;

            try
            {
                str = File.ReadAllText(fileName);
            }
            catch (Exception e)
            {
                throw new FileLoadException("Failed to load file content.", e);
            }

            try
            {
                doc = WEDocument.LoadJson(str);
            }
            catch (Exception e)
            {
                throw new FileLoadException("Failed to parse file content.", e);
            }

            foreach (var obj in doc.Objects)
            {
                this.Objects.Add(obj.Clone(offset));
            }
        }

        #endregion Merge ...

        #region Watermark ...

        /*
         * convert string to binary
         * 
         * for each bit starting at left
         * when bit = 1 take from stack B
         * when bit = 0 take from stack A
         * 
         * add to list
         */

        public int AddWatermarks(string key)
        {
            // Only top-level objects take part: "Box" objects go to one stack and all others,
            // groups included, to the other. Popping returns each stack in reverse input order.
            var stackBoxes = new Stack<WEObject>();
            var stackOthers = new Stack<WEObject>();
            var newList = new List<WEObject>();
            int watermarkCount = 0;
            foreach (var obj in this.Objects)
            {
                if (obj.Name == "Box")
                {
                    stackBoxes.Push(obj);
                }
                else
                {
                    stackOthers.Push(obj);
                }
            }

            // Each character becomes its code in binary padded to eight digits; for example, 'A'
            // (65) gives 01000001.
            string watermark = "";
            foreach (char c in key)
            {
                watermark += Convert.ToString((int)c, 2).PadLeft(8, '0');
            }

            // An empty key starts as empty, so the loop body runs once over no bits, breaks, and
            // returns 0 with every object sent to the shuffled leftover.
            bool empty = watermark.Length == 0;
            // Whole copies of the bit string are laid down until a needed stack runs dry. Objects
            // already placed for an unfinished copy stay in order but are not counted.
            do
            {
                foreach (char c in watermark)
                {
                    if (c == '0')
                    {
                        if (stackBoxes.Count > 0)
                        {
                            newList.Add(stackBoxes.Pop());
                        }
                        else
                        {
                            empty = true;
                            break;
                        }
                    }
                    else
                    {
                        if (stackOthers.Count > 0)
                        {
                            newList.Add(stackOthers.Pop());
                        }
                        else
                        {
                            empty = true;
                            break;
                        }
                    }
                }
                if (empty)
                {
                    break;
                }
                watermarkCount++;
            }
            while (true);
            // Remaining objects from both stacks are shuffled and placed after the encoded prefix.
            var leftover = new List<WEObject>();
            while (stackBoxes.Count > 0)
            {
                leftover.Add(stackBoxes.Pop());
            }
            while (stackOthers.Count > 0)
            {
                leftover.Add(stackOthers.Pop());
            }
            leftover.Shuffle();
            newList.AddRange(leftover);
            this.Objects = newList;
            return watermarkCount;
        }

        /*
         * read back what AddWatermarks lays down: a "Box" is bit 0, any other object bit 1,
         * eight bits a character; the key is the shortest printable prefix repeated right after itself
         */
        private void DetectWatermark(WEDocumentInfo info)
        {
            // Top-level objects are read in blocks of eight, first object as high bit; fewer than
            // eight trailing objects are ignored.
            var chars = new StringBuilder();
            for (int i = 0; i + 8 <= this.Objects.Count; i += 8)
            {
                int c = 0;
                for (int bit = 0; bit < 8; bit++)
                {
                    c = (c << 1) | (this.Objects[i + bit].Name == "Box" ? 0 : 1);
                }
                chars.Append((char)c);
            }
            string text = chars.ToString();

            // Prefix lengths are tried from one upward, and the loop ends at the first prefix
            // whose last character is outside printable ASCII or that is longer than half the
            // text. The shortest match wins, so a key "abab" laid down twice reads back as "ab"
            // with count 4.
            for (int length = 1; length * 2 <= text.Length && text[length - 1] >= 32 && text[length - 1] <= 126; length++)
            {
                string key = text.Substring(0, length);
                int count = 0;
                // Counts back-to-back copies from the start; for example, text "keykeykex" with
                // length 3 gives count 2.
                while ((count + 1) * length <= text.Length && text.Substring(count * length, length) == key)
                {
                    count++;
                }
                if (count >= 2)
                {
                    info.WatermarkDetected = true;
                    info.Watermark = key;
                    info.WatermarkCount = count;
                    return;
                }
            }
        }

        #endregion Watermark ...

        /// <summary>
        /// Writes compact JSON without nulls. When a second path is given and deletions exist, the
        /// deleted objects are written as their own document that shares this document's respawn,
        /// weather, ambient, ocean level and value type.
        /// </summary>
        public void Save(string fileName, string deletedObjectsFileName = null)
        {
            File.WriteAllText(fileName, this.ToString());
            if (deletedObjectsFileName != null && this.DeletedObjects.Count > 0)
            {
                var doc = new WEDocument();
                doc.OceanLevel = this.OceanLevel;
                doc.Weather = this.Weather;
                doc.Respawn = this.Respawn;
                doc.Ambient = this.Ambient;
                doc.Objects = this.DeletedObjects;
                doc.ValueType = this.ValueType;
                // Cleared before the nested save so a later Save does not write the same deletions
                // again; the nested document still holds the old list.
                DeletedObjects = new List<WEObject>();
                doc.Save(deletedObjectsFileName);
            }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>
        /// Read errors and parse errors are both rethrown as FileLoadException with different
        /// messages, keeping the cause as inner exception.
        /// </summary>
        public static WEDocument Load(string fileName)
        {
            string str = null;
            WEDocument doc = null;

            try
            {
                str = File.ReadAllText(fileName);
            }
            catch (Exception e)
            {
                throw new FileLoadException("Failed to load file content.", e);
            }

            try
            {
                doc = WEDocument.LoadJson(str);
            }
            catch (Exception e)
            {
                throw new FileLoadException("Failed to parse file content.", e);
            }

            return doc;
        }

        /// <summary>
        /// After parsing, stores the lowercase hex MD5 of the UTF-8 input text (32 characters); any
        /// change to the text, even whitespace, changes it.
        /// </summary>
        public static WEDocument LoadJson(string jsonString)
        {
            var doc = JsonConvert.DeserializeObject<WEDocument>(jsonString);
            using (var md5 = MD5.Create())
            {
                md5.Initialize();
                md5.ComputeHash(Encoding.UTF8.GetBytes(jsonString));
                var hash = md5.Hash;
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
                doc.hashCode = sb.ToString();
            }
            return doc;
        }

        /// <summary>
        /// Set only by LoadJson; documents built any other way report null from GetFileHashCode.
        /// </summary>
        private string hashCode;

        public string GetFileHashCode()
        {
            return hashCode;
        }
    }
}
