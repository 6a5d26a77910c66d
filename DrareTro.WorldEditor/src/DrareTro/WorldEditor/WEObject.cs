/*
 * Models one node of the world tree: a leaf with position, rotation, scale, colour and material,
 * or a container when its name is exactly "group". WEDocument compares the text key built by
 * GetComparableStringRepresentation to find identical objects. Clone copies the child tree and can
 * shift positions.
 */
using Newtonsoft.Json;
using System.Text;

namespace DrareTro.WorldEditor
{
    public class WEObject : IWEContainer
    {
        /// <summary>
        /// Case-sensitive: an object named "Group" is treated as a leaf and its Objects are
        /// ignored.
        /// </summary>
        [JsonIgnore]
        public bool IsGroup { get { return Name == "group"; } }

        [JsonProperty("n")]
        public string Name { get; set; }

        [JsonProperty("p")]
        public double[] Position { get; set; }

        [JsonProperty("r")]
        public double[] Rotation { get; set; }

        [JsonProperty("s")]
        public double[] Scale { get; set; }

        [JsonProperty("c")]
        public double[] Color { get; set; }

        [JsonProperty("m")]
        public string Material { get; set; }

        [JsonProperty("objects")]
        public System.Collections.Generic.List<WEObject> Objects { get; set; }

        public override string ToString()
        {
            return GetComparableStringRepresentation(false);
        }

        /// <summary>
        /// Groups contribute only their name and their children's keys in order, so two groups with
        /// the same children match wherever they sit. Leaves need a three-value Position. Values
        /// are scaled and truncated, so 1.23456 and 1.23458 both give 12345, while 0.99999 and 1.0
        /// give 9999 and 10000.
        /// </summary>
        public string GetComparableStringRepresentation(bool ignoreColorAndMaterial = false)
        {
            var sb = new StringBuilder();
            sb.Append("{");

            sb.AppendFormat("n:{0}", Name);
            sb.Append(",");

            if (this.Name == "group")
            {
                sb.Append("objects:[");
                bool first = true;
                foreach (var obj in this.Objects)
                {
                    if (!first)
                    {
                        sb.Append(",");
                    }
                    first = false;
                    sb.Append(obj.GetComparableStringRepresentation(ignoreColorAndMaterial));
                }
                sb.Append("]");
            }
            else
            {
                sb.AppendFormat("{0}:[{1},{2},{3}]", "p", (int)(Position[0] * WEDocument.ComparePrecision), (int)(Position[1] * WEDocument.ComparePrecision), (int)(Position[2] * WEDocument.ComparePrecision));
                if (Rotation != null)
                {
                    sb.Append(",");
                    sb.AppendFormat("{0}:[{1},{2},{3}]", "r", (int)(Rotation[0] * WEDocument.ComparePrecision), (int)(Rotation[1] * WEDocument.ComparePrecision), (int)(Rotation[2] * WEDocument.ComparePrecision));
                }
                if (Scale != null)
                {
                    sb.Append(",");
                    sb.AppendFormat("{0}:[{1},{2},{3}]", "s", (int)(Scale[0] * WEDocument.ComparePrecision), (int)(Scale[1] * WEDocument.ComparePrecision), (int)(Scale[2] * WEDocument.ComparePrecision));
                }
                // With the flag set, colour and material are left out, so leaves differing only in
                // these get equal keys.
                if (!ignoreColorAndMaterial && Color != null)
                {
                    sb.Append(",");
                    sb.AppendFormat("{0}:[{1},{2},{3}]", "c", (int)(Color[0] * WEDocument.ComparePrecision), (int)(Color[1] * WEDocument.ComparePrecision), (int)(Color[2] * WEDocument.ComparePrecision));
                }
                if (!ignoreColorAndMaterial && !string.IsNullOrEmpty(Material))
                {
                    sb.Append(",");
                    sb.AppendFormat("m:{0}", Material);
                }
                sb.Append("}");
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Children are cloned recursively into a new list. Rotation, Scale and Color arrays are
        /// shared with the source, and so is Position unless an offset with three values is
        /// applied.
        /// </summary>
        public WEObject Clone(double[] offset = null)
        {
            var c = new WEObject();
            c.Name = this.Name;
            c.Position = offset == null || Position == null ? this.Position : new double[] { Position[0] + offset[0], Position[1] + offset[1], Position[2] + offset[2] };
            c.Rotation = this.Rotation;
            c.Scale = this.Scale;
            c.Color = this.Color;
            c.Material = this.Material;
            if (this.IsGroup)
            {
                c.Objects = new System.Collections.Generic.List<WEObject>(this.Objects.Count);
                foreach (var obj in this.Objects)
                {
                    c.Objects.Add(obj.Clone(offset));
                }
            }
            return c;
        }
    }
}
