// Part of the stand-in of the host program: the JSON model file of a part or assembly document, read by
// Documents.Open and written by Save. Lengths are in cm, angles in radians. An entity in another document is named
// by the occurrence it is seen through and its id there: { "occurrence": "Plate:1", "entity": "hole" }.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Inventor;
using Newtonsoft.Json.Linq;

namespace Host
{
    public static class ModelJson
    {
        public static V3 Vec(JToken json) => new V3((double)json[0], (double)json[1], (double)json[2]);

        public static JArray Vec(V3 v) => new JArray(Round(v.X), Round(v.Y), Round(v.Z));

        /// <summary>
        /// Coordinates are written to 12 decimals, so sums such as 0.1 + 0.2 read back as written.
        /// </summary>
        public static double Round(double value) => Math.Round(value, 12);

        public static bool Bool(JToken json, bool otherwise = false) => json == null ? otherwise : (bool)json;

        public static T Enum<T>(JToken json, T otherwise) => json == null ? otherwise : (T)System.Enum.Parse(typeof(T), (string)json);
    }

    public static class ModelFile
    {
        /// <summary>
        /// Reads the model file into a new document; the documents it refers to are opened through openReference.
        /// </summary>
        public static HostDocument Read(HostApplication application, string fullFileName, Func<string, HostDocument> openReference)
        {
            JObject json = JObject.Parse(File.ReadAllText(fullFileName));
            string type = (string)json["type"] ?? (Path.GetExtension(fullFileName).Equals(".iam", StringComparison.OrdinalIgnoreCase) ? "assembly" : "part");
            HostDocument document = type == "assembly" ? new HostAssemblyDocument(application, fullFileName)
                : type == "part" ? (HostDocument)new HostPartDocument(application, fullFileName)
                : throw new FormatException(string.Format("{0}: unknown document type '{1}'.", fullFileName, type));
            string folder = Path.GetDirectoryName(fullFileName);
            Func<string, HostDocumentDescriptor> reference = file =>
            {
                string path = Path.GetFullPath(Path.Combine(folder, file));
                HostDocument referenced = File.Exists(path) ? openReference(path) : null;
                if (referenced != null && !document.References.Contains(referenced))
                {
                    document.References.Add(referenced);
                }
                return new HostDocumentDescriptor(path, referenced);
            };

            document.DisplayName = (string)json["displayName"] ?? document.DisplayName;
            document.InternalName = (string)json["internalName"] ?? document.InternalName;
            document.ReadOnly = ModelJson.Bool(json["readOnly"]);
            document.SavedVersion.Major = (int?)json["savedVersion"] ?? application.SoftwareVersion.Major;
            document.PrivateStreams.AddRange(((JArray)json["privateStreams"] ?? new JArray()).Select(s => (string)s));
            foreach (JObject interest in Items(json, "interests"))
            {
                document.Interests.Add((string)interest["clientId"], (string)interest["name"],
                    ModelJson.Enum(interest["type"], DocumentInterestTypeEnum.kInterested));
            }
            ReadParameters(document, json);
            ReadBody(document, json);
            foreach (JObject point in Items(json, "workPoints"))
            {
                document.WorkPoints.Add(ModelJson.Vec(point["point"]), (string)point["name"]).AttributeSets.Load(point["attributeSets"]);
            }
            foreach (JObject axis in Items(json, "workAxes"))
            {
                document.WorkAxes.Add(ModelJson.Vec(axis["point"]), ModelJson.Vec(axis["axis"]), (string)axis["name"]).AttributeSets.Load(axis["attributeSets"]);
            }
            foreach (JObject feature in Items(json, "clientFeatures"))
            {
                ReadClientFeature(document, feature);
            }
            document.AttributeSets.Load(json["attributeSets"]);
            foreach (JObject table in Items(json, "parameterTables"))
            {
                document.Parameters.Tables.Items.Add(new HostParameterTable { FileName = (string)table["file"], Linked = ModelJson.Bool(table["linked"], true) });
            }
            foreach (JObject table in Items(json, "derivedParameterTables"))
            {
                document.Parameters.DerivedTables.Items.Add(new HostDerivedReference(reference((string)table["file"]), true));
            }
            if (document is HostPartDocument part)
            {
                part.ComponentDefinition.IsiPartFactory = ModelJson.Bool(json["iPartFactory"]);
                part.ComponentDefinition.IsiPartMember = ModelJson.Bool(json["iPartMember"]);
                foreach (JObject derived in Items(json, "derivedParts"))
                {
                    part.ComponentDefinition.References.DerivedParts.Items.Add(new HostDerivedReference(reference((string)derived["file"]), ModelJson.Bool(derived["linked"], true)));
                }
            }
            if (document is HostAssemblyDocument assembly)
            {
                ReadAssembly(assembly, json, reference);
            }
            return document;
        }

