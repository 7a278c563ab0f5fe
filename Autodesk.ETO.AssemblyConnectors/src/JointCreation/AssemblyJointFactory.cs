/*
 * Rebuilds an Inventor assembly joint from a CapturedJoint made of two HalfJoint entries. For each
 * half, stored persistent identifiers are looked up against a component occurrence and turned into
 * geometry proxies. From these come an origin geometry intent, plus an optional pair of faces,
 * origin offsets and an alignment entity. CreateJoint gathers these for index 0 and 1, fills an
 * AssemblyJointDefinition and adds it to the joints collection. Intents are created through
 * whichever component definition the factory was built with, so a factory holding neither gets
 * only null intents and CreateJoint then adds nothing. Face collections come from
 * InventorServerGlobal.InventorServer, which must be set first.
 */
namespace Autodesk.ETO.AssemblyConnectors.JointCreation
{
    using System;
    using System.Collections.Generic;
    using Autodesk.ETO.AssemblyConnectors.Connectors;
    using Autodesk.ETO.AssemblyConnectors.ConnectorStorage;
    using Autodesk.ETO.AssemblyConnectors.Geometry;
    using Autodesk.ETO.AssemblyConnectors.Properties;
    using Inventor;
    using Document = Inventor.Document;

    public class AssemblyJointFactory
    {
        /// <summary>
        /// The typed constructors set at most one of these two fields. Both stay null for the
        /// parameterless constructor or a null document, and CreateGeometryIntent then yields null.
        /// </summary>
        private readonly AssemblyComponentDefinition assemblyCompDef;
        private readonly PartComponentDefinition partCompDef;

        public AssemblyJointFactory(AssemblyDocument assemblyDocument)
        {
            if (assemblyDocument != null)
            {
                this.assemblyCompDef = assemblyDocument.ComponentDefinition;
            }
        }

        public AssemblyJointFactory(PartDocument partDocument)
        {
            if (partDocument != null)
            {
                this.partCompDef = partDocument.ComponentDefinition;
            }
        }

        /// <summary>
        /// Leaves both definitions null. Lookups such as GetOriginEntities, GetAlignmentEntity and
        /// GetOriginOffsets still work, but CreateOriginIntent always returns null.
        /// </summary>
        public AssemblyJointFactory()
        {
        }

        /// <summary>
        /// Assembly is tested before part; a null document or any other kind, such as a drawing,
        /// gives null rather than a factory.
        /// </summary>
        public static AssemblyJointFactory Create(Document document)
        {
            AssemblyDocument assemblyDocument = document as AssemblyDocument;
            if(assemblyDocument != null)
            {
                return new AssemblyJointFactory(assemblyDocument);
            }

            PartDocument partDocument = document as PartDocument;
            if (partDocument != null)
            {
                return new AssemblyJointFactory(partDocument);
            }

            return null;
        }

        /// <summary>
        /// Returns one or two proxies: main topology first, then sub topology when it resolves. An
        /// unresolved main entity gives null before the point snap is checked, so only a resolved
        /// origin with an invalid snap throws. A resolved entity whose proxy is null also throws,
        /// while an unresolved sub topology is simply left out.
        /// </summary>
        public ICollection<object> GetOriginEntities(ComponentOccurrenceOrDocument occurrenceOrDocument, HalfJoint halfJoint)
        {
            List<object> entityTraces = new List<object>(2);
            OriginDefinition originDefinition = halfJoint.OriginDefinition;
            var entity = originDefinition.MainTopology.GetEntity(occurrenceOrDocument);

            if (entity == null)
            {
                return null;
            }

            if (!originDefinition.PointSnap.IsValid)
            {
                throw new InvalidOperationException(Resources.InvalidConnectorOriginPoint);
            }

            var proxy = entity.CreateGeometryProxy();
            if (proxy == null)
            {
                throw new InvalidOperationException(Resources.OriginEntityNotFound);
            }

            entityTraces.Add(proxy);

            if (originDefinition.SubTopology != null)
            {
                var secondaryEntity = originDefinition.SubTopology.GetEntity(occurrenceOrDocument);

                if (secondaryEntity != null)
                {
                    var secondaryProxy = secondaryEntity.CreateGeometryProxy();
                    if (secondaryProxy == null)
                    {
                        throw new InvalidOperationException(Resources.SecondaryOriginEntityNotFound);
                    }

                    entityTraces.Add(secondaryProxy);
                }
            }

            return entityTraces;
        }

