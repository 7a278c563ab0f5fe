// Part of the stand-in of the host program: transient B-rep. There is no solid kernel: a body records the primitive
// it was made as (a cylinder or cone between two centres, a sphere) and the booleans applied to it, so client
// graphics built from it can be shown and saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public class HostBody : SurfaceBody
    {
        public string Kind { get; set; }

        public V3 Bottom { get; set; }

        public V3 Top { get; set; }

        public double MajorRadius { get; set; }

        public double MinorRadius { get; set; }

        public double TopMajorRadius { get; set; }

        public V3 Center { get; set; }

        public double Radius { get; set; }

        /// <summary>
        /// The booleans applied to this body, in order: each with its tool body.
        /// </summary>
        public List<Tuple<BooleanTypeEnum, HostBody>> Booleans { get; } = new List<Tuple<BooleanTypeEnum, HostBody>>();

        /// <summary>
        /// A transient body has no parent.
        /// </summary>
        public object Parent => null;

        public string Describe()
        {
            string shape = Kind == "sphere"
                ? string.Format(CultureInfo.InvariantCulture, "sphere at {0} r {1:0.####}", Center, Radius)
                : string.Format(CultureInfo.InvariantCulture, "cone {0} to {1} r {2:0.####} to {3:0.####}", Bottom, Top, MajorRadius, TopMajorRadius);
            foreach (var boolean in Booleans)
            {
                string operation = boolean.Item1 == BooleanTypeEnum.kBooleanTypeDifference ? "minus"
                    : boolean.Item1 == BooleanTypeEnum.kBooleanTypeUnion ? "plus" : "intersected with";
                shape += string.Format(" {0} ({1})", operation, boolean.Item2.Describe());
            }
            return shape;
        }

        public JObject ToJson()
        {
            var json = Kind == "sphere"
                ? new JObject { ["type"] = "sphere", ["center"] = ModelJson.Vec(Center), ["radius"] = Radius }
                : new JObject
                {
                    ["type"] = "cylinderCone", ["bottom"] = ModelJson.Vec(Bottom), ["top"] = ModelJson.Vec(Top),
                    ["majorRadius"] = MajorRadius, ["minorRadius"] = MinorRadius, ["topMajorRadius"] = TopMajorRadius,
                };
            if (Booleans.Count > 0)
            {
                json["booleans"] = new JArray(Booleans.Select(b => new JObject { ["type"] = b.Item1.ToString(), ["tool"] = b.Item2.ToJson() }));
            }
            return json;
        }

        public static HostBody FromJson(JObject json)
        {
            var body = (string)json["type"] == "sphere"
                ? new HostBody { Kind = "sphere", Center = ModelJson.Vec(json["center"]), Radius = (double)json["radius"] }
                : new HostBody
                {
                    Kind = "cylinderCone", Bottom = ModelJson.Vec(json["bottom"]), Top = ModelJson.Vec(json["top"]),
                    MajorRadius = (double)json["majorRadius"], MinorRadius = (double)json["minorRadius"], TopMajorRadius = (double)json["topMajorRadius"],
                };
            foreach (JObject boolean in (JArray)json["booleans"] ?? new JArray())
            {
                body.Booleans.Add(Tuple.Create((BooleanTypeEnum)Enum.Parse(typeof(BooleanTypeEnum), (string)boolean["type"]), FromJson((JObject)boolean["tool"])));
            }
            return body;
        }
    }

    public class HostTransientBRep : TransientBRep
    {
        /// <summary>
        /// A cylinder or cone from the bottom centre (radius MajorRadius) to the top centre (radius TopMajorRadius).
        /// </summary>
        public SurfaceBody CreateSolidCylinderCone(Point BottomCenter, Point TopCenter, double MajorRadius, double MinorRadius, double TopMajorRadius)
        {
            if (HostPoint.Of(BottomCenter).DistanceTo(HostPoint.Of(TopCenter)) < 1e-12)
            {
                throw new ArgumentException("The two centres of a cylinder or cone must differ.");
            }
            return new HostBody
            {
                Kind = "cylinderCone", Bottom = HostPoint.Of(BottomCenter), Top = HostPoint.Of(TopCenter),
                MajorRadius = MajorRadius, MinorRadius = MinorRadius, TopMajorRadius = TopMajorRadius,
            };
        }

        public SurfaceBody CreateSolidSphere(Point Center, double Radius) => new HostBody { Kind = "sphere", Center = HostPoint.Of(Center), Radius = Radius };

        /// <summary>
        /// The blank body takes the result: here the boolean is recorded on it.
        /// </summary>
        public void DoBoolean(SurfaceBody BlankBody, SurfaceBody ToolBody, BooleanTypeEnum BooleanType) =>
            ((HostBody)BlankBody).Booleans.Add(Tuple.Create(BooleanType, (HostBody)ToolBody));
    }
}