        private static IEnumerable<JObject> Items(JObject json, string name) => ((JArray)json[name] ?? new JArray()).Cast<JObject>();

        private static void ReadParameters(HostDocument document, JObject json)
        {
            foreach (var list in new[] { Tuple.Create("parameters", false), Tuple.Create("userParameters", true) })
            {
                foreach (JObject parameter in Items(json, list.Item1))
                {
                    var read = new HostParameter(document, (string)parameter["name"], (string)parameter["units"] ?? "mm", (string)parameter["expression"], (string)parameter["comment"])
                    {
                        IsKey = ModelJson.Bool(parameter["key"]),
                        Renamed = ModelJson.Bool(parameter["renamed"]),
                        IsUserParameter = list.Item2,
                    };
                    (list.Item2 ? document.Parameters.User.Items : document.Parameters.Model.Items).Add(read);
                }
            }
        }

        private static void ReadBody(HostDocument document, JObject json)
        {
            foreach (JObject edge in Items(json, "edges"))
            {
                var read = new HostEdge(document, (string)edge["id"], HostCurve.FromJson(edge), ModelJson.Bool(edge["reversed"]));
                read.AttributeSets.Load(edge["attributeSets"]);
                read.Start = VertexAt(document, read.Curve.Start);
                read.Stop = VertexAt(document, read.Curve.End);
                document.Edges.Add(read);
            }
            foreach (JObject face in Items(json, "faces"))
            {
                var read = new HostFace(document, document.Body, (string)face["id"], HostSurface.FromJson((JObject)face["surface"]),
                    ModelJson.Bool(face["reversed"]), face["pointOnFace"] != null ? ModelJson.Vec(face["pointOnFace"]) : (V3?)null);
                read.AttributeSets.Load(face["attributeSets"]);
                foreach (string edgeId in ((JArray)face["edges"] ?? new JArray()).Select(e => (string)e))
                {
                    HostEdge edge = document.Edges.FirstOrDefault(e => e.Id == edgeId)
                        ?? throw new FormatException(string.Format("{0}: face {1} names no edge '{2}'.", document.FullFileName, read.Id, edgeId));
                    read.edges.Add(edge);
                    edge.faces.Add(read);
                    foreach (HostVertex vertex in new[] { edge.Start, edge.Stop }.Where(v => !v.faces.Contains(read)))
                    {
                        vertex.faces.Add(read);
                    }
                }
                document.Faces.Add(read);
            }
        }

        private static HostVertex VertexAt(HostDocument document, V3 at)
        {
            HostVertex vertex = document.Vertices.FirstOrDefault(v => v.At.DistanceTo(at) < 1e-9);
            if (vertex == null)
            {
                vertex = new HostVertex(document, at);
                document.Vertices.Add(vertex);
            }
            return vertex;
        }