        /// <summary>
        /// Null means there is no alignment identifier, or one that no longer resolves; only a
        /// resolved entity without a proxy throws.
        /// </summary>
        public object GetAlignmentEntity(ComponentOccurrenceOrDocument occurrenceOrDoc, HalfJoint halfJoint)
        {
            PersistentIdentifier alignmentEntity = halfJoint.AlignmentEntity;
            if (alignmentEntity != null)
            {
                var entity = alignmentEntity.GetEntity(occurrenceOrDoc);
                if (entity != null)
                {
                    var proxy = entity.CreateGeometryProxy();
                    if (proxy == null)
                    {
                        throw new InvalidOperationException(Resources.AlignmentEntityNotFound);
                    }

                    return proxy;
                }
            }

            return null;
        }

        /// <summary>
        /// Faces are only looked up for a between-two-faces origin; every other origin type returns
        /// null without touching the identifiers.
        /// </summary>
        public FaceCollection GetTwoFacesForOrigin(ComponentOccurrenceOrDocument occurrenceOrDoc, HalfJoint halfJoint)
        {
            if (halfJoint.OriginDefinition.DefinitionType == AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType)
            {
                return this.GetTwoFaces(occurrenceOrDoc, halfJoint.OriginDefinition.ReferencedFaces);
            }

            return null;
        }

        /// <summary>
        /// Returns null without adding anything unless both halves produce an origin intent and,
        /// for an origin between two faces, both faces. The occurrences array must hold at least
        /// two entries, and HalfJoints must hold two, indexed the same way.
        /// </summary>
        public AssemblyJoint CreateJoint(AssemblyJoints joints, ComponentOccurrence[] occurrences, CapturedJoint capturedJoint)
        {
            // Each array holds one slot per half, index 0 for the first occurrence and 1 for the
            // second, and the later loops read them in that same order.
            AssemblyJoint newJoint = null;
            var originTypes = new AssemblyJointOriginDefinitionType[2];
            GeometryIntent[] originIntents = new GeometryIntent[2];
            FaceCollection[] secondaryFaces= new FaceCollection[2];
            var occurrencesOrDocument = new ComponentOccurrenceOrDocument[2];
            var hasMainIntents = new bool[2];
            for (int index = 0; index < 2; index++)
            {
                occurrencesOrDocument[index] = new ComponentOccurrenceOrDocument(occurrences[index]);
                originTypes[index] = capturedJoint.HalfJoints[index].OriginDefinition.DefinitionType;
                
                originIntents[index] = this.CreateOriginIntent(occurrencesOrDocument[index], capturedJoint.HalfJoints[index]);
                hasMainIntents[index] = originIntents[index] != null;
                // For a between-two-faces half, the &= keeps the flag false unless the intent and
                // both faces were found. For example, half 1 with a valid intent but one
                // unresolved face ends with hasMainIntents[1] false.
                if (originTypes[index] == AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType)
                {
                    secondaryFaces[index] = this.GetTwoFaces(occurrencesOrDocument[index], capturedJoint.HalfJoints[index].OriginDefinition.ReferencedFaces);
                    hasMainIntents[index] &= secondaryFaces[index] != null;
                }
            }

            if (hasMainIntents[0] && hasMainIntents[1])
            {
                AssemblyJointDefinition definition;
                bool isAlreadySet = false;
                if (originIntents[0] != null && originIntents[1] != null)
                {
                    // Here a seperate overload for creating an assembly joint definition would be  necessary
                    definition = joints.CreateAssemblyJointDefinition(capturedJoint.JointType, originIntents[0], originIntents[1]);
                    isAlreadySet = true;
                }
                else
                {
                    definition = joints.CreateAssemblyJointDefinition(capturedJoint.JointType, null, null);
                }

                // The dynamic view defers binding of the SetOriginOne and SetOriginTwo calls to
                // run time, so a member missing on the definition object fails only when that call
                // is reached.
                dynamic dynamicJointDefinition = definition;
                if (!isAlreadySet)
                {
                    for (int index = 0; index < 2; index++)
                    {
                        if (index == 0)
                        {
                            definition.OriginOne = originIntents[0];
                        }
                        else
                        {
                            definition.OriginTwo = originIntents[1];
                        }
                    }
                }
                
                // Between-two-faces is applied after both origins are set, passing the face pair
                // gathered earlier for that half.
                for (int index = 0; index < 2; index++)
                {
                    if (originTypes[index] == AssemblyJointOriginDefinitionType.BetweenTwoFacesOriginDefinitionType)
                    {
                        if (index == 0)
                        {
                            dynamicJointDefinition.SetOriginOneAsBetweenTwoFaces(secondaryFaces[index]);
                        }
                        else
                        {
                            dynamicJointDefinition.SetOriginTwoAsBetweenTwoFaces(secondaryFaces[index]);
                        }
                    }
                }

                // Offsets, flips, alignments and gap are all set on the definition before Add is
                // called.
                this.ApplyOriginOffsets(capturedJoint, occurrencesOrDocument, dynamicJointDefinition);
                definition.FlipAlignmentDirection = capturedJoint.FlipAlignmentDirection;
                definition.FlipOriginDirection = capturedJoint.FlipOriginDirection;
                this.ApplyAlignments(capturedJoint, occurrencesOrDocument, definition);
                if (capturedJoint.GapParameter != null)
                {
                    // The gap is passed as the parameter's expression text; without a captured gap
                    // parameter the definition's gap is left untouched.
                    definition.Gap = capturedJoint.GapParameter.Expression;
                }

                newJoint = joints.Add(definition);
                
                // The name is applied after creating because it's more reliable
                new AssemblyJointUtilities(joints).EnsureJointName(newJoint, capturedJoint.Name);            

                // Lock and protection are not assigned on a rigid joint, so that case is skipped.
                if (definition.JointType != AssemblyJointTypeEnum.kRigidJointType)
                {
                    // Each property is written only when it differs from the captured value.
                    if (newJoint.Locked != capturedJoint.Locked)
                    {
                        newJoint.Locked = capturedJoint.Locked;
                    }

                    if (newJoint.Protected != capturedJoint.Protected)
                    {
                        newJoint.Protected = capturedJoint.Protected;
                    }
                }
            }

            return newJoint;
        }

