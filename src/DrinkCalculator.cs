/*
 * Geometry for liquid in a box with its lower-left corner at the origin: from a volume and a
 * surface direction it finds the surface's distance from that corner, and from a distance it finds
 * the volume. GetDisplacementFromCorner solves a quadratic whose terms switch on according to
 * which box edges the surface crosses, then checks the root with GetVolume. OutFlow tests where
 * the surface meets a rect's top edge for a given corner and returns a spill length and a pressure
 * distance for CalculateFlowRate.
 */
using UnityEngine;

public class DrinkCalculator
{
    public static float GetDisplacementFromCorner(float volume, float width, float height, Vector2 direction)
    {
        var angle = Vector3.Angle(direction, Vector3.right);
        //x轴或者y轴平行
        if (angle < 0.2 || Mathf.Abs(90f - angle) < 0.2)
        {
            // Near 90° the surface is horizontal, so its height is volume/width; near 0° it is
            // vertical, so its distance is volume/height. E.g. volume 12 in a 4-wide box gives 3.
            return angle >= 0.2 ? volume / width : volume / height;
        }
        

        //从左上到右下
        var leftRightLine = direction.GetPerpendicularLine(new Vector2(0f, height));
        //从右下到左上
        var downTopLine = direction.GetPerpendicularLine(new Vector2(width, 0f));

        Line minLine;
        Line maxLine;
        var isLeftRightMinLine = false;
        //确定哪条是最小值线
        var leftDistance = leftRightLine.GetDistanceToPoint(Vector2.zero);
        var rightDistance = downTopLine.GetDistanceToPoint(Vector2.zero);
        if (rightDistance > leftDistance)
        {
            minLine = leftRightLine;
            maxLine = downTopLine;
            isLeftRightMinLine = false;
        }
        else
        {
            minLine = downTopLine;
            maxLine = leftRightLine;
            isLeftRightMinLine = true;
        }

        // x1 and x2 are the volumes at the nearer and farther corner: up to x1 no correction
        // applies, between them one pair of terms does, past x2 both do.
        var x1 = GetVolume(width, height, minLine.GetDistanceToPoint(Vector2.zero), direction);
        var x2 = GetVolume(width, height, maxLine.GetDistanceToPoint(Vector2.zero), direction);
        var deltaXTanX = -Mathf.Tan((90 - angle) * Mathf.Deg2Rad) /
                         (Mathf.Cos(angle * Mathf.Deg2Rad) * Mathf.Cos(angle * Mathf.Deg2Rad));
        var deltaXTanY = 2 * width * Mathf.Tan((90 - angle) * Mathf.Deg2Rad) / Mathf.Cos(angle * Mathf.Deg2Rad);
        var deltaXTanZ = -width * width * Mathf.Tan((90 - angle) * Mathf.Deg2Rad);
        var deltaYTanX = -Mathf.Tan(angle * Mathf.Deg2Rad) /
                         (Mathf.Sin(angle * Mathf.Deg2Rad) * Mathf.Sin(angle * Mathf.Deg2Rad));
        var deltaYTanY = 2 * height * Mathf.Tan(angle * Mathf.Deg2Rad) / Mathf.Sin(angle * Mathf.Deg2Rad);
        var deltaYTanZ = -height * height * Mathf.Tan(angle * Mathf.Deg2Rad);
        bool isXSet;
        bool isYSet;
        if (volume <= x1)
        {
            isXSet = false;
            isYSet = false;
        }
        else if (volume <= x2)
        {
            isYSet = isLeftRightMinLine;
            isXSet = !isLeftRightMinLine;
        }
        else
        {
            isXSet = true;
            isYSet = true;
        }

        // Uncorrected, 2·volume = a·d² with a = tan + cot. E.g. at 45° a = 2, so volume 2 gives d
        // = √2, where GetVolume finds intercepts 2 and 2, area 2.
        var a = Mathf.Tan(angle * Mathf.Deg2Rad) + Mathf.Tan((90 - angle) * Mathf.Deg2Rad) + (isYSet ? deltaXTanX : 0f) +
                (isXSet ? deltaYTanX : 0f);
        var b = (isYSet ? deltaXTanY : 0f) + (isXSet ? deltaYTanY : 0f);
        var c = -2 * volume + (isYSet ? deltaXTanZ : 0f) + (isXSet ? deltaYTanZ : 0f);
        // When the squared terms cancel, the equation is linear and d = -c/b.
        if (Mathf.Abs(a) <= 0.01f)
        {
            var result = -c / b;
            var calculatedVolume = GetVolume(width, height, result, direction);
            if (Mathf.Abs(calculatedVolume - volume) > 0.1f)
            {
                Debug.LogError($"Volume Not Matched Calculated Vol:{calculatedVolume} Real Vol:{volume}");
            }
           
            return result;
        }

        var v = b * b - 4 * a * c;
        // Only result1 is returned; result2 and the residuals y1, y2 serve the log message, and a
        // mismatch above 0.1 is logged without changing the result.
        var result1 = (-b + Mathf.Sqrt(v)) / (2 * a);
        var result2 = (-b - Mathf.Sqrt(v)) / (2 * a);
        var realVolume = GetVolume(width, height, result1, direction);
        var y1 = a * result1 * result1 + b * result1 + c;
        var y2 = a * result2 * result2 + b * result2 + c;
        if (Mathf.Abs(realVolume - volume) > 0.1f)
        {
            Debug.LogError($"Volume Not Matched Calculated Vol:{realVolume} Real Vol:{volume} Equation Volume:{y1} 2 V:{y2}");
        }
        return result1;
    }