        private static void ReadClientFeature(HostDocument document, JObject json)
        {
            var definition = (HostClientFeatureDefinition)document.ClientFeatures.CreateDefinition((string)json["name"]);
            definition.IsCustomSolved = ModelJson.Bool(json["customSolved"]);
            HostClientFeature feature = document.ClientFeatures.Add(definition, (string)json["clientId"], (string)json["id"]);
            feature.Suppressed = ModelJson.Bool(json["suppressed"]);
            feature.AttributeSets.Load(json["attributeSets"]);
            foreach (JObject graphicsJson in Items(json, "graphics"))
            {
                var graphics = (HostClientGraphics)definition.Graphics.Add((string)graphicsJson["clientId"]);
                graphics.Selectable = (GraphicsSelectabilityEnum)((int?)graphicsJson["selectable"] ?? 0);
                foreach (JObject nodeJson in Items(graphicsJson, "nodes"))
                {
                    var node = (HostGraphicsNode)graphics.AddNode((int)nodeJson["id"]);
                    node.Selectable = ModelJson.Bool(nodeJson["selectable"], true);
                    node.ExcludedFromViewAll = ModelJson.Bool(nodeJson["excludedFromViewAll"]);
                    foreach (JObject surfaceJson in Items(nodeJson, "surfaces"))
                    {
                        var surface = (HostSurfaceGraphics)node.AddSurfaceGraphics(HostBody.FromJson((JObject)surfaceJson["body"]));
                        surface.Color = HostColors.FromJson(surfaceJson["color"]);
                        surface.BurnThrough = ModelJson.Bool(surfaceJson["burnThrough"]);
                        ReadBehavior(surfaceJson["transform"], surface.SetTransformBehavior);
                    }
                    foreach (JObject textJson in Items(nodeJson, "texts"))
                    {
                        var text = (HostTextGraphics)node.AddTextGraphics();
                        text.Text = (string)textJson["text"];
                        text.FontSize = (double?)textJson["fontSize"] ?? 10;
                        text.Bold = ModelJson.Bool(textJson["bold"]);
                        text.HorizontalAlignment = ModelJson.Enum(textJson["horizontal"], HorizontalTextAlignmentEnum.kAlignTextLeft);
                        text.VerticalAlignment = ModelJson.Enum(textJson["vertical"], VerticalTextAlignmentEnum.kAlignTextTop);
                        text.Anchor = textJson["anchor"] != null ? new HostPoint(ModelJson.Vec(textJson["anchor"])) : null;
                        text.BurnThrough = ModelJson.Bool(textJson["burnThrough"]);
                        HostColor color = HostColors.FromJson(textJson["color"]);
                        if (color != null)
                        {
                            text.PutTextColor(color.Red, color.Green, color.Blue);
                        }
                        ReadBehavior(textJson["transform"], text.SetTransformBehavior);
                    }
                }
            }
        }

        private static void ReadBehavior(JToken json, Action<Point, DisplayTransformBehaviorEnum, object> set)
        {
            if (json != null)
            {
                set(new HostPoint(ModelJson.Vec(json["anchor"])), ModelJson.Enum(json["behavior"], DisplayTransformBehaviorEnum.kFrontFacing),
                    json["pixelScale"] != null ? (object)(double)json["pixelScale"] : null);
            }
        }

