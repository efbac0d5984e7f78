/*
 * Precomputes the screen-space paths for five formation layouts, each path stored as a
 * List<Vector3> in a fixed slot of a public array. Sizes scale from a 1366x768 reference using
 * Screen.width and Screen.height read at call time, so a build must run after the screen size is
 * final, and again if it changes. Kinds 1 to 4 turn circles, columns, rows and diagonals into
 * straight two-point lines through MathfAide, and store a point count per slot where the helper
 * returns one. Kind 5 records points on rings rebuilt at growing angles around two centres, then
 * appends an exit line off screen from GetTargetPoint. The stop fields filled by the kind 2 build
 * tell callers where those paths pause.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class SceneTraces
{
	/// <summary>
	/// Set by BuildSceneKind2Trace to the point count of a reference row as long as the longest big
	/// fish path, slot 206.
	/// </summary>
	public int scene_kind_2_small_fish_stop_count_;

	/// <summary>
	/// BuildSceneKind2Trace always sets this to 0.
	/// </summary>
	public int scene_kind_2_big_fish_stop_index_;

	/// <summary>
	/// One more than the largest small fish stop index found by BuildSceneKind2Trace.
	/// </summary>
	public int scene_kind_2_big_fish_stop_count_;

	/// <summary>
	/// Filled by BuildSceneKind1Trace in this order: 100 slots from the large ring, then 17, 17, 30
	/// and 30 from four small circles, 15 from the central circle and 1 at the centre, 210 in all.
	/// </summary>
	public List<Vector3>[] scene_kind_1_trace = new List<Vector3>[210];

	/// <summary>
	/// Per slot, the value MathfAide.BulidLinear returned for the path in the same slot of
	/// scene_kind_1_trace.
	/// </summary>
	public int[] scene_kind_1_trace_count = new int[210];

	/// <summary>
	/// Slots 0 to 199 hold the vertical small fish paths and slots 200 to 213 the horizontal big
	/// fish paths; no count array goes with it.
	/// </summary>
	public List<Vector3>[] scene_kind_2_trace = new List<Vector3>[214];

	/// <summary>
	/// For each of the 200 small fish paths, the index of the first point inside the stop band. An
	/// entry keeps its previous value if no point reaches the band.
	/// </summary>
	public int[] scene_kind_2_small_fish_stop_index_ = new int[200];

	/// <summary>
	/// Two mirrored halves of 121 slots: 0 to 120 start right of the screen and move left, 121 to
	/// 241 start left of it and move right.
	/// </summary>
	public List<Vector3>[] scene_kind_3_trace = new List<Vector3>[242];

	/// <summary>
	/// Per-slot return value of MathfAide.BulidLinear, as for kind 1.
	/// </summary>
	public int[] scene_kind_3_trace_count = new int[242];

	/// <summary>
	/// Eight waves of eight paths; wave w fills slots 8w to 8w+7.
	/// </summary>
	public List<Vector3>[] scene_kind_4_trace = new List<Vector3>[64];

	/// <summary>
	/// Per-slot return value of MathfAide.BulidLinear for kind 4.
	/// </summary>
	public int[] scene_kind_4_trace_count = new int[64];

	/// <summary>
	/// Replaced by a new array on every BuildSceneKind5Trace call, which lists the slot layout.
	/// </summary>
	public List<Vector3>[] scene_kind_5_trace = new List<Vector3>[236];

	/// <summary>
	/// Each slot's path starts at a point of a circle formation placed right of the screen and runs
	/// horizontally to x = -2 * radius at the same y, so the whole formation slides left past the
	/// left edge.
	/// </summary>
	public void BuildSceneKind1Trace()
	{
		int slot = 0;
		// This is the scale against the 768-high reference. At 1366x768, scaleY = 1 and radius =
		// (768 - 240)/2 = 264, which is the ring radius. The centre lands at (1366 + 264, 384), one
		// radius past the right edge, so the ring starts fully off screen.
		float scaleY = Screen.height / 768f;
		float radius = (Screen.height - 240f * scaleY) / 2f;
		// Speed scales with width only: 1.5 at 1366 wide, 3 at 2732.
		float speed = 1.5f * Screen.width / 1366f;
		// One buffer serves every BuildCircle call. Later calls ask for 17, 30 or 15 points, and
		// the loops read only that many leading entries, so leftover entries past them are never
		// read.
		Vector3[] ring = new Vector3[100];
		Vector3 center;
		center.x = Screen.width + radius;
		center.y = radius + 120f * scaleY;
		MathfAide.BuildCircle(center.x, center.y, radius, ring, 100);
		float[] lineX = new float[2];
		float[] lineY = new float[2];
		// The end x of -2 * radius is -528 at 768 high, past the left edge; paths that start
		// further right are longer.
		for (int i = 0; i < 100; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[i]);
		}
		slot += 100;
		// These are π/4 and 3π/4 in radians, so the four small centres sit on 45° diagonals around
		// the big centre.
		float quarterPi = 0.7853982f;
		float threeQuarterPi = 2.3561945f;
		// At 768 high, smallOffset = 132 and smallRadius = 88, so each small circle fits inside
		// the big ring of radius 264.
		float smallOffset = radius / 2f;
		float smallRadius = radius / 3f;
		Vector3[] smallCenters = new Vector3[4];
		// Example for smallCenters[3] at 1366x768: the centre is (1630, 384) and cos and sin of
		// π/4 are 0.707, giving (1723.3, 477.3).
		smallCenters[0].x = center.x + smallOffset * Mathf.Cos(-threeQuarterPi);
		smallCenters[0].y = center.y + smallOffset * Mathf.Sin(-threeQuarterPi);
		smallCenters[1].x = center.x + smallOffset * Mathf.Cos(-quarterPi);
		smallCenters[1].y = center.y + smallOffset * Mathf.Sin(-quarterPi);
		smallCenters[2].x = center.x + smallOffset * Mathf.Cos(threeQuarterPi);
		smallCenters[2].y = center.y + smallOffset * Mathf.Sin(threeQuarterPi);
		smallCenters[3].x = center.x + smallOffset * Mathf.Cos(quarterPi);
		smallCenters[3].y = center.y + smallOffset * Mathf.Sin(quarterPi);
		MathfAide.BuildCircle(smallCenters[0].x, smallCenters[0].y, smallRadius, ring, 17);
		for (int i = 0; i < 17; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot + i]);
		}
		slot += 17;
		MathfAide.BuildCircle(smallCenters[1].x, smallCenters[1].y, smallRadius, ring, 17);
		for (int i = 0; i < 17; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot + i]);
		}
		slot += 17;
		MathfAide.BuildCircle(smallCenters[2].x, smallCenters[2].y, smallRadius, ring, 30);
		for (int i = 0; i < 30; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot + i]);
		}
		slot += 30;
		MathfAide.BuildCircle(smallCenters[3].x, smallCenters[3].y, smallRadius, ring, 30);
		for (int i = 0; i < 30; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot + i]);
		}
		slot += 30;
		// The central circle has radius radius / 4, which is 66 at 768 high.
		MathfAide.BuildCircle(center.x, center.y, smallOffset / 2f, ring, 15);
		for (int i = 0; i < 15; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_1_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot + i]);
		}
		slot += 15;
		// The final path starts at the centre itself and lands in slot 209.
		lineX[0] = center.x;
		lineY[0] = center.y;
		lineX[1] = -2f * radius;
		lineY[1] = lineY[0];
		scene_kind_1_trace_count[slot] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_1_trace[slot]);
		// slot ends at 210, the array length; adding points to any circle above needs larger
		// arrays.
		slot++;
	}

	/// <summary>
	/// Small fish rise or fall in 100 evenly spaced columns, each starting a random distance beyond
	/// its edge. Each stops where it first crosses a band stopBand deep from its entry edge. Big
	/// fish then cross in two rows going opposite ways, queued by cumulative spacing. The method
	/// also derives the stop indexes and counts that callers read.
	/// </summary>
	public void BuildSceneKind2Trace()
	{
		float scaleX = Screen.width / 1366f;
		float scaleY = Screen.height / 768f;
		// This is 180 px at 768 high. Rising paths stop at y >= 180, falling ones at y <
		// Screen.height - 180, which is 588 at 768 high.
		float stopBand = 180f * scaleY;
		float margin = 27f * scaleX / 2f;
		// At 1366 wide, margin = 13.5 and columnSpacing = (1366 - 27)/100 = 13.39. The 100 columns
		// span the width with a 13.5 px margin on each side.
		float columnSpacing = (Screen.width - margin * 2f) / 100f;
		float fishSize = 65f * scaleY;
		float speed = 3f * scaleX;
		int slot = 0;
		float[] lineX = new float[2];
		float[] lineY = new float[2];
		// The cast applies to fishSize before the multiply, so at 768 high maxStagger = 65 * 3 =
		// 195.
		int maxStagger = (int)fishSize * 3;
		for (int i = 0; i < 200; i++)
		{
			// Fish i and fish i + 100 share column i % 100, one going each way.
			lineX[0] = margin + (i % 100) * columnSpacing;
			lineX[1] = margin + (i % 100) * columnSpacing;
			// With int arguments Random.Range excludes the maximum, so stagger runs from 0 to 194
			// at 768 high. The column heads are uneven and each path gets its own stop index.
			int stagger = Random.Range(0, maxStagger);
			if (i < 100)
			{
				// The first 100 start below y = 0 and run up to Screen.height + 65, with y
				// increasing.
				lineY[0] = -65f - stagger;
				lineY[1] = Screen.height + 65f;
			}
			else
			{
				// The other 100 start above Screen.height and run down to -65.
				lineY[0] = Screen.height + 65f + stagger;
				lineY[1] = -65f;
			}
			MathfAide.BuildLinear(lineX, lineY, 2, ref scene_kind_2_trace[i], speed);
		}
		// Big fish occupy slots 200 to 213.
		slot += 200;
		float[] spacings = new float[7]
		{
			270f * scaleX,
			226f * scaleX,
			375f * scaleX,
			420f * scaleX,
			540f * scaleX,
			454f * scaleX,
			600f * scaleX
		};
		float[] offsets = new float[7];
		// This builds prefix sums of the spacings: 270, 496, 871, 1291, 1831, 2285, 2885 at scale
		// 1. Big fish i starts that far off screen, so it queues behind the fish ahead of it.
		for (int j = 0; j < 7; j++)
		{
			offsets[j] = spacings[j];
			for (int k = 0; k < j; k++)
			{
				offsets[j] += spacings[k];
			}
		}
		// rowOffset is 125 at 768 high. Screen.height / 2 is integer division, so the two rows sit
		// at y = 259 and y = 509.
		float rowOffset = 250f * scaleY / 2f;
		for (int i = 0; i < 14; i++)
		{
			if (i < 7)
			{
				lineY[0] = lineY[1] = Screen.height / 2 - rowOffset;
				// Row one moves right: fish i starts offsets[i] left of x = 0 and ends spacings[i]
				// past the right edge. For example, fish 0 runs from -270 to 1636 at 1366x768.
				lineX[0] = -offsets[i % 7];
				lineX[1] = Screen.width + spacings[i % 7];
				MathfAide.BuildLinear(lineX, lineY, 2, ref scene_kind_2_trace[slot + i], speed);
			}
			else
			{
				lineY[0] = lineY[1] = Screen.height / 2 + rowOffset;
				// Row two mirrors row one. It starts offsets[i] right of the edge and ends
				// spacings[i] left of x = 0.
				lineX[0] = Screen.width + offsets[i % 7];
				lineX[1] = -spacings[i % 7];
				MathfAide.BuildLinear(lineX, lineY, 2, ref scene_kind_2_trace[slot + i], speed);
			}
		}
		List<Vector3> referenceColumn = new List<Vector3>();
		lineX[0] = lineX[1] = 0f;
		lineY[0] = -2f * fishSize;
		lineY[1] = stopBand;
		MathfAide.BuildLinear(lineX, lineY, 2, ref referenceColumn, speed);
		// referenceRow has the same x span as slot 206, the longest big fish path: 2885 + 1366 +
		// 600 = 4851 px at 1366 wide, built at the same speed. Only its point count is kept.
		List<Vector3> referenceRow = new List<Vector3>();
		lineY[0] = lineY[1] = 0f;
		lineX[0] = -offsets[6];
		lineX[1] = Screen.width + spacings[6];
		MathfAide.BuildLinear(lineX, lineY, 2, ref referenceRow, speed);
		int maxStopIndex = 0;
		// Scans each small fish path from its first point and records the first index inside the
		// band. The break keeps the earliest crossing.
		for (int m = 0; m < 200; m++)
		{
			for (int n = 0; n < scene_kind_2_trace[m].Count; n++)
			{
				Vector3 point = scene_kind_2_trace[m][n];
				// Rising paths (m < 100) test y >= stopBand; falling paths test y below
				// Screen.height - stopBand.
				if (m < 100)
				{
					if (point.y >= stopBand)
					{
						scene_kind_2_small_fish_stop_index_[m] = n;
						// maxStopIndex ends as the largest stop index of all small fish. The big fish
						// use it below so they wait until every column has halted.
						if (maxStopIndex == 0)
						{
							maxStopIndex = n;
						}
						else if (maxStopIndex < n)
						{
							maxStopIndex = n;
						}
						break;
					}
				}
				else if (point.y < Screen.height - stopBand)
				{
					scene_kind_2_small_fish_stop_index_[m] = n;
					if (maxStopIndex == 0)
					{
						maxStopIndex = n;
					}
					else if (maxStopIndex < n)
					{
						maxStopIndex = n;
					}
					break;
				}
			}
		}
		// So the small fish stop count equals the number of points BuildLinear gives the longest
		// big fish row.
		scene_kind_2_small_fish_stop_count_ = referenceRow.Count;
		scene_kind_2_big_fish_stop_index_ = 0;
		// The big fish window starts at index 0 and reaches the latest small fish stop, so its
		// count is that largest index plus one.
		scene_kind_2_big_fish_stop_count_ = maxStopIndex + 1;
	}

	/// <summary>
	/// Uses the same right-side start and leftward horizontal lines as kind 1, but with three
	/// concentric rings plus the centre. The whole set is then repeated to the left of the screen,
	/// moving right.
	/// </summary>
	public void BuildSceneKind3Trace()
	{
		int slot = 0;
		float scaleY = Screen.height / 768f;
		float radius = (Screen.height - 240f * scaleY) / 2f;
		float speed = 1.5f * Screen.width / 1366f;
		Vector3[] ring = new Vector3[100];
		Vector3 center;
		center.x = Screen.width + radius;
		center.y = radius + 120f * scaleY;
		// The rings use 50, 40 and 30 points for radius, 0.8 radius and 0.6 radius, so points sit
		// about equally far apart on each. At 768 high the radii are 264, 211.2 and 158.4.
		MathfAide.BuildCircle(center.x, center.y, radius, ring, 50);
		float[] lineX = new float[2];
		float[] lineY = new float[2];
		for (int i = 0; i < 50; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[i]);
		}
		slot += 50;
		MathfAide.BuildCircle(center.x, center.y, radius * 40f / 50f, ring, 40);
		for (int i = 0; i < 40; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot + i]);
		}
		slot += 40;
		MathfAide.BuildCircle(center.x, center.y, radius * 30f / 50f, ring, 30);
		for (int i = 0; i < 30; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = -2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot + i]);
		}
		slot += 30;
		// The centre path lands in slot 120, which ends the right half.
		lineX[0] = center.x;
		lineY[0] = center.y;
		lineX[1] = -2f * radius;
		lineY[1] = lineY[0];
		scene_kind_3_trace_count[slot] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot]);
		slot++;
		// Only x changes: the mirrored centre is (-264, 384) at 1366x768, one radius left of the
		// screen.
		center.x = -radius;
		MathfAide.BuildCircle(center.x, center.y, radius, ring, 50);
		for (int i = 0; i < 50; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			// Rightward paths end at Screen.width + 2 * radius, which is 1894 at 1366x768,
			// matching the left end of -2 * radius.
			lineX[1] = Screen.width + 2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot + i]);
		}
		slot += 50;
		MathfAide.BuildCircle(center.x, center.y, radius * 40f / 50f, ring, 40);
		for (int i = 0; i < 40; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = Screen.width + 2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot + i]);
		}
		slot += 40;
		MathfAide.BuildCircle(center.x, center.y, radius * 30f / 50f, ring, 30);
		for (int i = 0; i < 30; i++)
		{
			lineX[0] = ring[i].x;
			lineY[0] = ring[i].y;
			lineX[1] = Screen.width + 2f * radius;
			lineY[1] = lineY[0];
			scene_kind_3_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot + i]);
		}
		slot += 30;
		lineX[0] = center.x;
		lineY[0] = center.y;
		lineX[1] = Screen.width + 2f * radius;
		lineY[1] = lineY[0];
		MathfAide.BuildLinear(lineX, lineY, 2, ref scene_kind_3_trace[slot], speed);
		scene_kind_3_trace_count[slot] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_3_trace[slot]);
		slot++;
	}

	/// <summary>
	/// Builds eight waves, each crossing the screen along a diagonal between points near opposite
	/// edges. In each wave, oldPos and newPos fix the direction and a reference point is pushed
	/// back past oldPos. Eight start points are laid along the line from that reference, and every
	/// fish in the wave runs straight to one shared end point beyond newPos.
	/// </summary>
	public void BuildSceneKind4Trace()
	{
		float scaleX = Screen.width / 1366f;
		float scaleY = Screen.height / 768f;
		float speed = 3f * scaleX;
		// Fish in a wave are 512 px apart at scale 1, and the first sits 4 spacings behind the
		// reference point. The offset -= spacing step walks 2048, 1536 ... -1536, so the wave
		// straddles that point.
		float spacing = 512f * scaleX;
		// band is 304 at 768 high; half of it, 152, insets the diagonal's ends from the screen
		// corners.
		float band = 304f * scaleY;
		int slot = 0;
		float[] lineX = new float[2];
		float[] lineY = new float[2];
		// Wave 1 runs from (0, 616) towards (1214, 0) at 1366x768.
		Vector3 oldPos = new Vector3(0f, Screen.height - band / 2f);
		Vector3 newPos = new Vector3(Screen.width - band / 2f, 0f);
		// The x difference over the length is the cosine of the line's angle with the x axis. The
		// difference is positive, so angle lies in [0, π/2). At 1366x768: 1214 / 1361.3 = 0.892,
		// so angle is about 0.470 rad.
		float angle = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		float offset = spacing * 4f;
		// startDistance = 2048 + 256 = 2304 at 1366 wide, so the front fish (offset 2048) starts
		// half a spacing before oldPos, off screen.
		float startDistance = offset + spacing / 2f;
		Vector3 reference = default(Vector3);
		// With oldPos.x = 0, reference is (-2054.7, 1658.6) at 1366x768, beyond oldPos on the
		// extended line.
		reference.x = -startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y + startDistance * Mathf.Sin(angle);
		// All eight fish in a wave share this end point. For wave 1 it is (1726, -304): one
		// spacing past newPos and a whole band beyond the edge.
		lineX[1] = newPos.x + spacing;
		lineY[1] = newPos.y - band;
		for (int i = 0; i < 8; i++)
		{
			// The sign of offset picks its direction. Fish ahead of the reference and
			// fish behind it are placed on opposite sides along the diagonal.
			if (offset < 0f)
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle);
				lineY[0] = reference.y - offset * Mathf.Sin(angle);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y + offset * Mathf.Sin(angle + Mathf.PI);
			}
			// Trace: offset 2048 gives a start of (-228.3, 731.9), 256 behind oldPos. Each later
			// fish is 512 further back, and the last is 3840 behind.
			scene_kind_4_trace_count[i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 2, slots 8 to 15, runs from (152, 768) towards (1366, 152) at 1366x768 and ends at
		// (1878, -152).
		oldPos.x = band / 2f;
		oldPos.y = Screen.height;
		newPos.x = Screen.width;
		newPos.y = band / 2f;
		angle = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x - startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y + startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x + spacing;
		lineY[1] = newPos.y - band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle);
				lineY[0] = reference.y - offset * Mathf.Sin(angle);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y + offset * Mathf.Sin(angle + Mathf.PI);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 3, slots 16 to 23, runs from (1214, 768) towards (0, 152), moving left. The x
		// difference is oldPos minus newPos, which keeps the acos argument positive, and the
		// reference lies beyond oldPos in +x and +y.
		oldPos.x = Screen.width - band / 2f;
		oldPos.y = Screen.height;
		newPos.x = 0f;
		newPos.y = band / 2f;
		angle = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x + startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y + startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x - spacing;
		lineY[1] = newPos.y - band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y - offset * Mathf.Sin(angle + Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle);
				lineY[0] = reference.y - offset * Mathf.Sin(angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 4, slots 24 to 31, runs from (1366, 616) towards (152, 0) and ends at (-360, -304).
		oldPos.x = Screen.width;
		oldPos.y = Screen.height - band / 2f;
		newPos.x = band / 2f;
		newPos.y = 0f;
		angle = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x + startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y + startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x - spacing;
		lineY[1] = newPos.y - band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y - offset * Mathf.Sin(angle + Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(angle);
				lineY[0] = reference.y - offset * Mathf.Sin(angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 5, slots 32 to 39, runs from (1366, 152) towards (152, 768). Using -angle below
		// makes the y step positive, since y grows along this path.
		oldPos.x = Screen.width;
		oldPos.y = band / 2f;
		newPos.x = band / 2f;
		newPos.y = Screen.height;
		angle = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x + startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y - startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x - spacing;
		lineY[1] = newPos.y + band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x - offset * Mathf.Cos(-angle - Mathf.PI);
				lineY[0] = reference.y - offset * Mathf.Sin(-angle - Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(-angle);
				lineY[0] = reference.y - offset * Mathf.Sin(-angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 6, slots 40 to 47, runs from (1214, 0) towards (0, 616) and ends at (-512, 920).
		oldPos.x = Screen.width - band / 2f;
		oldPos.y = 0f;
		newPos.x = 0f;
		newPos.y = Screen.height - band / 2f;
		angle = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x + startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y - startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x - spacing;
		lineY[1] = newPos.y + band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x - offset * Mathf.Cos(-angle - Mathf.PI);
				lineY[0] = reference.y - offset * Mathf.Sin(-angle - Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x - offset * Mathf.Cos(-angle);
				lineY[0] = reference.y - offset * Mathf.Sin(-angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 7, slots 48 to 55, runs from (152, 0) towards (1366, 616). The reference lies
		// beyond oldPos in -x and -y, and fish are placed by adding offset along the angle.
		oldPos.x = band / 2f;
		oldPos.y = 0f;
		newPos.x = Screen.width;
		newPos.y = Screen.height - band / 2f;
		angle = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x - startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y - startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x + spacing;
		lineY[1] = newPos.y + band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y + offset * Mathf.Sin(angle + Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle);
				lineY[0] = reference.y + offset * Mathf.Sin(angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		slot += 8;
		// Wave 8, slots 56 to 63, runs from (0, 152) towards (1214, 768) and ends at (1726, 1072).
		oldPos.x = 0f;
		oldPos.y = band / 2f;
		newPos.x = Screen.width - band / 2f;
		newPos.y = Screen.height;
		angle = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		offset = spacing * 4f;
		startDistance = offset + spacing / 2f;
		reference.x = oldPos.x - startDistance * Mathf.Cos(angle);
		reference.y = oldPos.y - startDistance * Mathf.Sin(angle);
		lineX[1] = newPos.x + spacing;
		lineY[1] = newPos.y + band;
		for (int i = 0; i < 8; i++)
		{
			if (offset < 0f)
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle + Mathf.PI);
				lineY[0] = reference.y + offset * Mathf.Sin(angle + Mathf.PI);
			}
			else
			{
				lineX[0] = reference.x + offset * Mathf.Cos(angle);
				lineY[0] = reference.y + offset * Mathf.Sin(angle);
			}
			scene_kind_4_trace_count[slot + i] = MathfAide.BulidLinear(lineX, lineY, 2, speed, ref scene_kind_4_trace[slot + i]);
			offset -= spacing;
		}
		// slot ends at 64, the array length.
		slot += 8;
	}

	/// <summary>
	/// Each of the 236 slots gets one point per angle step while a ring is rebuilt at growing
	/// angles around one of two centres, then an exit line from its last point to off screen. Each
	/// group of rings stops at its own total angle. rotateCount returns the step count of each of
	/// the ten groups, and angle1 and angle2 return the totals for the two centre slots.
	/// </summary>
	public void BuildSceneKind5Trace(ref float angle1, ref float angle2, out float[] rotateCount)
	{
		// A fresh array gives every call null slots to start from. The loops below only append, so
		// reusing the old lists would join two builds into one path.
		scene_kind_5_trace = new List<Vector3>[236];
		rotateCount = new float[10];
		int slot = 0;
		float scaleY = Screen.height / 768f;
		// At 1366x768, radius = 284 and the centres are (341.5, 384) and (1024.5, 384).
		float radius = (Screen.height - 200f * scaleY) / 2f;
		// Each step is π/120 radians, or 1.5°.
		float step = 0.02617994f;
		float speed = 5f * Screen.width / 1366f;
		Vector3[] ring = new Vector3[100];
		Vector3[] centers = new Vector3[2];
		centers[0].x = Screen.width / 4f;
		centers[0].y = radius + 100f * scaleY;
		centers[1].x = Screen.width - Screen.width / 4f;
		centers[1].y = radius + 100f * scaleY;
		// Step counts per group, in loop order: 4π gives 480, then 540, 600, 630, 660, 680, 700,
		// 720, 740 and 760.
		rotateCount[0] = 12.566371f / step;
		rotateCount[1] = 14.137168f / step;
		rotateCount[2] = 15.707963f / step;
		rotateCount[3] = 16.493362f / step;
		rotateCount[4] = 17.278759f / step;
		rotateCount[5] = 17.802359f / step;
		rotateCount[6] = 18.325958f / step;
		rotateCount[7] = 18.849556f / step;
		rotateCount[8] = 19.373156f / step;
		rotateCount[9] = 19.896755f / step;
		// The two centre slots turn through the last two totals, about 6.17π and 6.33π.
		angle1 = 19.373156f;
		angle2 = 19.896755f;
		// The loop runs while the float sum stays within the limit, so a group gets about
		// rotateCount + 1 points. Accumulated rounding decides whether the final step is included.
		for (float angle = 0f; angle <= 12.566371f; angle += step)
		{
			// The ring is rebuilt at each angle and point i is appended to slot i, so each list
			// records one ring point's positions across all the angles.
			MathfAide.BuildCircle(centers[0].x, centers[0].y, radius, ref ring, 40, angle, step);
			for (int i = 0; i < 40; i++)
			{
				// A slot's list is created on the first angle, while the slot is still null.
				if (scene_kind_5_trace[i] == null)
				{
					scene_kind_5_trace[i] = new List<Vector3>();
				}
				scene_kind_5_trace[i].Add(ring[i]);
			}
		}
		// Slots 0 to 39 circle centre 0 and slots 40 to 79 circle centre 1, both at the full
		// radius.
		slot += 40;
		for (float angle = 0f; angle <= 14.137168f; angle += step)
		{
			MathfAide.BuildCircle(centers[1].x, centers[1].y, radius, ref ring, 40, angle, step);
			for (int i = 0; i < 40; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 40;
		for (float angle = 0f; angle <= 15.707963f; angle += step)
		{
			// Inner rings shrink by scaled amounts. At 768 high the radii are 249.5 around centre
			// 1 here and 248 around centre 0 next, then 192, 191, 126 and 124, with 24, 24, 13 and
			// 13 points.
			MathfAide.BuildCircle(centers[1].x, centers[1].y, radius - 34.5f * scaleY, ref ring, 40, angle, step);
			for (int i = 0; i < 40; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 40;
		for (float angle = 0f; angle <= 16.493362f; angle += step)
		{
			MathfAide.BuildCircle(centers[0].x, centers[0].y, radius - 36f * scaleY, ref ring, 40, angle, step);
			for (int i = 0; i < 40; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 40;
		for (float angle = 0f; angle <= 17.278759f; angle += step)
		{
			// Slots 160 to 183 circle centre 0, 184 to 207 centre 1, 208 to 220 centre 1 and 221
			// to 233 centre 0.
			MathfAide.BuildCircle(centers[0].x, centers[0].y, radius - 36f * scaleY - 56f * scaleY, ref ring, 24, angle, step);
			for (int i = 0; i < 24; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 24;
		for (float angle = 0f; angle <= 17.802359f; angle += step)
		{
			MathfAide.BuildCircle(centers[1].x, centers[1].y, radius - 34.5f * scaleY - 58.5f * scaleY, ref ring, 24, angle, step);
			for (int i = 0; i < 24; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 24;
		for (float angle = 0f; angle <= 18.325958f; angle += step)
		{
			MathfAide.BuildCircle(centers[1].x, centers[1].y, radius - 34.5f * scaleY - 58.5f * scaleY - 65f * scaleY, ref ring, 13, angle, step);
			for (int i = 0; i < 13; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 13;
		for (float angle = 0f; angle <= 18.849556f; angle += step)
		{
			MathfAide.BuildCircle(centers[0].x, centers[0].y, radius - 36f * scaleY - 56f * scaleY - 68f * scaleY, ref ring, 13, angle, step);
			for (int i = 0; i < 13; i++)
			{
				if (scene_kind_5_trace[slot + i] == null)
				{
					scene_kind_5_trace[slot + i] = new List<Vector3>();
				}
				scene_kind_5_trace[slot + i].Add(ring[i]);
			}
		}
		slot += 13;
		// Slots 234 and 235 keep a single position at a centre while only z changes.
		for (float angle = 0f; angle <= 19.373156f; angle += step)
		{
			ring[0].x = centers[0].x;
			ring[0].y = centers[0].y;
			// z holds a heading starting at -π/2; GetTargetPoint reads the last z as the exit
			// direction.
			ring[0].z = -Mathf.PI / 2f + angle;
			if (scene_kind_5_trace[slot] == null)
			{
				scene_kind_5_trace[slot] = new List<Vector3>();
			}
			scene_kind_5_trace[slot].Add(ring[0]);
		}
		slot++;
		for (float angle = 0f; angle <= 19.896755f; angle += step)
		{
			ring[0].x = centers[1].x;
			ring[0].y = centers[1].y;
			ring[0].z = -Mathf.PI / 2f + angle;
			if (scene_kind_5_trace[slot] == null)
			{
				scene_kind_5_trace[slot] = new List<Vector3>();
			}
			scene_kind_5_trace[slot].Add(ring[0]);
		}
		slot++;
		float[] lineX = new float[2];
		float[] lineY = new float[2];
		List<Vector3> exitLine = new List<Vector3>();
		// Every slot has at least one point by now, since each loop above runs at angle 0, so the
		// last-point lookup never meets an empty list.
		for (int i = 0; i < scene_kind_5_trace.Length; i++)
		{
			Vector3 lastPoint = scene_kind_5_trace[i][scene_kind_5_trace[i].Count - 1];
			lineX[0] = lastPoint.x;
			lineY[0] = lastPoint.y;
			// The exit runs from the last recorded position to a point 300 px past the left or
			// right edge, along heading z.
			GetTargetPoint(lastPoint.x, lastPoint.y, lastPoint.z, out lineX[1], out lineY[1]);
			MathfAide.BuildLinear(lineX, lineY, 2, ref exitLine, speed);
			// The exit points follow the rotation points in the same slot.
			CopyTolist(exitLine, ref scene_kind_5_trace[i]);
		}
	}

	/// <summary>
	/// Appends every element of from, in order, to the end of to; to must already exist.
	/// </summary>
	private void CopyTolist(List<Vector3> from, ref List<Vector3> to)
	{
		for (int i = 0; i < from.Count; i++)
		{
			to.Add(from[i]);
		}
	}

	/// <summary>
	/// Maps any angle into [0, 2π). Example: -7 becomes -0.717 in the first loop and then 5.566,
	/// while 7 becomes 0.717.
	/// </summary>
	private float angle_range(float angle)
	{
		// After this loop the angle is above -2π, so one addition below is enough for any negative
		// value.
		while (angle <= -Mathf.PI * 2f)
		{
			angle += Mathf.PI * 2f;
		}
		if (angle < 0f)
		{
			angle += Mathf.PI * 2f;
		}
		while (angle >= Mathf.PI * 2f)
		{
			angle -= Mathf.PI * 2f;
		}
		return angle;
	}

	/// <summary>
	/// Chooses the exit edge from the heading. Angles in [π/2, 3π/2) exit 300 px left of x = 0, and
	/// all others, 0 included, exit 300 px right of Screen.width. y follows the slope tan(angle)
	/// over that x distance: from (1024.5, 384) at π/4 on a 1366-wide screen, the target is (1666,
	/// 1025.5). Near π/2 or 3π/2 the tangent grows without bound, putting target y far off screen.
	/// </summary>
	private void GetTargetPoint(float src_x_pos, float src_y_pos, float angle, out float target_x_pos, out float target_y_pos)
	{
		angle = angle_range(angle);
		if (angle > 0f && angle < Mathf.PI / 2f)
		{
			target_x_pos = Screen.width + 300;
			target_y_pos = src_y_pos + (Screen.width - src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else if (angle >= Mathf.PI / 2f && angle < Mathf.PI)
		{
			target_x_pos = -300f;
			// Moving left by src_x_pos + 300, the y change is minus that distance times the slope.
			target_y_pos = src_y_pos - (src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else if (angle >= Mathf.PI && angle < Mathf.PI * 3f / 2f)
		{
			target_x_pos = -300f;
			target_y_pos = src_y_pos - (src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else
		{
			target_x_pos = Screen.width + 300;
			target_y_pos = src_y_pos + (Screen.width - src_x_pos + 300f) * Mathf.Tan(angle);
		}
	}

	/// <summary>
	/// Pairs a step count with the total angle after that many steps, angle * count; for example,
	/// count 480 at π/120 gives 4π.
	/// </summary>
	public class RotateTrace
	{
		public int index;

		public float angle;

		public RotateTrace(int count, float angle)
		{
			index = count;
			this.angle = angle * count;
		}

		public RotateTrace()
		{
		}
	}
}