        /// <summary>
        /// Returns null when a sub topology exists but no longer resolves, when the main topology
        /// does not resolve, or when the point snap is invalid. Otherwise the cases are tried in
        /// order. A face with no sub entity gets an intent from the snap's point intent. A sub
        /// entity that is an edge gets an intent on that edge, whose point is then reused as the
        /// intent on the main face proxy. A main edge gets an intent from the point intent.
        /// </summary>
        internal GeometryIntent CreateOriginIntent(ComponentOccurrenceOrDocument occurrenceOrDocument, HalfJoint halfJoint)
        {
            OriginDefinition originDefinition = halfJoint.OriginDefinition;
            EntityInComponentOccurrence entityTrace = originDefinition.MainTopology.GetEntity(occurrenceOrDocument);
            EntityInComponentOccurrence secondaryTrace = null;

            if (originDefinition.SubTopology != null)
            {
                secondaryTrace = originDefinition.SubTopology.GetEntity(occurrenceOrDocument);
                if(secondaryTrace == null)
                {
                    return null;
                }
            }

            if (entityTrace == null || !originDefinition.PointSnap.IsValid)
            {
                return null;
            }

            // A proxy is made only when the main entity is a face; otherwise faceProxy stays null.
            var face = entityTrace.Entity as Face;
            Face faceProxy = null;
            if (face != null)
            {
                faceProxy = entityTrace.CreateGeometryProxy<Face>();
            }

            if (face != null && secondaryTrace == null)
            {
                return this.CreateGeometryIntent(faceProxy, originDefinition.PointSnap.PointIntent);
            }

            if (secondaryTrace != null && secondaryTrace.Entity is Edge)
            {
                var edgeProxy = secondaryTrace.CreateGeometryProxy<Edge>();
                var initialOrigin = this.CreateGeometryIntent(edgeProxy, originDefinition.PointSnap.PointIntent);

                // Creation already might be failed because ASnap may fail when it is not planar or cylindrical face.
                if (initialOrigin != null)
                {
                    // The snapped point on the edge becomes the point intent for the face. If the
                    // edge intent is null, control falls through, and a main edge still gets its
                    // own intent below.
                    var initialPoint = IntentPoint.GetPoint(initialOrigin);
                    return this.CreateGeometryIntent(faceProxy, initialPoint);
                }
            }

            if (entityTrace.Entity is Edge)
            {
                var edgeProxy = entityTrace.CreateGeometryProxy<Edge>();
                return this.CreateGeometryIntent(edgeProxy, originDefinition.PointSnap.PointIntent);
            }

            // Reached, for example, for a main face whose sub entity is not an edge, or for a main
            // entity that is neither a face nor an edge.
            return null;
        }

