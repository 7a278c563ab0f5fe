// Part of the stand-in of the host's API: answers parameter and point queries on an edge's curve.
namespace Inventor
{
    public interface CurveEvaluator
    {
        void GetParamExtents(out double MinParam, out double MaxParam);
        void GetLengthAtParam(double FromParam, double ToParam, out double Length);
        void GetParamAtLength(double FromParam, double Length, out double Param);
        void GetPointAtParam(ref double[] Params, ref double[] Points);
        void GetParamAtPoint(ref double[] Points, ref double[] GuessParams, ref double[] MaxDeviations, ref double[] Params, ref SolutionNatureEnum[] SolutionNatures);
        void GetTangent(ref double[] Params, ref double[] Tangents);
    }
}
