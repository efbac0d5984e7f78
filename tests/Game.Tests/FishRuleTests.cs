/*
 * Pins the fish game's arithmetic to fixed numbers: the linear, Bezier and circle path builders of
 * MathfAide, the coin count a score shows, and the traces SceneTraces builds for the five tide
 * formations. Each test makes its own input, calls one builder and compares the result, so no test
 * depends on another. Only the tide tests read Screen, whose size decides both the crossing check
 * and the bomb tide's slope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cyteLix.Net.protcol;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The paths the fish swim and the coins a catch shows.</summary>
    public class FishRuleTests
    {
        /// <summary>
        /// Builds an FPoint so control points fit on one line.
        /// </summary>
        static FPoint P(float x, float y) { return new FPoint { x = x, y = y }; }

        [Fact]
        public void ALinearPathRunsFromTheFirstToTheLastPointInStepsOfTheSpeed()
        {
            List<Vector3> path = new List<Vector3> { Vector3.one };
            // The list starts with Vector3.one and the result holds neither it nor the middle
            // point (999, 999), so the builder must replace the list and keep only the first and
            // last points. Those points are 500 apart, and the step count is pinned at 52.
            int steps = MathfAide.BulidLinear(new[] { P(0, 0), P(999, 999), P(300, 400) }, 3, 10, ref path);
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(300, 400, 0) }, path);
            Assert.Equal(52, steps);
        }

        [Fact]
        public void ABezierPathStartsAtItsFirstPointAndKeepsItsSpacingThroughTheCurve()
        {
            List<Vector3> path = new List<Vector3>();
            // The control point bends the curve upward, and every point is laid out 5 apart.
            MathfAide.BuildBezier(new[] { P(0, 0), P(100, 200), P(200, 0) }, 3, 5, ref path);
            Assert.Equal(Vector3.zero, path[0]);
            for (int i = 1; i < path.Count; i++)
                Assert.InRange(Vector3.Distance(path[i - 1], path[i]), 5f, 5.5f);
            // The curve's middle lies halfway to the control point.
            Assert.Contains(path, p => Vector3.Distance(p, new Vector3(100, 100, 0)) < 3);
            // The last point may stop short of (200, 0), but by no more than one spacing.
            Assert.InRange(Vector3.Distance(path[path.Count - 1], new Vector3(200, 0, 0)), 0f, 5.5f);
        }

        [Fact]
        public void CirclesAreEvenAndTheClockwiseOneStartsAtTheTop()
        {
            Vector3[] path = new Vector3[4];
            // With clockwise set, four points around (10, 10) at radius 2 go top, right, bottom,
            // left.
            MathfAide.BuildCircle(new Vector3(10, 10, 0), 2, ref path, 4, true);
            Assert.Equal(new[] { new Vector3(10, 12, 0), new Vector3(12, 10, 0), new Vector3(10, 8, 0), new Vector3(8, 10, 0) }, path.Select(Round));
            // Counter-clockwise starts at angle zero on the right and turns up to the top.
            MathfAide.BuildCircle(new Vector3(10, 10, 0), 2, ref path, 4, false);
            Assert.Equal(new Vector3(12, 10, 0), Round(path[0]));
            Assert.Equal(new Vector3(10, 12, 0), Round(path[1]));

            Vector3[] ring = new Vector3[8];
            // This overload also starts at angle zero and turns counter-clockwise in 45 degree
            // steps, so ring[2] sits at 90 degrees, (0, 5).
            MathfAide.BuildCircle(0, 0, 5, ring, 8);
            Assert.All(ring, p => Assert.Equal(5, p.magnitude, 3));
            Assert.Equal(new Vector3(0, 5, 0), Round(ring[2]));
        }

        /// <summary>
        /// Rounding to three decimals lets sine and cosine error pass an exact comparison.
        /// </summary>
        static Vector3 Round(Vector3 v) { return new Vector3((float)Math.Round(v.x, 3), (float)Math.Round(v.y, 3), (float)Math.Round(v.z, 3)); }

        [Fact]
        public void ACatchShowsMoreCoinsForEachStepOfItsScoreUpToTwenty()
        {
            // The two arrays pair by index: -1 gives 0, anything up to 99 gives 2, each tenfold
            // step then adds one up to 6 at 100000, 120000 already gives 8, and 10000000 gives 20.
            int[] scores = { -1, 0, 99, 100, 1000, 10000, 100000, 120000, 10000000 };
            int[] coins = { 0, 2, 2, 3, 4, 5, 6, 8, 20 };
            Assert.Equal(coins, scores.Select(MathfAide.CoinCount));
        }

        [Fact]
        public void EachTideFormationHasItsFishAndEveryOneCrossesTheScreen()
        {
            SceneTraces traces = new SceneTraces();
            traces.BuildSceneKind1Trace();
            traces.BuildSceneKind2Trace();
            traces.BuildSceneKind3Trace();
            traces.BuildSceneKind4Trace();
            float left = 0, right = 0;
            float[] turns;
            // Kind 5 also returns left and right values and turn times, which this test leaves
            // unchecked.
            traces.BuildSceneKind5Trace(ref left, ref right, out turns);
            List<Vector3>[][] scenes = { traces.scene_kind_1_trace, traces.scene_kind_2_trace, traces.scene_kind_3_trace, traces.scene_kind_4_trace, traces.scene_kind_5_trace };
            // The fish count of each formation, in order from kind 1 to kind 5.
            Assert.Equal(new[] { 210, 214, 242, 64, 236 }, scenes.Select(t => t.Length));
            for (int s = 0; s < scenes.Length; s++)
                for (int i = 0; i < scenes[s].Length; i++)
                    Assert.True(Crosses(scenes[s][i]), "scene " + (s + 1) + " fish " + i + " never crosses the screen");
        }

        /// <summary>Whether a straight run between the trace's points passes over the screen.</summary>
        static bool Crosses(List<Vector3> trace)
        {
            // A trace with fewer than two points has no segment to sample, so it counts as never
            // crossing.
            if (trace == null || trace.Count < 2) return false;
            for (int i = 1; i < trace.Count; i++)
                for (float t = 0; t <= 1; t += 0.02f)
                {
                    Vector3 p = Vector3.Lerp(trace[i - 1], trace[i], t);
                    if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) return true;
                }
            return false;
        }

        [Fact]
        public void TheBombTidesWavesLineUpAlongTheirDiagonals()
        {
            SceneTraces traces = new SceneTraces();
            traces.BuildSceneKind4Trace();
            // Every wave runs between corners inset by half the 304 pixel band.
            float slope = (Screen.height - 152f) / (Screen.width - 152f);
            for (int wave = 0; wave < 8; wave++)
                for (int i = 1; i < 8; i++)
                {
                    // The 64 fish form eight waves of eight, and each step compares the first
                    // points of neighbouring fish in a wave.
                    Vector3 step = traces.scene_kind_4_trace[wave * 8 + i][0] - traces.scene_kind_4_trace[wave * 8 + i - 1][0];
                    // The absolute value lets waves on either diagonal pass.
                    Assert.Equal(slope, Math.Abs(step.y / step.x), 3);
                }
        }
    }
}