        /// <summary>
        /// Returns null when the half has no offset definition. Otherwise it returns a two-item
        /// array, one item per axis, each starting at 0.0; Offsets must hold at least two entries.
        /// </summary>
        internal object[] GetOriginOffsets(ComponentOccurrenceOrDocument occurrenceOrDoc, HalfJoint halfJoint)
        {
            var originOffset = halfJoint.OriginOffsetDefinition;
            if (originOffset != null)
            {
                var offsets = new object[] { 0.0, 0.0 };
                for (int index = 0; index < 2; index++)
                {
                    var singleAxisOffset = originOffset.Offsets[index];
                    if (singleAxisOffset != null)
                    {
                        // A resolved reference puts its geometry proxy in the slot, and a
                        // parameter expression, if present, then overwrites it. An axis with both
                        // therefore ends up with the expression text, and an axis with neither
                        // keeps 0.0.
                        var referencedGeometry = singleAxisOffset.ReferencedGeometry;
                        if(referencedGeometry != null)
                        {
                            var entity = referencedGeometry.GetEntity(occurrenceOrDoc);
                            if (entity != null)
                            {
                                offsets[index] = entity.CreateGeometryProxy();
                            }
                        }
                        
                        var offsetParameterData = singleAxisOffset.OffsetParameterData;
                        if (offsetParameterData != null)
                        {
                            offsets[index] = offsetParameterData.Expression;
                        }
                    }
                }

                return offsets;
            }

            return null;
        }

        /// <summary>
        /// Halves whose alignment does not resolve are skipped, leaving that side of the definition
        /// unchanged. A resolved one with no proxy throws from GetAlignmentEntity. A new wrapper
        /// around the same definition is made for each resolved half.
        /// </summary>
        private void ApplyAlignments(CapturedJoint capturedJoint, ComponentOccurrenceOrDocument[] occurrences, AssemblyJointDefinition jointDef)
        {
            for (int index = 0; index < 2; index++)
            {
                object alignment = this.GetAlignmentEntity(occurrences[index], capturedJoint.HalfJoints[index]);
                if (alignment != null)
                {
                    AssemblyJointDefinitionWrapper wrapper = new AssemblyJointDefinitionWrapper(jointDef);
                    if (index == 0)
                    {
                        wrapper.AlignmentOne = alignment;
                    }
                    else
                    {
                        wrapper.AlignmentTwo = alignment;
                    }
                }
            }
        }

        /// <summary>
        /// Both axis values go to the definition as two arguments: origin one for index 0, origin
        /// two for index 1. Halves without an offset definition are skipped.
        /// </summary>
        private void ApplyOriginOffsets(CapturedJoint capturedJoint, ComponentOccurrenceOrDocument[] occurrences, dynamic dynamicJointDefinition)
        {
            for (int index = 0; index < 2; index++)
            {
                object[] offsets = this.GetOriginOffsets(occurrences[index], capturedJoint.HalfJoints[index]);
                if (offsets != null)
                {
                    if (index == 0)
                    {
                        dynamicJointDefinition.SetOriginOneAsOffset(offsets[0], offsets[1]);
                    }
                    else
                    {
                        dynamicJointDefinition.SetOriginTwoAsOffset(offsets[0], offsets[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Expects exactly two identifiers. An identifier that no longer resolves gives null. This
        /// needs InventorServerGlobal.InventorServer to be set.
        /// </summary>
        private FaceCollection GetTwoFaces(ComponentOccurrenceOrDocument occurrenceOrDoc, PersistentIdentifier[] faceIdentifiers)
        {
            // The collection is created before any lookup. The first face that fails to resolve,
            // or resolves without an entity, makes the whole call return null, dropping any face
            // already added.
            FaceCollection facesForTwoFaces = InventorServerGlobal.InventorServer.TransientObjects.CreateFaceCollection();
            for (int index = 0; index < 2; index++)
            {
                var faceTrace = faceIdentifiers[index].GetEntity(occurrenceOrDoc);
                if (faceTrace == null || faceTrace.Entity == null)
                {
                    return null;
                }
                facesForTwoFaces.Add(faceTrace.CreateGeometryProxy()); 
            }

            return facesForTwoFaces;
        }

        /// <summary>
        /// The constructors set at most one definition, so this uses that one; with neither set the
        /// result is null.
        /// </summary>
        private GeometryIntent CreateGeometryIntent(object geometry, object intent)
        {
            if (this.assemblyCompDef != null)
            {
                return this.assemblyCompDef.CreateGeometryIntent(geometry, intent);
            }

            if (this.partCompDef != null)
            {
                return this.partCompDef.CreateGeometryIntent(geometry, intent);
            }

            return null;
        }
    }
}