        private static void ReadAssembly(HostAssemblyDocument assembly, JObject json, Func<string, HostDocumentDescriptor> reference)
        {
            HostAssemblyComponentDefinition definition = assembly.ComponentDefinition;
            definition.IsiAssemblyFactory = ModelJson.Bool(json["iAssemblyFactory"]);
            definition.IsiAssemblyMember = ModelJson.Bool(json["iAssemblyMember"]);
            foreach (JObject occurrenceJson in Items(json, "occurrences"))
            {
                HostMatrix placement = occurrenceJson["transform"] != null ? new HostMatrix(occurrenceJson["transform"].Select(v => (double)v).ToArray())
                    : occurrenceJson["translation"] != null ? HostMatrix.Translation(ModelJson.Vec(occurrenceJson["translation"]))
                    : new HostMatrix();
                var occurrence = new HostComponentOccurrence(assembly, (string)occurrenceJson["name"], reference((string)occurrenceJson["file"]), placement)
                {
                    Grounded = ModelJson.Bool(occurrenceJson["grounded"]),
                    Suppressed = ModelJson.Bool(occurrenceJson["suppressed"]),
                    IsiPartMember = ModelJson.Bool(occurrenceJson["iPartMember"]),
                    IsiAssemblyMember = ModelJson.Bool(occurrenceJson["iAssemblyMember"]),
                    IsAssociativelyImported = ModelJson.Bool(occurrenceJson["associativelyImported"]),
                };
                occurrence.AttributeSets.Load(occurrenceJson["attributeSets"]);
                definition.Occurrence.Items.Add(occurrence);
            }
            foreach (JObject proxyJson in Items(json, "proxyAttributeSets"))
            {
                ((HostProxy)Entity(assembly, proxyJson)).AttributeSets.Load(proxyJson["attributeSets"]);
            }
            foreach (JObject jointJson in Items(json, "joints"))
            {
                var jointDefinition = new HostAssemblyJointDefinition(assembly, ModelJson.Enum(jointJson["type"], AssemblyJointTypeEnum.kRigidJointType))
                {
                    OriginOne = Intent(assembly, (JObject)jointJson["originOne"]),
                    OriginTwo = Intent(assembly, (JObject)jointJson["originTwo"]),
                    AlignmentOne = jointJson["alignmentOne"] != null ? Entity(assembly, (JObject)jointJson["alignmentOne"]) : null,
                    AlignmentTwo = jointJson["alignmentTwo"] != null ? Entity(assembly, (JObject)jointJson["alignmentTwo"]) : null,
                    FlipAlignmentDirection = ModelJson.Bool(jointJson["flipAlignment"]),
                    FlipOriginDirection = ModelJson.Bool(jointJson["flipOrigin"]),
                    GapParameter = Parameter(assembly, jointJson["gap"]),
                    AngularPositionParameter = Parameter(assembly, jointJson["angularPosition"]),
                    AngularPositionStartLimitParameter = Parameter(assembly, jointJson["angularPositionStartLimit"]),
                    AngularPositionEndLimitParameter = Parameter(assembly, jointJson["angularPositionEndLimit"]),
                    LinearPositionParameter = Parameter(assembly, jointJson["linearPosition"]),
                    LinearPositionStartLimitParameter = Parameter(assembly, jointJson["linearPositionStartLimit"]),
                    LinearPositionEndLimitParameter = Parameter(assembly, jointJson["linearPositionEndLimit"]),
                };
                ReadOrigin(assembly, (JObject)jointJson["originOneDefinition"], jointDefinition.One);
                ReadOrigin(assembly, (JObject)jointJson["originTwoDefinition"], jointDefinition.Two);
                var joint = new HostAssemblyJoint(assembly, (string)jointJson["name"], jointDefinition)
                {
                    Locked = ModelJson.Bool(jointJson["locked"]),
                    Protected = ModelJson.Bool(jointJson["protected"]),
                    HealthStatus = ModelJson.Enum(jointJson["health"], HealthStatusEnum.kUpToDateHealth),
                };
                joint.AttributeSets.Load(jointJson["attributeSets"]);
                definition.AssemblyJoints.Add(joint);
            }
        }

        private static void ReadOrigin(HostAssemblyDocument assembly, JObject json, HostJointOrigin origin)
        {
            if (json == null)
            {
                return;
            }
            origin.DefinitionType = (int?)json["type"] ?? origin.DefinitionType;
            if (json["faces"] != null)
            {
                origin.ReferencedFaces = new HostObjectCollection(json["faces"].Select(f => Entity(assembly, (JObject)f)).ToArray());
            }
            origin.XOffset = Parameter(assembly, json["xOffset"]);
            origin.YOffset = Parameter(assembly, json["yOffset"]);
            origin.XOffsetReferencedGeometry = json["xOffsetGeometry"] != null ? Entity(assembly, (JObject)json["xOffsetGeometry"]) : null;
            origin.YOffsetReferencedGeometry = json["yOffsetGeometry"] != null ? Entity(assembly, (JObject)json["yOffsetGeometry"]) : null;
        }

        private static HostParameter Parameter(HostDocument document, JToken name) =>
            name == null ? null : document.FindParameter((string)name) ?? throw new FormatException(string.Format("{0}: no parameter '{1}'.", document.FullFileName, name));

        /// <summary>
        /// { "occurrence": name, "entity": id } is the entity's proxy in that occurrence; { "entity": id } an entity of
        /// the document itself.
        /// </summary>
        private static object Entity(HostAssemblyDocument assembly, JObject json)
        {
            string id = (string)json["entity"];
            string occurrenceName = (string)json["occurrence"];
            if (occurrenceName == null)
            {
                return assembly.FindEntity(id) ?? throw new FormatException(string.Format("{0}: no entity '{1}'.", assembly.FullFileName, id));
            }
            var occurrence = (HostComponentOccurrence)assembly.ComponentDefinition.Occurrence.get_ItemByName(occurrenceName);
            object native = occurrence.Document?.FindEntity(id) ?? throw new FormatException(string.Format("{0}: no entity '{1}' in {2}.", assembly.FullFileName, id, occurrenceName));
            return occurrence.Proxy(native);
        }