    /// <summary>
    /// 矩形,和直线相交的体积。假设行向量为（0，0）
    /// </summary>
    /// <param name="width">矩形宽</param>
    /// <param name="height">矩形高</param>
    /// <param name="heightFromCorner">从左下角到直线的距离（只能垂直距离）</param>
    /// <param name="relativeDirection">直线的方向</param>
    /// <returns>返回体积</returns>
    public static float GetVolume(float width, float height, float heightFromCorner, Vector2 relativeDirection)
    {
        var angle = Vector3.Angle(relativeDirection, Vector3.right);
        if (angle >= 0.2 && Mathf.Abs(90f - angle) >= 0.2)
        {
            var line = new Line(relativeDirection.normalized);
            var drinkLine = line.GetPerpendicularLine(relativeDirection.normalized * heightFromCorner);

            var verticalLine = new Line(){IsVertical = true, XVertical = 0f};
            // a is where the surface meets x = 0 and b where it meets y = 0; half their product is
            // the triangle under the surface.
            var a = Line.GetCrossPoint(verticalLine, drinkLine);
            var b = Line.GetCrossPoint(new Line(0f, 0f), drinkLine);
            var s1 = 0f;
            if (a.y > height)
            {
                var horLine = new Line(0f, height);
                // s1 removes the part above height, s2 the part right of width. E.g. width 4,
                // height 3, intercepts 5 and 5: 12.5 − 2 − 0.5 = 10.
                s1 = 0.5f * (a.y - height) * Line.GetCrossPoint(horLine, drinkLine).x;
            }

            var s2 = 0f;
            if (b.x > width)
            {
                verticalLine = new Line() {IsVertical = true, XVertical = width};
                s2 = 0.5f * (b.x - width) * Line.GetCrossPoint(verticalLine, drinkLine).y;
            }

            return 0.5f * b.x * a.y - s1 - s2;
        }

        //x轴或者y轴平行
        return angle >= 0.2 ? heightFromCorner * width : heightFromCorner * height;
    }

    public static float GetDisplacementFromCornerWithAdjustment(float volume, float width, float height, Vector2 direction, int counter = 10)
    {
        // Each pass repeats the same computation, so only the tolerance changes: pass i accepts
        // when the error is below i·0.1, pass 0 never does, and otherwise the unnormalised
        // direction is used.
        for (int i = 0; i < counter; i++)
        {
            var dir = direction.normalized;
            var result = GetDisplacementFromCorner(volume, width, height, dir.normalized);
            if (Mathf.Abs(GetVolume(width, height, result, dir) - volume) < i * 0.1f)
            {
                return result;
            }
        }

        //返回默认值
        return GetDisplacementFromCorner(volume, width, height, direction);
    }

    public static bool OutFlow(Rect rect, Line line,Corner corner, out float exceedLength, out float pressure)
    {
        // screenLine is the rect's top edge, y = yMax, where spill is measured.
        Line screenLine = new Line(0f, rect.yMax);
        // When |line.M| is within float.Epsilon, only top corners report spill, over the full
        // width, with pressure taken to the top-right corner.
        if (Mathf.Abs(line.M) <= float.Epsilon)
        {
            if (corner == Corner.TopLeft || corner == Corner.TopRight)
            {
                //越界长度
                exceedLength = rect.width;
                //压力
                pressure = line.GetDistanceToPoint(new Vector2(rect.xMax, rect.yMax));
                return true;
            }
            else
            {
                exceedLength = 0f;
                pressure = 0f;
                return false;
            }

        }
        var cross = Line.GetCrossPoint(screenLine, line);
        //确保drink直线在矩形内，非水平情况下
        if ((corner == Corner.LowerLeft || corner == Corner.LowerRight) && (cross.x < rect.x || cross.x > rect.xMax))
        {
            // For a lower corner, a crossing outside the rect's horizontal span reports no spill.
            exceedLength = 0f;
            pressure = 0f;
            return false;
        }
        if (corner == Corner.LowerLeft)
        {
            //越界长度
            exceedLength = cross.x - rect.x;
            //压力
            pressure = line.GetDistanceToPoint(new Vector2(rect.x, rect.yMax));
            return true;
        }
        else if (corner == Corner.LowerRight)
        {
            exceedLength = rect.xMax - cross.x;
            pressure = line.GetDistanceToPoint(new Vector2(rect.xMax, rect.yMax));
            return true;
        }
        else if (corner == Corner.TopLeft)
        {
            // Top corners clamp the length to 0..width, so a crossing outside the rect gives 0 or
            // the full width.
            exceedLength = Mathf.Clamp(cross.x - rect.x,0f, rect.width);
            pressure = line.GetDistanceToPoint(new Vector2(rect.x, rect.yMax));
            return true;
        }
        else if (corner == Corner.TopRight)
        {
            exceedLength = Mathf.Clamp(rect.xMax - cross.x,0f,rect.width);
            pressure = line.GetDistanceToPoint(new Vector2(rect.xMax, rect.yMax));
            return true;
        }
        // Any other Corner value reports spill with zero length and pressure.
        pressure = 0f;
        exceedLength = 0f;
        return true;
    }

    public static float CalculateFlowRate(float exceedLength, float pressure)
    {
        // Both inputs plus one: length 2 and pressure 0.5 give 3.5, and zero inputs still give 1.
        return exceedLength + pressure + 1;
    }
}
