// Part of the stand-in of the host's API: a joint between two occurrences of an assembly.
namespace Inventor
{
    public interface AssemblyJoint
    {
        string Name { get; set; }
        AssemblyJointDefinition Definition { get; }
        ComponentOccurrence OccurrenceOne { get; }
        ComponentOccurrence OccurrenceTwo { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Locked { get; set; }
        bool Protected { get; set; }
        AttributeSets AttributeSets { get; }
    }
}
