using System;
using Autodesk.ETO.AssemblyConnectors.Geometry;
using Xunit;

namespace AssemblyConnectors.Tests
{
    public class DoubleArray3DMathTests
    {
        [Theory]
        [InlineData(0, 0, 1)]
        [InlineData(0, -1, 0)]
        [InlineData(0.6, 0, -0.8)]
        [InlineData(0.48, -0.6, 0.64)]
        public void ArbitraryOrthogonalIsAUnitVectorOrthogonalToTheAxis(double x, double y, double z)
        {
            var axis = new[] { x, y, z };
            var orthogonal = DoubleArray3DMath.GetArbitraryOrthogonal(axis);

            Assert.Equal(0, DoubleArray3DMath.DotProduct(axis, orthogonal), 12);
            Assert.Equal(1, DoubleArray3DMath.Length(orthogonal), 12);
        }

        [Theory]
        [InlineData(new[] { 0.0, 0, 1 }, new[] { 1.0, 0, 1 }, new[] { 1.0, 0, 0 })]
        [InlineData(new[] { 1.0, 0, 0 }, new[] { -3.0, 0, 2 }, new[] { 0.0, 0, 1 })]
        [InlineData(new[] { 0.0, 1, 0 }, new[] { 1.0, 5, 1 }, new[] { 0.70710678118654752, 0, 0.70710678118654752 })]
        public void MakeOrthogonalKeepsTheCandidatesDirectionAcrossTheAxis(double[] zAxis, double[] candidate, double[] expected)
        {
            Assert.True(DoubleArray3DMath.EqualWithinTolerance(expected, DoubleArray3DMath.MakeOrthogonal(zAxis, candidate), 1e-12));
        }

        [Fact]
        public void NormalizingAZeroVectorThrows()
        {
            Assert.Throws<ArgumentException>(() => DoubleArray3DMath.Normalize(new double[3]));
            // A candidate along the axis leaves nothing orthogonal to normalize.
            Assert.Throws<ArgumentException>(() => DoubleArray3DMath.MakeOrthogonal(new[] { 0.0, 0, 1 }, new[] { 0.0, 0, -2 }));
        }

        [Theory]
        [InlineData(null, null, true)]
        [InlineData(null, new[] { 0.0, 0, 0 }, false)]
        [InlineData(new[] { 0.0, 0, 0 }, null, false)]
        [InlineData(new[] { 1.0, 2, 3 }, new[] { 1.0005, 2, 2.9995 }, true)]
        [InlineData(new[] { 1.0, 2, 3 }, new[] { 1.0, 2, 3.002 }, false)]
        public void EqualWithinTolerance(double[] a, double[] b, bool expected)
        {
            Assert.Equal(expected, DoubleArray3DMath.EqualWithinTolerance(a, b, 0.001));
        }
    }
}
