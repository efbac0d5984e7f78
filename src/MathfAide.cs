using UnityEngine;
using System.Collections.Generic;
using cyteLix.Net.protcol;
using DG.Tweening;

//工具
public class MathfAide
{
    /// <summary>
    /// Score thresholds, paired index by index with the coin counts in kCointCount.
    /// </summary>
    static int[] kCoinCountEnum = new int[] { 0, 100, 1000, 10000, 100000 };
    static int[] kCointCount = new int[] { 2, 3, 4, 5, 6 };

    //阶乘
    public static int Factorial(int number)
    {
        int ivalue = 1;
        int itemp = number;

        for (int i = 0; i < number; ++i)
        {
            ivalue *= itemp;
            --itemp;
        }
        return ivalue;
    }

    //组合数
    public static int Combination(int count, int r)
    {
        // This inherits Factorial's limit, so count must be 12 or less, which caps Bezier curves
        // at 13 control points.
        return Factorial(count) / (Factorial(r) * Factorial(count - r));
    }

    //计算两点距离
    public static float CalcDistance(float x1, float y1, float x2, float y2)
    {
        return Mathf.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }

    /// <summary>
    /// The result is in radians with a quarter turn added; two equal points give 0.
    /// </summary>
    public float CalcAngle(float x1, float y1, float x2, float y2)
    {
        float distance = CalcDistance(x1, y1, x2, y2);
        if (distance == 0.0f)
            return 0.0f;
        float cosValue = (x1 - x2) / distance;
        float angle = Mathf.Acos(cosValue);
        if (y1 < y2)
            angle = Mathf.PI * 2 - angle;

        angle = angle + Mathf.PI / 2;
        return angle;
    }

    //等分计算实现移动线性轨迹计算
    public static void BuildLinear(float[] init_x, float[] init_y, int init_count, ref List<Vector3> trace_vector, float distance)
    {
        //step:1
        trace_vector = new List<Vector3>();
        trace_vector.Clear();

        //basic check
        if (init_count < 2)
            return;
        if (distance <= 0)
            return;

        //计算两点距离
        float fabs = CalcDistance(init_x[init_count - 1], init_y[init_count - 1], init_x[0], init_y[0]);
        if (fabs <= 0)
            return;
        //计算sin
        float sin_value = Mathf.Abs(init_y[init_count - 1] - init_y[0]) / fabs;
        // The angle is measured from the vertical, so the x step uses sin and the y step uses cos,
        // with signs taken from the end point.
        float angle = Mathf.Acos(sin_value);

        Vector3 temp;
        temp = new Vector3();
        temp.x = init_x[0];
        temp.y = init_y[0];

        trace_vector.Add(temp);
        float fdistance = 0;
        // The point at index k is k*distance from the start. The loop stops after passing the end,
        // and that overshoot is then snapped onto the end point. For example, a length of 10 with
        // distance 3 gives points at 0, 3, 6, 9 and 12, and the 12 becomes 10.
        while (fdistance < fabs)
        {
            int index = trace_vector.Count;
            if (init_x[init_count - 1] < init_x[0])
                temp.x = init_x[0] - Mathf.Sin(angle) * (distance * index);
            else
                temp.x = init_x[0] + Mathf.Sin(angle) * (distance * index);

            if (init_y[init_count - 1] < init_y[0])
                temp.y = init_y[0] - Mathf.Cos(angle) * (distance * index);
            else
                temp.y = init_y[0] + Mathf.Cos(angle) * (distance * index);

            trace_vector.Add(temp);
            fdistance = CalcDistance(temp.x, temp.y, init_x[0], init_y[0]);
        }

        Vector3 end = trace_vector[trace_vector.Count - 1];
        end.x = init_x[init_count - 1];
        end.y = init_y[init_count - 1];
        trace_vector[trace_vector.Count - 1] = end;
    }

    //线性计算
    public static int BulidLinear(float[] init_x, float[] init_y, int init_count, float speed, ref List<Vector3> path)
    {
        path=new List<Vector3>();
        path.Add(new Vector3(init_x[0], init_y[0], 0));
        path.Add(new Vector3(init_x[init_count - 1], init_y[init_count - 1], 0));

        return (int)(Vector3.Distance(path[0], path[1]) / speed) + 2;
    }


