using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a tube mesh along a smooth curve (Catmull-Rom) through points. Its vertices run ring by
/// ring along the curve.
/// </summary>
public class GV_Spline
{
    int sides;
    float radius;

    public GV_Spline(int sides, float radius)
    {
        this.sides = sides;
        this.radius = radius;
    }

    /// <summary>
    /// A guide point (the first when extendsLeft, the last when extendsRight) only shapes the curve
    /// and is not drawn. The tube starts startT of the way into the first drawn segment and ends endT
    /// of the way into the last; steps samples a segment; the radius is multiplied by scale.
    /// </summary>
    public Mesh CreateMesh(Vector3[] points, int steps, float startT, float endT, bool extendsLeft, bool extendsRight, float scale)
    {
        int first = extendsLeft ? 1 : 0;
        int last = points.Length - (extendsRight ? 2 : 1);
        List<Vector3> centres = new List<Vector3>();

        for (int s = first; s < last; s++)
        {
            float t0 = s == first ? Mathf.Clamp01(startT) : 0f;
            float t1 = s == last - 1 ? Mathf.Clamp01(endT) : 1f;
            for (int k = s == first ? 0 : 1; k <= steps; k++)
            {
                centres.Add(CurvePoint(points, s, t0 + (t1 - t0) * k / steps));
            }
        }

        return Tube(centres, radius * scale);
    }

    static Vector3 CurvePoint(Vector3[] p, int s, float t)
    {
        // At the ends of the points, a neighbour mirrored through the last point steers the curve.
        Vector3 p1 = p[s], p2 = p[s + 1];
        Vector3 p0 = s > 0 ? p[s - 1] : 2f * p1 - p2;
        Vector3 p3 = s + 2 < p.Length ? p[s + 2] : 2f * p2 - p1;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
    }

    Mesh Tube(List<Vector3> centres, float r)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        Vector3 normal = Vector3.zero;

        for (int i = 0; i < centres.Count; i++)
        {
            Vector3 tangent = (centres[Mathf.Min(i + 1, centres.Count - 1)] - centres[Mathf.Max(i - 1, 0)]).normalized;
            // The ring's frame is carried along the curve so that the tube does not twist.
            normal = i == 0 ? Vector3.Cross(tangent, Mathf.Abs(tangent.y) < 0.99f ? Vector3.up : Vector3.right) : normal - Vector3.Project(normal, tangent);
            normal = normal.normalized;
            Vector3 binormal = Vector3.Cross(tangent, normal);

            for (int j = 0; j < sides; j++)
            {
                float a = 2f * Mathf.PI * j / sides;
                vertices.Add(centres[i] + r * (Mathf.Cos(a) * normal + Mathf.Sin(a) * binormal));
                if (i > 0)
                {
                    int v = i * sides + j, next = i * sides + (j + 1) % sides;
                    triangles.AddRange(new[] { v - sides, v, next - sides, next - sides, v, next });
                }
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