        private static GeometryIntent Intent(HostAssemblyDocument assembly, JObject json)
        {
            if (json == null)
            {
                return null;
            }
            object intent = json["intent"] != null ? (object)ModelJson.Enum(json["intent"], PointIntentEnum.kCenterPointIntent)
                : json["point"] != null ? new HostPoint(ModelJson.Vec(json["point"])) : null;
            return new HostGeometryIntent(Entity(assembly, json), intent);
        }

        /// <summary>
        /// The document as a model file to be written at fullFileName; references are written relative to its folder.
        /// </summary>
        public static JObject Write(HostDocument document, string fullFileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fullFileName));
            Func<HostDocumentDescriptor, string> relative = descriptor => Relative(folder, descriptor.Document?.FullFileName ?? descriptor.FullFileName);
            var json = new JObject
            {
                ["type"] = document is HostAssemblyDocument ? "assembly" : "part",
                ["displayName"] = document.DisplayName,
                ["internalName"] = document.InternalName,
                ["savedVersion"] = document.Application.SoftwareVersion.Major,
            };
            if (document.ReadOnly)
            {
                json["readOnly"] = true;
            }
            Add(json, "privateStreams", document.PrivateStreams.Select(s => (JToken)s));
            Add(json, "interests", document.Interests.Items.Select(i => new JObject { ["clientId"] = i.ClientId, ["name"] = i.Name, ["type"] = i.InterestType.ToString() }));
            Add(json, "parameters", document.Parameters.Model.Items.Select(p => p.ToJson()));
            Add(json, "userParameters", document.Parameters.User.Items.Select(p => p.ToJson()));
            Add(json, "parameterTables", document.Parameters.Tables.Items.Select(t => new JObject { ["file"] = t.FileName, ["linked"] = t.Linked }));
            Add(json, "derivedParameterTables", document.Parameters.DerivedTables.Items.Select(t => new JObject { ["file"] = relative(t.Descriptor) }));
            Add(json, "edges", document.Edges.Select(e => WithSets(Merge(new JObject { ["id"] = e.Id }, e.Curve.ToJson(), e.IsParamReversed ? new JObject { ["reversed"] = true } : null), e.AttributeSets)));
            Add(json, "faces", document.Faces.Select(f => WithSets(Merge(new JObject
            {
                ["id"] = f.Id, ["surface"] = f.Surface.ToJson(), ["edges"] = new JArray(f.FaceEdges.Select(e => e.Id)),
            }, f.IsParamReversed ? new JObject { ["reversed"] = true } : null), f.AttributeSets)));
            Add(json, "workPoints", document.WorkPoints.Points.Select(p => WithSets(new JObject { ["name"] = p.Name, ["point"] = ModelJson.Vec(p.At) }, p.AttributeSets)));
            Add(json, "workAxes", document.WorkAxes.Axes.Select(a => WithSets(new JObject
            {
                ["name"] = a.Name, ["point"] = ModelJson.Vec(a.AxisLine.Root), ["axis"] = ModelJson.Vec(a.AxisLine.Dir),
            }, a.AttributeSets)));
            Add(json, "clientFeatures", document.ClientFeatures.Features.Select(WriteClientFeature));
            if (document.AttributeSets.Count > 0)
            {
                json["attributeSets"] = document.AttributeSets.ToJson();
            }
            if (document is HostPartDocument part)
            {
                if (part.ComponentDefinition.IsiPartFactory)
                {
                    json["iPartFactory"] = true;
                }
                if (part.ComponentDefinition.IsiPartMember)
                {
                    json["iPartMember"] = true;
                }
                Add(json, "derivedParts", part.ComponentDefinition.References.DerivedParts.Items.Select(d => new JObject { ["file"] = relative(d.Descriptor), ["linked"] = d.LinkedToFile }));
            }
            if (document is HostAssemblyDocument assembly)
            {
                WriteAssembly(assembly, json, relative);
            }
            return json;
        }

        /// <summary>
        /// Indented JSON with each list of numbers (a point, a matrix) on one line; string values are left as they are.
        /// </summary>
        public static string Format(JObject json) =>
            System.Text.RegularExpressions.Regex.Replace(json.ToString(), @"""(?:[^""\\]|\\.)*""|\[\s*(-?[\d.eE+-]+(?:,\s*-?[\d.eE+-]+)*)\s*\]",
                m => !m.Groups[1].Success ? m.Value : "[" + string.Join(", ", m.Groups[1].Value.Split(',').Select(v => v.Trim())) + "]") + Environment.NewLine;

        private static void WriteAssembly(HostAssemblyDocument assembly, JObject json, Func<HostDocumentDescriptor, string> relative)
        {
            HostAssemblyComponentDefinition definition = assembly.ComponentDefinition;
            if (definition.IsiAssemblyFactory)
            {
                json["iAssemblyFactory"] = true;
            }
            if (definition.IsiAssemblyMember)
            {
                json["iAssemblyMember"] = true;
            }
            Add(json, "occurrences", definition.Occurrence.Items.Select(o => WithSets(new JObject
            {
                ["name"] = o.Name, ["file"] = relative(o.Descriptor), ["transform"] = new JArray(o.Placement.ToArray().Select(ModelJson.Round)),
                ["grounded"] = o.Grounded, ["suppressed"] = o.Suppressed,
                ["iPartMember"] = o.IsiPartMember, ["iAssemblyMember"] = o.IsiAssemblyMember, ["associativelyImported"] = o.IsAssociativelyImported,
            }, o.AttributeSets)));
            Add(json, "proxyAttributeSets", definition.Occurrence.Items.SelectMany(o => o.Proxies)
                .Where(p => p.AttributeSets.Count > 0 && p.Occurrence.Document?.IdOf(p.Native) != null)
                .Select(p => Merge(Reference(p), new JObject { ["attributeSets"] = p.AttributeSets.ToJson() })));
            Add(json, "joints", definition.AssemblyJoints.Items.Select(j => WithSets(WriteJoint(j), j.AttributeSets)));
        }

        private static JObject WriteJoint(HostAssemblyJoint joint)
        {
            HostAssemblyJointDefinition d = joint.JointDefinition;
            var json = new JObject
            {
                ["name"] = joint.Name, ["type"] = d.JointType.ToString(),
                ["originOne"] = WriteIntent(d.OriginOne), ["originTwo"] = WriteIntent(d.OriginTwo),
                ["flipAlignment"] = d.FlipAlignmentDirection, ["flipOrigin"] = d.FlipOriginDirection,
                ["locked"] = joint.Locked, ["protected"] = joint.Protected, ["health"] = joint.HealthStatus.ToString(),
            };
            SetIf(json, "alignmentOne", d.AlignmentOne == null ? null : Reference(d.AlignmentOne));
            SetIf(json, "alignmentTwo", d.AlignmentTwo == null ? null : Reference(d.AlignmentTwo));
            SetIf(json, "gap", d.GapParameter?.Name);
            SetIf(json, "angularPosition", d.AngularPositionParameter?.Name);
            SetIf(json, "angularPositionStartLimit", d.AngularPositionStartLimitParameter?.Name);
            SetIf(json, "angularPositionEndLimit", d.AngularPositionEndLimitParameter?.Name);
            SetIf(json, "linearPosition", d.LinearPositionParameter?.Name);
            SetIf(json, "linearPositionStartLimit", d.LinearPositionStartLimitParameter?.Name);
            SetIf(json, "linearPositionEndLimit", d.LinearPositionEndLimitParameter?.Name);
            SetIf(json, "originOneDefinition", WriteOrigin(d.One));
            SetIf(json, "originTwoDefinition", WriteOrigin(d.Two));
            return json;
        }

        private static JObject WriteOrigin(HostJointOrigin origin)
        {
            if (origin.DefinitionType == 106497)
            {
                return null;
            }
            var json = new JObject { ["type"] = origin.DefinitionType };
            if (origin.ReferencedFaces != null)
            {
                json["faces"] = new JArray(origin.ReferencedFaces.Cast<object>().Select(Reference));
            }
            SetIf(json, "xOffset", origin.XOffset?.Name);
            SetIf(json, "yOffset", origin.YOffset?.Name);
            SetIf(json, "xOffsetGeometry", origin.XOffsetReferencedGeometry == null ? null : Reference(origin.XOffsetReferencedGeometry));
            SetIf(json, "yOffsetGeometry", origin.YOffsetReferencedGeometry == null ? null : Reference(origin.YOffsetReferencedGeometry));
            return json;
        }

        private static JObject WriteIntent(GeometryIntent intent)
        {
            if (intent == null)
            {
                return null;
            }
            JObject json = Reference(intent.Geometry);
            if (intent.Intent is PointIntentEnum pointIntent)
            {
                json["intent"] = pointIntent.ToString();
            }
            else if (intent.Intent is Point point)
            {
                json["point"] = ModelJson.Vec(HostPoint.Of(point));
            }
            return json;
        }

        private static JObject Reference(object entity)
        {
            if (entity is HostProxy proxy)
            {
                return new JObject { ["occurrence"] = proxy.Occurrence.Name, ["entity"] = proxy.Occurrence.Document.IdOf(proxy.Native) };
            }
            var asJoint = entity as HostAssemblyJoint;
            return new JObject { ["entity"] = asJoint?.Name ?? (entity as HostComponentOccurrence)?.Name ?? IdOfOwn(entity) };
        }

        private static string IdOfOwn(object entity) =>
            (entity as HostFace)?.Id ?? (entity as HostEdge)?.Id ?? (entity as HostClientFeature)?.Id ?? (entity as HostWorkPoint)?.Name ?? (entity as HostWorkAxis)?.Name;

        private static JObject WriteClientFeature(HostClientFeature feature)
        {
            var json = new JObject { ["id"] = feature.Id, ["name"] = feature.Name, ["clientId"] = feature.ClientId };
            if (feature.Suppressed)
            {
                json["suppressed"] = true;
            }
            if (feature.FeatureDefinition.IsCustomSolved)
            {
                json["customSolved"] = true;
            }
            WithSets(json, feature.AttributeSets);
            Add(json, "graphics", feature.FeatureDefinition.Graphics.Graphics.Select(g => new JObject
            {
                ["clientId"] = g.ClientId,
                ["selectable"] = (int)g.Selectable,
                ["nodes"] = new JArray(g.Nodes.Select(n => new JObject
                {
                    ["id"] = n.Id, ["selectable"] = n.Selectable, ["excludedFromViewAll"] = n.ExcludedFromViewAll,
                    ["surfaces"] = new JArray(n.Surfaces.Select(s => WithBehavior(new JObject
                    {
                        ["body"] = s.Body.ToJson(), ["color"] = HostColors.ToJson(s.Color), ["burnThrough"] = s.BurnThrough,
                    }, s.TransformBehavior))),
                    ["texts"] = new JArray(n.Texts.Select(t => WithBehavior(new JObject
                    {
                        ["text"] = t.Text, ["fontSize"] = t.FontSize, ["bold"] = t.Bold,
                        ["horizontal"] = t.HorizontalAlignment.ToString(), ["vertical"] = t.VerticalAlignment.ToString(),
                        ["anchor"] = t.Anchor == null ? null : ModelJson.Vec(HostPoint.Of(t.Anchor)), ["color"] = HostColors.ToJson(t.TextColor),
                        ["burnThrough"] = t.BurnThrough,
                    }, t.TransformBehavior))),
                })),
            }));
            return json;
        }

        private static JObject WithBehavior(JObject json, HostTransformBehavior behavior)
        {
            if (behavior != null)
            {
                json["transform"] = new JObject { ["anchor"] = ModelJson.Vec(behavior.Anchor), ["behavior"] = behavior.Behavior.ToString(), ["pixelScale"] = behavior.PixelScale };
            }
            return json;
        }

        private static JObject WithSets(JObject json, HostAttributeSets sets)
        {
            if (sets.Count > 0)
            {
                json["attributeSets"] = sets.ToJson();
            }
            return json;
        }

        private static JObject Merge(params JObject[] parts)
        {
            var json = new JObject();
            foreach (JObject part in parts.Where(p => p != null))
            {
                foreach (JProperty property in part.Properties())
                {
                    json[property.Name] = property.Value;
                }
            }
            return json;
        }

        private static void Add(JObject json, string name, IEnumerable<JToken> items)
        {
            var array = new JArray(items);
            if (array.Count > 0)
            {
                json[name] = array;
            }
        }

        private static void SetIf(JObject json, string name, object value)
        {
            if (value != null)
            {
                json[name] = value as JToken ?? JToken.FromObject(value);
            }
        }

        private static string Relative(string folder, string path)
        {
            string full = Path.GetFullPath(path);
            string prefix = folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(prefix, StringComparison.Ordinal) ? full.Substring(prefix.Length) : full;
        }
    }
}