    public static void BuildLinear(FPoint[] points, int init_count, float distance, ref List<Vector3> trace_vector)
    {
        // Unlike the array version, this fills the caller's list in place, so the list must not be
        // null.
        trace_vector.Clear();
        if (init_count < 2)
            return;
        if (distance <= 0)
            return;

        //计算两点距离
        float fabs = CalcDistance(points[init_count - 1].x, points[init_count - 1].y, points[0].x, points[0].y);
        if (fabs <= 0)
            return;
        //计算sin
        float sin_value = Mathf.Abs(points[init_count - 1].y - points[0].y) / fabs;
        float angle = Mathf.Acos(sin_value);

        Vector3 temp;
        temp = new Vector3();
        temp.x = points[0].x;
        temp.y = points[0].y;

        trace_vector.Add(temp);
        float fdistance = 0;
        while (fdistance < fabs)
        {
            int index = trace_vector.Count;
            if (points[init_count - 1].x < points[0].x)
                temp.x = points[0].x - Mathf.Sin(angle) * (distance * index);
            else
                temp.x = points[0].x + Mathf.Sin(angle) * (distance * index);

            if (points[init_count - 1].y < points[0].y)
                temp.y = points[0].y - Mathf.Cos(angle) * (distance * index);
            else
                temp.y = points[0].y + Mathf.Cos(angle) * (distance * index);
            trace_vector.Add(temp);
            fdistance = CalcDistance(temp.x, temp.y, points[0].x, points[0].y);
        }

        Vector3 end = trace_vector[trace_vector.Count - 1];
        end.x = points[init_count - 1].x;
        end.y = points[init_count - 1].y;
        trace_vector[trace_vector.Count - 1] = end;
    }

    public static int BulidLinear(FPoint[] points,int init_count,float speed, ref List<Vector3> path)
    {
        path.Clear();
        path.Add(new Vector3(points[0].x, points[0].y, 0));
        path.Add(new Vector3(points[init_count - 1].x, points[init_count - 1].y, 0));

        return (int)(Vector3.Distance(path[0], path[1]) / speed) + 2;
    }




    /// <summary>
    /// Walks t in steps of 0.001 and keeps a point only when it lies at least distance from the
    /// last kept one. The exact end point at t = 1 is never added.
    /// </summary>
    public static void BuildBezier(FPoint[] points, int count, float distance, ref List<Vector3> trace_vector)
    {
        trace_vector.Clear();
        trace_vector.Add(new Vector3(points[0].x, points[0].y, 0));

        int i = 0;
        Vector3 pre_value = Vector3.zero;

        float t = 0;
        count = count - 1;
        Vector3 result = Vector3.zero;

        float temp = 0;
        for (t = 0; t < 1; t += 0.001f)
        {
            result.x = 0;
            result.y = 0;
            for (i = 0; i <= count; i++)
            {
                temp = Mathf.Pow(t, i) * Mathf.Pow(1 - t, count - i) * Combination(count, i);
                result.x += points[i].x * temp;
                result.y += points[i].y * temp;
            }

            float range = 0;
            if (trace_vector.Count > 0)
            {
                Vector3 temp_x = trace_vector[trace_vector.Count - 1];
                range = CalcDistance(temp_x.x, temp_x.y, result.x, result.y);
            }
            if ((range >= distance) || trace_vector.Count == 0)
            {
                trace_vector.Add(result);
                pre_value.x = result.x;
                pre_value.y = result.y;
            }
        }
    }

    public static void BuildBezier(float[] init_x, float[] init_y, int init_count, List<Vector3> trace_vector, float distance)
    {
        trace_vector.Clear();

        int i = 0;

        float t = 0;
        int count = init_count - 1;

        Vector3 result = Vector3.zero;
        float temp = 0;
        // Steps of 0.00001 take 100000 passes per curve. This version has no seeded start point,
        // so the first point comes from t = 0.
        for (t = 0; t <= 1.0f; t += 0.00001f)
        {
            result.x = 0;
            result.y = 0;
            for (i = 0; i <= count; i++)
            {
                temp = Mathf.Pow(t, i) * Mathf.Pow(1 - t, count - i) * Combination(count, i);
                result.x += init_x[i] * temp;
                result.y += init_y[i] * temp;
            }

            float range = 0;
            if (trace_vector.Count > 0)
            {
                Vector3 temp_x = trace_vector[trace_vector.Count - 1];
                range = CalcDistance(temp_x.x, temp_x.y, result.x, result.y);
            }
            if ((range >= distance) || trace_vector.Count == 0)
            {
                trace_vector.Add(result);
            }
        }
    }

    public static void BuildBezierFast(float[] init_x, float[] init_y, int init_count, List<Vector3> trace_vector, float distance)
    {
        trace_vector.Clear();

        int i = 0;

        float t = 0;
        int count = init_count - 1;

        Vector3 result = Vector3.zero;
        float temp = 0;
        // This is the coarse version with 101 samples, so point spacing can exceed distance on
        // fast curves.
        for (t = 0; t <= 1.0f; t += 0.01f)
        {
            result.x = 0;
            result.y = 0;
            for (i = 0; i <= count; i++)
            {
                temp = Mathf.Pow(t, i) * Mathf.Pow(1 - t, count - i) * Combination(count, i);
                result.x += init_x[i] * temp;
                result.y += init_y[i] * temp;
            }

            float range = 0;
            if (trace_vector.Count > 0)
            {
                Vector3 temp_x = trace_vector[trace_vector.Count - 1];
                range = CalcDistance(temp_x.x, temp_x.y, result.x, result.y);
            }
            if ((range >= distance) || trace_vector.Count == 0)
            {
                trace_vector.Add(result);
            }
        }
    }

