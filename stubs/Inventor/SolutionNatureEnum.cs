// Part of the stand-in of the host's API: how a curve evaluator found a parameter for a point.
namespace Inventor
{
    public enum SolutionNatureEnum
    {
        kUnknownSolution,
        kStrictSolution,
        kLimitedSolution,
    }
}
