using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class SceneTraces
{
	public int scene_kind_2_small_fish_stop_count_;

	public int scene_kind_2_big_fish_stop_index_;

	public int scene_kind_2_big_fish_stop_count_;

	/// <summary>
	/// The 210 slots are filled in this order: 100 on the big ring, 17+17+30+30 on four small
	/// rings, 15 on the inner ring, and 1 at the centre.
	/// </summary>
	public List<Vector3>[] scene_kind_1_trace = new List<Vector3>[210];

	public int[] scene_kind_1_trace_count = new int[210];

	/// <summary>
	/// Slots 0-199 are the small-fish columns and slots 200-213 are the 14 big fish in two rows.
	/// </summary>
	public List<Vector3>[] scene_kind_2_trace = new List<Vector3>[214];

	public int[] scene_kind_2_small_fish_stop_index_ = new int[200];

	/// <summary>
	/// The 242 slots are two mirrored groups of 50+40+30+1, one entering from the right and one
	/// from the left.
	/// </summary>
	public List<Vector3>[] scene_kind_3_trace = new List<Vector3>[242];

	public int[] scene_kind_3_trace_count = new int[242];

	/// <summary>
	/// 64 slots make eight diagonal waves of 8 fish each.
	/// </summary>
	public List<Vector3>[] scene_kind_4_trace = new List<Vector3>[64];

	public int[] scene_kind_4_trace_count = new int[64];

	public List<Vector3>[] scene_kind_5_trace = new List<Vector3>[236];

	public void BuildSceneKind1Trace()
	{
		int num = 0;
		// This is the scale against the 768-high reference. At 1366x768, num2 = 1 and num3 = (768
		// - 240)/2 = 264, which is the ring radius. The centre lands at (1366 + 264, 384), one
		// radius past the right edge, so the ring starts fully off screen.
		float num2 = ((float)Screen.height / 768f);
		float num3 = (((float)Screen.height - 240f * num2) / 2f);
		float num4 = (1.5f * (float)Screen.width / 1366f);
		Vector3[] t = new Vector3[100];
		Vector3 center;
		center.x = Screen.width + num3;
		center.y = num3 + 120f * num2;
		MathfAide.BuildCircle(center.x, center.y, num3, t, 100);
		float[] array = new float[2];
		float[] array2 = new float[2];
		for (int i = 0; i < 100; i++)
		{
			array[0] = t[i].x;
			array2[0] = t[i].y;
			// Every path ends at x = -2*radius on the start point's own row. Each fish therefore
			// moves straight left, and the ring keeps its shape as it crosses.
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[i] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[i]);
		}
		num += 100;
		// These are 45 and 135 degrees. The four small rings sit at +-45 and +-135 degrees, half a
		// radius from the centre, and each has a radius of one third of the main ring.
		float num5 = 0.7853982f;
		float num6 = 2.3561945f;
		float num7 = num3 / 2f;
		float num8 = num3 / 3f;
		Vector3[] array3 = new Vector3[4];
		array3[0].x = center.x + num7 * Mathf.Cos(0f - num6);
		array3[0].y = center.y + num7 * Mathf.Sin(0f - num6);
		array3[1].x = center.x + num7 * Mathf.Cos(0f - num5);
		array3[1].y = center.y + num7 * Mathf.Sin(0f - num5);
		array3[2].x = center.x + num7 * Mathf.Cos(num6);
		array3[2].y = center.y + num7 * Mathf.Sin(num6);
		array3[3].x = center.x + num7 * Mathf.Cos(num5);
		array3[3].y = center.y + num7 * Mathf.Sin(num5);
		MathfAide.BuildCircle(array3[0].x, array3[0].y, num8, t, 17);
		for (int j = 0; j < 17; j++)
		{
			array[0] = t[j].x;
			array2[0] = t[j].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[num + j] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num + j]);
		}
		num += 17;
		MathfAide.BuildCircle(array3[1].x, array3[1].y, num8, t, 17);
		for (int k = 0; k < 17; k++)
		{
			array[0] = t[k].x;
			array2[0] = t[k].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[num + k] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num + k]);
		}
		num += 17;
		MathfAide.BuildCircle(array3[2].x, array3[2].y, num8, t, 30);
		for (int l = 0; l < 30; l++)
		{
			array[0] = t[l].x;
			array2[0] = t[l].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[num + l] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num + l]);
		}
		num += 30;
		MathfAide.BuildCircle(array3[3].x, array3[3].y, num8, t, 30);
		for (int m = 0; m < 30; m++)
		{
			array[0] = t[m].x;
			array2[0] = t[m].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[num + m] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num + m]);
		}
		num += 30;
		MathfAide.BuildCircle(center.x, center.y, num7 / 2f, t, 15);
		for (int n = 0; n < 15; n++)
		{
			array[0] = t[n].x;
			array2[0] = t[n].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_1_trace_count[num + n] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num + n]);
		}
		num += 15;
		array[0] = center.x;
		array2[0] = center.y;
		array[1] = -2f * num3;
		array2[1] = array2[0];
		scene_kind_1_trace_count[num] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_1_trace[num]);
		num++;
	}

	public void BuildSceneKind2Trace()
	{
		float num = (float)Screen.width / 1366f;
		float num2 = (float)Screen.height / 768f;
		float num3 = 180f * num2;
		float num4 = 27f * num / 2f;
		// At 1366 wide, num4 = 13.5 and num5 = (1366 - 27)/100 = 13.39. The 100 columns span the
		// width with a 13.5 px margin on each side.
		float num5 = ((float)Screen.width - num4 * 2f) / 100f;
		float num6 = 65f * num2;
		float num7 = 3f * num;
		int num8 = 0;
		float[] array = new float[2];
		float[] array2 = new float[2];
		// At 768 high this is 195, so each small fish starts up to 194 px further off screen than
		// the others. That staggers the column entry.
		int num9 = (int)num6 * 3;
		for (int i = 0; i < 200; i++)
		{
			array[0] = num4 + (float)(i % 100) * num5;
			array[1] = num4 + (float)(i % 100) * num5;
			int num10 = Random.Range(0, num9);
			// The first 100 fish rise from below and the second 100 descend from above on the same
			// x positions.
			if (i < 100)
			{
				array2[0] = -65f - (float)num10;
				array2[1] = (float)Screen.height + 65f;
			}
			else
			{
				array2[0] = (float)Screen.height + 65f + (float)num10;
				array2[1] = -65f;
			}
			MathfAide.BuildLinear(array, array2, 2, ref scene_kind_2_trace[i], num7);
		}
		num8 += 200;
		float[] array3 = new float[7]
		{
			270f * num,
			226f * num,
			375f * num,
			420f * num,
			540f * num,
			454f * num,
			600f * num
		};
		float[] array4 = new float[7];
		// This builds prefix sums of the spacings: 270, 496, 871, 1291, 1831, 2285, 2885 at scale
		// 1. Big fish l starts that far off screen, so it queues behind the fish ahead of it.
		for (int j = 0; j < 7; j++)
		{
			array4[j] = array3[j];
			for (int k = 0; k < j; k++)
			{
				array4[j] += array3[k];
			}
		}
		// The two rows sit 125 px (scaled) above and below the screen middle. One row moves right
		// and the other moves left.
		float num11 = 250f * num2 / 2f;
		for (int l = 0; l < 14; l++)
		{
			if (l < 7)
			{
				array2[0] = (array2[1] = Screen.height / 2 - num11);
				array[0] = 0f - array4[l % 7];
				array[1] = (float)Screen.width + array3[l % 7];
				MathfAide.BuildLinear(array, array2, 2, ref scene_kind_2_trace[num8 + l], num7);
			}
			else
			{
				array2[0] = (array2[1] = Screen.height / 2 + num11);
				array[0] = (float)Screen.width + array4[l % 7];
				array[1] = 0f - array3[l % 7];
				MathfAide.BuildLinear(array, array2, 2, ref scene_kind_2_trace[num8 + l], num7);
			}
		}
		List<Vector3> myList = new List<Vector3>();
		array[0] = (array[1] = 0f);
		array2[0] = -2f * num6;
		array2[1] = num3;
		MathfAide.BuildLinear(array, array2, 2, ref myList, num7);
		List<Vector3> myList2 = new List<Vector3>();
		array2[0] = (array2[1] = 0f);
		array[0] = 0f - array4[6];
		array[1] = (float)Screen.width + array3[6];
		MathfAide.BuildLinear(array, array2, 2, ref myList2, num7);
		int num12 = 0;
		// Each small fish's stop index is the first point inside the 180 px band: from the bottom
		// for rising fish and from the top for falling ones. If a path never reaches the band, its
		// entry is left unchanged.
		for (int m = 0; m < 200; m++)
		{
			for (int n = 0; n < scene_kind_2_trace[m].Count; n++)
			{
				Vector3 value = scene_kind_2_trace[m][n];
				if (m < 100)
				{
					if (value.y >= num3)
					{
						scene_kind_2_small_fish_stop_index_[m] = n;
						// num12 ends as the largest stop index of all small fish. The big fish use
						// it below so they wait until every column has halted.
						if (num12 == 0)
						{
							num12 = n;
						}
						else if (num12 < n)
						{
							num12 = n;
						}
						break;
					}
				}
				else if (value.y < (float)Screen.height - num3)
				{
					scene_kind_2_small_fish_stop_index_[m] = n;
					if (num12 == 0)
					{
						num12 = n;
					}
					else if (num12 < n)
					{
						num12 = n;
					}
					break;
				}
			}
		}
		// This is the number of points on the reference row, which is one full big-fish crossing.
		// It is used as the time the small fish stay stopped.
		scene_kind_2_small_fish_stop_count_ = myList2.Count;
		scene_kind_2_big_fish_stop_index_ = 0;
		// The count is one more than the largest stop index, because the indices start at 0.
		scene_kind_2_big_fish_stop_count_ = num12 + 1;
	}

	public void BuildSceneKind3Trace()
	{
		int num = 0;
		float num2 = ((float)Screen.height / 768f);
		float num3 = (((float)Screen.height - 240f * num2) / 2f);
		float num4 = (1.5f * (float)Screen.width / 1366f);
		Vector3[] t = new Vector3[100];
		Vector3 center;
		center.x = Screen.width + num3;
		center.y = num3 + 120f * num2;
		MathfAide.BuildCircle(center.x, center.y, num3, t, 50);
		float[] array = new float[2];
		float[] array2 = new float[2];
		for (int i = 0; i < 50; i++)
		{
			array[0] = t[i].x;
			array2[0] = t[i].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[i] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[i]);
		}
		num += 50;
		// Inner rings scale the radius by 40/50 and 30/50, in step with their fish counts (50, 40,
		// 30). The spacing along each ring stays about the same.
		MathfAide.BuildCircle(center.x, center.y, num3 * 40f / 50f, t, 40);
		for (int j = 0; j < 40; j++)
		{
			array[0] = t[j].x;
			array2[0] = t[j].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[num + j] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num + j]);
		}
		num += 40;
		MathfAide.BuildCircle(center.x, center.y, num3 * 30f / 50f, t, 30);
		for (int k = 0; k < 30; k++)
		{
			array[0] = t[k].x;
			array2[0] = t[k].y;
			array[1] = -2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[num + k] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num + k]);
		}
		num += 30;
		array[0] = center.x;
		array2[0] = center.y;
		array[1] = -2f * num3;
		array2[1] = array2[0];
		scene_kind_3_trace_count[num] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num]);
		num++;
		// The second half mirrors the first: its centre is one radius left of the screen and its
		// paths run right to width + 2*radius.
		center.x = 0f - num3;
		MathfAide.BuildCircle(center.x, center.y, num3, t, 50);
		for (int l = 0; l < 50; l++)
		{
			array[0] = t[l].x;
			array2[0] = t[l].y;
			array[1] = Screen.width + 2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[num + l] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num + l]);
		}
		num += 50;
		MathfAide.BuildCircle(center.x, center.y, num3 * 40f / 50f, t, 40);
		for (int m = 0; m < 40; m++)
		{
			array[0] = t[m].x;
			array2[0] = t[m].y;
			array[1] = Screen.width + 2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[num + m] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num + m]);
		}
		num += 40;
		MathfAide.BuildCircle(center.x, center.y, num3 * 30f / 50f, t, 30);
		for (int n = 0; n < 30; n++)
		{
			array[0] = t[n].x;
			array2[0] = t[n].y;
			array[1] = Screen.width + 2f * num3;
			array2[1] = array2[0];
			scene_kind_3_trace_count[num + n] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num + n]);
		}
		num += 30;
		array[0] = center.x;
		array2[0] = center.y;
		array[1] = Screen.width + 2f * num3;
		array2[1] = array2[0];
		MathfAide.BuildLinear(array, array2, 2, ref scene_kind_3_trace[num], num4);
		scene_kind_3_trace_count[num] = MathfAide.BulidLinear(array, array2, 2, num4, ref scene_kind_3_trace[num]);
		num++;
	}

	public void BuildSceneKind4Trace()
	{
		float num = (float)Screen.width / 1366f;
		float num2 = (float)Screen.height / 768f;
		float num3 = 3f * num;
		// Fish in a wave are 512 px apart at scale 1, and the first sits 4 spacings behind the
		// reference point. The num8 -= num4 step walks 2048, 1536 ... -1536, so the wave straddles
		// that point.
		float num4 = 512f * num;
		float num5 = 304f * num2;
		int num6 = 0;
		float[] array = new float[2];
		float[] array2 = new float[2];
		// Each block of 8 uses a start corner and an end corner, inset by half the 304 px band.
		// The line between them sets the wave's diagonal.
		Vector3 oldPos = new Vector3(0f, (float)Screen.height - num5 / 2f);
		Vector3 newPos = new Vector3((float)Screen.width - num5 / 2f, 0f);
		float num7 = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		float num8 = num4 * 4f;
		float num9 = num8 + num4 / 2f;
		Vector3 vector = default(Vector3);
		vector.x = (0f - num9) * Mathf.Cos(num7);
		vector.y = oldPos.y + num9 * Mathf.Sin(num7);
		// All 8 fish in a wave share one end point, one spacing past the far corner. Only their
		// start points differ.
		array[1] = newPos.x + num4;
		array2[1] = newPos.y - num5;
		for (int i = 0; i < 8; i++)
		{
			// The sign of num8 picks the direction of the offset. Fish ahead of the reference and
			// fish behind it are placed on opposite sides along the diagonal.
			if (num8 < 0f)
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7);
				array2[0] = vector.y - num8 * Mathf.Sin(num7);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y + num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			scene_kind_4_trace_count[i] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[i]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = num5 / 2f;
		oldPos.y = Screen.height;
		newPos.x = Screen.width;
		newPos.y = num5 / 2f;
		num7 = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x - num9 * Mathf.Cos(num7);
		vector.y = oldPos.y + num9 * Mathf.Sin(num7);
		array[1] = newPos.x + num4;
		array2[1] = newPos.y - num5;
		for (int j = 0; j < 8; j++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7);
				array2[0] = vector.y - num8 * Mathf.Sin(num7);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y + num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			scene_kind_4_trace_count[num6 + j] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + j]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = (float)Screen.width - num5 / 2f;
		oldPos.y = Screen.height;
		newPos.x = 0f;
		newPos.y = num5 / 2f;
		num7 = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x + num9 * Mathf.Cos(num7);
		vector.y = oldPos.y + num9 * Mathf.Sin(num7);
		array[1] = newPos.x - num4;
		array2[1] = newPos.y - num5;
		for (int k = 0; k < 8; k++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y - num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7);
				array2[0] = vector.y - num8 * Mathf.Sin(num7);
			}
			scene_kind_4_trace_count[num6 + k] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + k]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = Screen.width;
		oldPos.y = (float)Screen.height - num5 / 2f;
		newPos.x = num5 / 2f;
		newPos.y = 0f;
		num7 = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x + num9 * Mathf.Cos(num7);
		vector.y = oldPos.y + num9 * Mathf.Sin(num7);
		array[1] = newPos.x - num4;
		array2[1] = newPos.y - num5;
		for (int l = 0; l < 8; l++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y - num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(num7);
				array2[0] = vector.y - num8 * Mathf.Sin(num7);
			}
			scene_kind_4_trace_count[num6 + l] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + l]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = Screen.width;
		oldPos.y = num5 / 2f;
		newPos.x = num5 / 2f;
		newPos.y = Screen.height;
		num7 = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x + num9 * Mathf.Cos(num7);
		vector.y = oldPos.y - num9 * Mathf.Sin(num7);
		array[1] = newPos.x - num4;
		array2[1] = newPos.y + num5;
		for (int m = 0; m < 8; m++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x - num8 * Mathf.Cos(0f - num7 - Mathf.PI);
				array2[0] = vector.y - num8 * Mathf.Sin(0f - num7 - Mathf.PI);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(0f - num7);
				array2[0] = vector.y - num8 * Mathf.Sin(0f - num7);
			}
			scene_kind_4_trace_count[num6 + m] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + m]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = (float)Screen.width - num5 / 2f;
		oldPos.y = 0f;
		newPos.x = 0f;
		newPos.y = (float)Screen.height - num5 / 2f;
		num7 = Mathf.Acos((oldPos.x - newPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x + num9 * Mathf.Cos(num7);
		vector.y = oldPos.y - num9 * Mathf.Sin(num7);
		array[1] = newPos.x - num4;
		array2[1] = newPos.y + num5;
		for (int n = 0; n < 8; n++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x - num8 * Mathf.Cos(0f - num7 - Mathf.PI);
				array2[0] = vector.y - num8 * Mathf.Sin(0f - num7 - Mathf.PI);
			}
			else
			{
				array[0] = vector.x - num8 * Mathf.Cos(0f - num7);
				array2[0] = vector.y - num8 * Mathf.Sin(0f - num7);
			}
			scene_kind_4_trace_count[num6 + n] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + n]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = num5 / 2f;
		oldPos.y = 0f;
		newPos.x = Screen.width;
		newPos.y = (float)Screen.height - num5 / 2f;
		num7 = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x - num9 * Mathf.Cos(num7);
		vector.y = oldPos.y - num9 * Mathf.Sin(num7);
		array[1] = newPos.x + num4;
		array2[1] = newPos.y + num5;
		for (int num10 = 0; num10 < 8; num10++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y + num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			else
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7);
				array2[0] = vector.y + num8 * Mathf.Sin(num7);
			}
			scene_kind_4_trace_count[num6 + num10] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + num10]);
			num8 -= num4;
		}
		num6 += 8;
		oldPos.x = 0f;
		oldPos.y = num5 / 2f;
		newPos.x = (float)Screen.width - num5 / 2f;
		newPos.y = (float)Screen.height;
		num7 = Mathf.Acos((newPos.x - oldPos.x) / MathfAide.CalcDistance(newPos.x, newPos.y, oldPos.x, oldPos.y));
		num8 = num4 * 4f;
		num9 = num8 + num4 / 2f;
		vector.x = oldPos.x - num9 * Mathf.Cos(num7);
		vector.y = oldPos.y - num9 * Mathf.Sin(num7);
		array[1] = newPos.x + num4;
		array2[1] = newPos.y + num5;
		for (int num11 = 0; num11 < 8; num11++)
		{
			if (num8 < 0f)
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7 + Mathf.PI);
				array2[0] = vector.y + num8 * Mathf.Sin(num7 + Mathf.PI);
			}
			else
			{
				array[0] = vector.x + num8 * Mathf.Cos(num7);
				array2[0] = vector.y + num8 * Mathf.Sin(num7);
			}
			scene_kind_4_trace_count[num6 + num11] = MathfAide.BulidLinear(array, array2, 2, num3, ref scene_kind_4_trace[num6 + num11]);
			num8 -= num4;
		}
		num6 += 8;
	}

	public void BuildSceneKind5Trace(ref float angle1, ref float angle2, out float[] rotateCount)
	{
		// The array is recreated on every call because the loops below only append to each list.
		// Reusing the old lists would stack a second set of points onto the first.
		scene_kind_5_trace = new List<Vector3>[236];
		rotateCount = new float[10];
		int num = 0;
		float num2 = ((float)Screen.height / 768f);
		float num3 = (((float)Screen.height - 200f * num2) / 2f);
		// This step is applied to every ring loop. Changing it changes all rotateCount values,
		// since they are sweep / step.
		float num4 = 0.02617994f;
		float num5 = (5f * (float)Screen.width / 1366f);
		Vector3[] t = new Vector3[100];
		Vector3[] array = new Vector3[2];
		// The two ring centres are a quarter of the width in from each side, at the same height.
		array[0].x = (float)Screen.width / 4f;
		array[0].y = num3 + 100f * num2;
		array[1].x = (float)Screen.width - (float)Screen.width / 4f;
		array[1].y = num3 + 100f * num2;
		// Each count is a total sweep divided by the per-step angle. The step is 0.02617994
		// (pi/120, 1.5 degrees), so rotateCount[0] = 4*pi / (pi/120) = 480 steps. Every entry must
		// stay equal to the upper bound of the matching loop below.
		rotateCount[0] = 12.566371f / num4;
		rotateCount[1] = 14.137168f / num4;
		rotateCount[2] = 15.707963f / num4;
		rotateCount[3] = 16.493362f / num4;
		rotateCount[4] = 17.278759f / num4;
		rotateCount[5] = 17.802359f / num4;
		rotateCount[6] = 18.325958f / num4;
		rotateCount[7] = 18.849556f / num4;
		rotateCount[8] = 19.373156f / num4;
		rotateCount[9] = 19.896755f / num4;
		// These equal the sweeps of the two single centre paths built last, so the caller gets
		// their final rotation.
		angle1 = 19.373156f;
		angle2 = 19.896755f;
		// Using <= with a float step lets the last step land on either side of the bound because
		// of rounding. Path lengths can therefore differ by one point from the exact count.
		for (float num6 = 0f; num6 <= 12.566371f; num6 += num4)
		{
			MathfAide.BuildCircle(array[0].x, array[0].y, num3, ref t, 40, num6, num4);
			for (int i = 0; i < 40; i++)
			{
				if (scene_kind_5_trace[i] == null)
				{
					scene_kind_5_trace[i] = new List<Vector3>();
				}
				scene_kind_5_trace[i].Add(t[i]);
			}
		}
		num += 40;
		for (float num7 = 0f; num7 <= 14.137168f; num7 += num4)
		{
			MathfAide.BuildCircle(array[1].x, array[1].y, num3, ref t, 40, num7, num4);
			for (int j = 0; j < 40; j++)
			{
				if (scene_kind_5_trace[num + j] == null)
				{
					scene_kind_5_trace[num + j] = new List<Vector3>();
				}
				scene_kind_5_trace[num + j].Add(t[j]);
			}
		}
		num += 40;
		for (float num8 = 0f; num8 <= 15.707963f; num8 += num4)
		{
			// Each inner ring is a fixed scaled distance inside the previous one on the same
			// centre, and inner rings spin longer before scattering.
			MathfAide.BuildCircle(array[1].x, array[1].y, num3 - 34.5f * num2, ref t, 40, num8, num4);
			for (int k = 0; k < 40; k++)
			{
				if (scene_kind_5_trace[num + k] == null)
				{
					scene_kind_5_trace[num + k] = new List<Vector3>();
				}
				scene_kind_5_trace[num + k].Add(t[k]);
			}
		}
		num += 40;
		for (float num9 = 0f; num9 <= 16.493362f; num9 += num4)
		{
			MathfAide.BuildCircle(array[0].x, array[0].y, num3 - 36f * num2, ref t, 40, num9, num4);
			for (int l = 0; l < 40; l++)
			{
				if (scene_kind_5_trace[num + l] == null)
				{
					scene_kind_5_trace[num + l] = new List<Vector3>();
				}
				scene_kind_5_trace[num + l].Add(t[l]);
			}
		}
		num += 40;
		for (float num10 = 0f; num10 <= 17.278759f; num10 += num4)
		{
			MathfAide.BuildCircle(array[0].x, array[0].y, num3 - 36f * num2 - 56f * num2, ref t, 24, num10, num4);
			for (int m = 0; m < 24; m++)
			{
				if (scene_kind_5_trace[num + m] == null)
				{
					scene_kind_5_trace[num + m] = new List<Vector3>();
				}
				scene_kind_5_trace[num + m].Add(t[m]);
			}
		}
		num += 24;
		for (float num11 = 0f; num11 <= 17.802359f; num11 += num4)
		{
			MathfAide.BuildCircle(array[1].x, array[1].y, num3 - 34.5f * num2 - 58.5f * num2, ref t, 24, num11, num4);
			for (int n = 0; n < 24; n++)
			{
				if (scene_kind_5_trace[num + n] == null)
				{
					scene_kind_5_trace[num + n] = new List<Vector3>();
				}
				scene_kind_5_trace[num + n].Add(t[n]);
			}
		}
		num += 24;
		for (float num12 = 0f; num12 <= 18.325958f; num12 += num4)
		{
			MathfAide.BuildCircle(array[1].x, array[1].y, num3 - 34.5f * num2 - 58.5f * num2 - 65f * num2, ref t, 13, num12, num4);
			for (int num13 = 0; num13 < 13; num13++)
			{
				if (scene_kind_5_trace[num + num13] == null)
				{
					scene_kind_5_trace[num + num13] = new List<Vector3>();
				}
				scene_kind_5_trace[num + num13].Add(t[num13]);
			}
		}
		num += 13;
		for (float num14 = 0f; num14 <= 18.849556f; num14 += num4)
		{
			MathfAide.BuildCircle(array[0].x, array[0].y, num3 - 36f * num2 - 56f * num2 - 68f * num2, ref t, 13, num14, num4);
			for (int num15 = 0; num15 < 13; num15++)
			{
				if (scene_kind_5_trace[num + num15] == null)
				{
					scene_kind_5_trace[num + num15] = new List<Vector3>();
				}
				scene_kind_5_trace[num + num15].Add(t[num15]);
			}
		}
		num += 13;
		for (float num16 = 0f; num16 <= 19.373156f; num16 += num4)
		{
			// The two last slots are single fish at each centre. They only turn in place, with z
			// as the heading (starting at -pi/2), and gain no position change until the exit line.
			t[0].x = array[0].x;
			t[0].y = array[0].y;
			t[0].z = 0f - Mathf.PI / 2f + num16;
			if (scene_kind_5_trace[num] == null)
			{
				scene_kind_5_trace[num] = new List<Vector3>();
			}
			scene_kind_5_trace[num].Add(t[0]);
		}
		num++;
		for (float num17 = 0f; num17 <= 19.896755f; num17 += num4)
		{
			t[0].x = array[1].x;
			t[0].y = array[1].y;
			t[0].z = 0f - Mathf.PI / 2f + num17;
			if (scene_kind_5_trace[num] == null)
			{
				scene_kind_5_trace[num] = new List<Vector3>();
			}
			scene_kind_5_trace[num].Add(t[0]);
		}
		num++;
		float[] array2 = new float[2];
		float[] array3 = new float[2];
		List<Vector3> myList = new List<Vector3>();
		for (int num18 = 0; num18 < scene_kind_5_trace.Length; num18++)
		{
			// This reads the last point of every one of the 236 slots, so every slot must already
			// be non-null and non-empty. Each angle loop starts at 0 and its bound is above 0, so
			// it runs at least once. The slot total 40*4 + 24*2 + 13*2 + 2 = 236 has to match the
			// array length.
			Vector3 vector = scene_kind_5_trace[num18][scene_kind_5_trace[num18].Count - 1];
			array2[0] = vector.x;
			array3[0] = vector.y;
			// The z of the last point is read as a heading angle, and the exit line is drawn along
			// it. That makes each fish leave the ring in the direction it last faced.
			GetTargetPoint(vector.x, vector.y, vector.z, out array2[1], out array3[1]);
			MathfAide.BuildLinear(array2, array3, 2, ref myList, num5);
			// The exit segment is appended after the circular part, so each kind-5 path is the
			// spin followed by a straight flight off screen.
			CopyTolist(myList, ref scene_kind_5_trace[num18]);
		}
	}

	/// <summary>
	/// This appends to the target list and does not replace it.
	/// </summary>
	private void CopyTolist(List<Vector3> form, ref List<Vector3> to)
	{
		for (int i = 0; i < form.Count; i++)
		{
			to.Add(form[i]);
		}
	}

	/// <summary>
	/// Normalises to [0, 2*pi). The first loop only lifts values at or below -2*pi, and the single
	/// add then fixes what is left of a negative value. For example, -7 becomes -7 + 2*pi = -0.717,
	/// then 5.566.
	/// </summary>
	private float angle_range(float angle)
	{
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

	private void GetTargetPoint(float src_x_pos, float src_y_pos, float angle, out float target_x_pos, out float target_y_pos)
	{
		// angle_range maps the heading into [0, 2*pi), so each branch below only has to test one
		// quadrant range.
		angle = angle_range(angle);
		// Angle exactly 0 fails this test and falls to the last branch. That branch uses the same
		// right-edge target, so the result is the same.
		if (angle > 0f && angle < Mathf.PI / 2f)
		{
			// Targets sit 300 px beyond the left or right edge. The y value follows the heading's
			// tangent from the source point to that x.
			target_x_pos = (float)Screen.width + 300;
			target_y_pos = src_y_pos + ((float)Screen.width - src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else if (angle >= Mathf.PI / 2f && angle < Mathf.PI)
		{
			target_x_pos = -300f;
			target_y_pos = src_y_pos - (src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else if (angle >= Mathf.PI && angle < Mathf.PI * 3f / 2f)
		{
			target_x_pos = -300f;
			target_y_pos = src_y_pos - (src_x_pos + 300f) * Mathf.Tan(angle);
		}
		else
		{
			target_x_pos = (float)Screen.width + 300;
			target_y_pos = src_y_pos + ((float)Screen.width - src_x_pos + 300f) * Mathf.Tan(angle);
		}
	}

	public class RotateTrace
	{
		public int index;

		public float angle;

		/// <summary>
		/// The starting angle is the per-step angle times the count, so it equals the total
		/// rotation after count steps.
		/// </summary>
		public RotateTrace(int count, float angle)
		{
			index = count;
			this.angle = angle * (float)count;
		}

		public RotateTrace()
		{
		}
	}
}