    public static void BuildBezier_2(float[] init_x, float[] init_y, int init_count, List<Vector3> trace_vector, float distance)
    {
        trace_vector.Clear();
        Vector3 start = new Vector3(init_x[0], init_y[0], 0);
        trace_vector.Add(start);

        int i = 0;
        Vector3 pre_value = Vector3.zero;

        float t = 0;
        int count = init_count - 1;

        Vector3 result = Vector3.zero;
        float temp = 0;
        for (t = 0; t < 1.0f; t += 0.00001f)
        {
            result.x = 0;
            result.y = 0;
            for (i = 0; i <= count; i++)
            {
                temp = Mathf.Pow(t, i) * Mathf.Pow(1 - t, count - i) * Combination(count, i);
                result.x += init_x[i] * temp;
                result.y += init_y[i] * temp;
            }

            float range = 0;
            if (trace_vector.Count > 0)
            {
                Vector3 temp_x = trace_vector[trace_vector.Count - 1];
                range = CalcDistance(temp_x.x, temp_x.y, result.x, result.y);
            }
            if ((range >= distance) || trace_vector.Count == 0)
            {
                trace_vector.Add(result);
                pre_value.x = result.x;
                pre_value.y = result.y;
            }
        }
    }

    ///create fish 创建鱼阵
    public static void BuildCircle(float center_x, float center_y, float radius, Vector3[] fish_pos, int fish_count)
    {
        if (fish_count <= 0)
            return;

        // Places the fish evenly around the circle counterclockwise from angle 0; fish_pos must
        // hold at least fish_count entries.
        float angle = (Mathf.PI * 2) / fish_count;
        for (int i = 0; i < fish_count; ++i)
        {
            fish_pos[i].x = center_x + radius * Mathf.Cos(i * angle);
            fish_pos[i].y = center_y + radius * Mathf.Sin(i * angle);
        }
    }

    public static void BuildCircle(float center_x, float center_y, float radius, ref Vector3[] fish_pos, int fish_count, float rotate, float rotate_speed)
    {
        if (fish_count <= 0)
            return;

        float angle = (Mathf.PI * 2) / fish_count;
        Vector3 temp = new Vector3();
        for (int i = 0; i < fish_count; ++i)
        {
            temp.x = center_x + radius * Mathf.Cos(i * angle + rotate - rotate_speed);
            temp.y = center_y + radius * Mathf.Sin(i * angle + rotate - rotate_speed);

            fish_pos[i].x = center_x + radius * Mathf.Cos(i * angle + rotate);
            fish_pos[i].y = center_y + radius * Mathf.Sin(i * angle + rotate);


            // z holds the heading in radians, taken from the chord back to the position
            // rotate_speed earlier. A zero chord falls back to pi/2.
            float distance = CalcDistance(fish_pos[i].x, fish_pos[i].y, temp.x, temp.y);
            if (distance != 0)
            {
                float cosValue = (fish_pos[i].x - temp.x) / distance;
                if (fish_pos[i].y - temp.y >= 0)
                    fish_pos[i].z = Mathf.Acos(cosValue);
                else
                    fish_pos[i].z = -Mathf.Acos(cosValue);
            }
            else
                fish_pos[i].z = Mathf.PI / 2;
        }
    }


    public static void BuildCircle(Vector3 center, float radius, ref Vector3[] path, int count, bool clockwise)
    {
        // A count of zero with a non-empty path divides by zero, so angle becomes infinity and the
        // loop does not run.
        if (path.Length == 0 || count > path.Length)
            return;

        float angle = Mathf.PI * 2 / count;
        for (int i = 0; i < count; ++i)
        {
            // Swapping sin and cos starts the circle at the top and runs it clockwise.
            if (clockwise)
            {
                path[i].x = center.x + radius * Mathf.Sin(i * angle);
                path[i].y = center.y + radius * Mathf.Cos(i * angle);
            }
            else
            {
                path[i].x = center.x + radius * Mathf.Cos(i * angle);
                path[i].y = center.y + radius * Mathf.Sin(i * angle);
            }
        }
    }

    public static int CoinCount(int score)
    {
        int count = 0;
        // Scans from the highest threshold down. A score of 500 gives 3 coins, and a score of
        // 250000 gives 6 + 150000/10000 = 21, capped at 20. A negative score gives 0.
        for (int i = kCoinCountEnum.Length - 1; i >= 0; i--)
        {
            if (score >= kCoinCountEnum[i])
            {
                if (i == kCoinCountEnum.Length - 1)
                {
                    count = kCointCount[i] + (score - kCoinCountEnum[i]) / 10000;
                    count = Mathf.Min(20, count);
                }
                else
                {
                    count = kCointCount[i];
                }
                return count;
            }
        }

        return count;
    }
}
