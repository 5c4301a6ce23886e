/*
 * Highlights the stretch of chromosome under the mouse. Each frame, HoverEffect casts a ray from
 * the main camera. On a hit it moves the point into the current model's local space, finds the two
 * consecutive data points that bracket it, and projects the hit onto that segment to get a
 * fraction. That fraction becomes a base-pair window of width. RenderMeshPartial turns the window
 * into a spline mesh through GV_Spline, which is drawn with the hover material, and
 * GV_DisplayGenes receives the segment and hit. A miss clears the highlighted genes once.
 * CheckClick then reads the isHovering flag set in the same frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRTK;

namespace GenomeBrowser
{
    [RequireComponent(typeof(VRTK_ControllerEvents))]
    public class GV_Controller : MonoBehaviour
    {
        VRTK_StraightPointerRenderer pointerRenderer;
        VRTK_Pointer pointer;
        VRTK_ControllerEvents controllerEvents;

        /// <summary>
        /// Spline builder shared by every hover mesh. It is created in Start and used by
        /// RenderMeshPartial.
        /// </summary>
        GV_Spline sp;

        /// <summary>
        /// The segment from the most recent hit. It is overwritten on each hit and kept on a miss.
        /// </summary>
        GV_Segment touched;
        /// <summary>
        /// In this class, only CalculateBasePairsImplicatedByHover writes these two values.
        /// </summary>
        public int bp_Start;
        public int bp_End;

        GameObject testingContainer;

        /// <summary>
        /// Base-pair span of the hover window, centred on the hover position. For example, a centre
        /// at 120000 gives 95000 to 145000.
        /// </summary>
        public int width;
        /// <summary>
        /// Lets a miss clear the highlighted genes only on the frame hovering stops, not on every
        /// frame.
        /// </summary>
        public bool isHovering;
        /// <summary>
        /// Chooses between the mesh-vertex search FindClosestDataPoint and the distance-based
        /// FindClosestDataPointOld with closestIsBefore.
        /// </summary>
        bool advancedHover = true;

        // Use this for initialization
        void Start()
        {
            pointer = GetComponent<VRTK_Pointer>();
            pointerRenderer = GetComponent<VRTK_StraightPointerRenderer>();
            controllerEvents = GetComponent<VRTK_ControllerEvents>();

            sp = new GV_Spline(5, 12 * 0.001f);
            // Set here, so any value entered for width in the inspector is replaced with 50000 at
            // Start.
            width = 50000;
        }



        // Update is called once per frame
        void Update()
        {
            // Hover runs first, so the click test sees this frame's isHovering.
            HoverEffect();
            CheckClick();
        }

        #region Hover Events

        private void CheckClick()
        {
            // True only on the frame the left button goes down while the ray is on a collider. It
            // only logs.
            if (Input.GetMouseButtonDown(0) && isHovering)
            {
                Debug.Log("SPAWN DARTA PANEL");
            }
        }

        #region not flat hover effect

        void HoverEffect()
        {
            RaycastHit hit = new RaycastHit();


            Ray r;
           
                // Camera.main needs a camera tagged MainCamera.
                r = Camera.main.ScreenPointToRay(Input.mousePosition);


            // The else at the end belongs to this Raycast test; the inner else belongs to the
            // collider check.
            if (Physics.Raycast(r, out hit))
                if (hit.collider != null)
                {
                    // Into the model's own space, where its vertices and data points lie.
                    hit.point = GenomeManager.Instance.currentModelObj.transform.InverseTransformPoint(hit.point);
                    Vector3 hitpoint = hit.point;
                    List<GV_DataPoint> points = GenomeManager.Instance.enabledModelClass.Points;
                    GV_Segment segment = new GV_Segment();
                    segment.sourceFile = GenomeManager.Instance.enabledModel;
                    GV_DataPoint point1 = new GV_DataPoint();
                    GV_DataPoint point2 = new GV_DataPoint();
                    if (advancedHover)
                    {
                        // The list holds the two consecutive points whose vertices bracket the hit.
                        var list = FindClosestDataPoint(hitpoint, points);
                        point1 = list[0];
                        point2 = list[1];
                    }
                    else
                    {
                        GV_DataPoint closest = FindClosestDataPointOld(hitpoint, points);

                        // When the closest point is at index 0, the segment runs from it to the
                        // next point. When it is the last point, the segment runs from the
                        // previous point to it.
                        if (closestIsBefore(hitpoint, closest, points))
                        {
                            point1 = closest;
                            point2 = points[points.IndexOf(closest) + 1];
                        }
                        else
                        {
                            point1 = points[points.IndexOf(closest) - 1];
                            point2 = closest;
                        }
                    }



                    segment.start = point1;
                    segment.end = point2;

                    var scale = new Vector3(1, 1, 1);
                    // Translation by the model's position only, with no rotation and scale 1. The
                    // mesh, built from local point positions, is therefore placed at the model's
                    // origin.
                    Matrix4x4 trs = Matrix4x4.TRS(GenomeManager.Instance.currentModelObj.transform.position, Quaternion.identity, scale);
                    float proj = GetProjectedRelativeDistance(hit, segment);
                    Mesh hoverMesh = CreateHoverMesh(proj, segment);

                    #region Two sided rendering
                    // Appends a copy of every triangle with its last two indices swapped, which
                    // reverses the winding so both faces render. For example, (0,1,2) gains
                    // (0,2,1).
                    var newTriangleArray = new List<int>(hoverMesh.triangles);
                    for (int i = 0; i < hoverMesh.triangles.Length / 3; i++)
                    {
                        newTriangleArray.Add(hoverMesh.triangles[3 * i + 0]);
                        newTriangleArray.Add(hoverMesh.triangles[3 * i + 2]);
                        newTriangleArray.Add(hoverMesh.triangles[3 * i + 1]);
                    }
                    hoverMesh.triangles = newTriangleArray.ToArray();
                    #endregion

                    // Graphics.DrawMesh draws for the current frame only, so the mesh is rebuilt
                    // and redrawn on every frame that has a hit.
                    Graphics.DrawMesh(hoverMesh, trs, GenomeManager.Instance.hoverMaterial, 1);
                    touched = segment;
                    isHovering = true;
                    GenomeManager.Instance.GV_DisplayGenes.ShowHighlightedGenes(segment, hit);
                }
                else
                {
                    if (isHovering) GenomeManager.Instance.GV_DisplayGenes.ClearHighlightedGenes();
                    isHovering = false;
                }
            else
            {
                if (isHovering) GenomeManager.Instance.GV_DisplayGenes.ClearHighlightedGenes();
                isHovering = false;
            }
        }
        #endregion


        /// <summary>
        /// Linear search for the vertex nearest to pos. The -1 sentinel accepts the first vertex.
        /// IndexOf returns the first equal vector, so duplicate vertices map to the earliest index,
        /// and an empty list gives -1.
        /// </summary>
        int closestVertex(Vector3 pos, System.Collections.ArrayList lis)
        {
            float min = -1;
            var output = new Vector3();
            foreach (Vector3 vec in lis)
            {
                var m = Vector3.Distance(pos, vec);
                if (m < min || min == -1)
                {
                    output = vec;
                    min = m;
                }
            }

            return lis.IndexOf(output);
        }

        /// <summary>
        /// Finds the vertex nearest the hit, then maps each data point to its own nearest vertex.
        /// It takes the first consecutive pair whose vertex indices enclose the hit's index. For
        /// example, points mapped to 0, 10 and 20 with the hit at vertex 14 give points[1] and
        /// points[2]. Fewer than two points leave the list empty.
        /// </summary>
        List<GV_DataPoint> FindClosestDataPoint(Vector3 pos, List<GV_DataPoint> points)
        {
            List<GV_DataPoint> output = new List<GV_DataPoint>();

            float min = -1;

            var pointList = new System.Collections.ArrayList(GenomeManager.Instance.currentModelObj.GetComponent<MeshFilter>().sharedMesh.vertices);

            var closestVec = new Vector3();

            foreach (Vector3 vec in pointList)
            {
                var m = Vector3.Distance(pos, vec);
                if (m < min || min == -1)
                {
                    closestVec = vec;
                    min = m;
                }
            }

            var closestIndex = pointList.IndexOf(closestVec);

            for (int i = 0; i < points.Count - 1; i++)
            {
                var pointVertexIndex = closestVertex(points[i].Position, pointList);
                var nextPointVertexIndex = closestVertex(points[(i + 1)].Position, pointList);

                // A hit on a mapped vertex belongs to the segment that ends there; one before the
                // first or after the last mapped vertex belongs to the first or the last segment.
                if ((pointVertexIndex <= closestIndex || i == 0) && (nextPointVertexIndex >= closestIndex || i == points.Count - 2))
                {
                    output.Add(points[i]);
                    output.Add(points[i + 1]);
                    break;
                }
            }

            return output;
        }

        //Ancient way of finding the two points a hitpoint was between
        GV_DataPoint FindClosestDataPointOld(Vector3 pos, List<GV_DataPoint> points)
        {
            float min = 1e9f;
            GV_DataPoint tmp = new GV_DataPoint();
            foreach (GV_DataPoint point in points)
            {
                float dist = Vector3.Distance(pos, point.Position);
                if (dist < min)
                {
                    tmp = point;
                    min = dist;
                }
            }
            return tmp;
        }

        //Ur-way of finding the two points a hitpoint was between
        bool closestIsBefore(Vector3 pos, GV_DataPoint closest, List<GV_DataPoint> points)
        {
            int index = points.IndexOf(closest);
            if (index == 0)
            {
                return true;
            }
            if (index == points.Count - 1)
            {
                return false;
            }
            GV_DataPoint before = points[index - 1];
            GV_DataPoint front = points[index + 1];
            Vector3 toBeforeVect = (closest.Position - before.Position).normalized;
            Vector3 toFrontVect = (closest.Position - front.Position).normalized;
            Vector3 toClickVect = (closest.Position - pos).normalized;

            if (Vector3.Distance(toBeforeVect, toClickVect) < Vector3.Distance(toFrontVect, toClickVect))
            {
                return false;
            }
            else
                return true;
        }
        //retrieve arguably location of hoverpoint
        public static float GetProjectedRelativeDistance(RaycastHit hit, GV_Segment segment)
        {
            float magnitude;
            Vector3 startUntilProject = Vector3.Project(hit.point - segment.start.Position, segment.end.Position - segment.start.Position);
            magnitude = startUntilProject.magnitude;

            float basePairLenghtInUnity = (segment.end.Position - segment.start.Position).magnitude;

            return magnitude / basePairLenghtInUnity;

        }

        private void CalculateBasePairsImplicatedByHover(float t, GV_DataPoint firstPoint, GV_DataPoint secondPoint, List<GV_DataPoint> points)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties to even. For Bp_index 1000
            // and 5000 at t 0.25, the middle is 2000, and a width of 50000 gives a start of
            // -23000, which is clamped to 0.
            int middle = Convert.ToInt32(firstPoint.Bp_index + (secondPoint.Bp_index - firstPoint.Bp_index) * t);
            bp_Start = middle - (width / 2);
            if (bp_Start < 0) bp_Start = 0;
            bp_End = middle + (width / 2);
            if (bp_End > points[points.Count - 1].Bp_index) bp_End = points[points.Count - 1].Bp_index;
        }

        Mesh CreateHoverMesh(float t, GV_Segment segment)
        {
            // Mathf.Lerp clamps t to the range 0 to 1, so the middle stays between the segment's
            // base pairs. Only the window's start is clamped here, at 0.
            int middle = Mathf.RoundToInt(Mathf.Lerp(segment.start.Bp_index, segment.end.Bp_index, t));
            return RenderMeshPartial(Mathf.Max(0, middle - (width / 2)), middle + (width / 2), GenomeManager.Instance.enabledModelClass, 1.8f);
        }

        Mesh RenderMeshPartial(int bpStart, int bpEnd, GV_Model model, float scale)
        {
            float projScale = 1f; // hacky way to increment the scake progresivly. currently not implemented correctly
            // Each index names the segment [i, i+1] that contains the base pair, so i+1 is a valid
            // index.
            int pointIndexBpStart = BinarySearchRenderedPoints(bpStart, model);
            int pointIndexBpEnd = BinarySearchRenderedPoints(bpEnd, model);

            GV_DataPoint dpStart = model.Points[pointIndexBpStart];
            GV_DataPoint dpStartNext = model.Points[pointIndexBpStart + 1];
            GV_DataPoint dpEnd = model.Points[pointIndexBpEnd];
            GV_DataPoint dpEndNext = model.Points[pointIndexBpEnd + 1];

            // Position of each cap inside its segment. For bpStart 1500 between 1000 and 3000 this
            // gives 0.25. Past the last point, endCapT exceeds 1.
            float startCapT = (float)(bpStart - dpStart.Bp_index) / (dpStartNext.Bp_index - dpStart.Bp_index);
            float endCapT = (float)(bpEnd - dpEnd.Bp_index) / (dpEndNext.Bp_index - dpEnd.Bp_index);

            List<Vector3> points = new List<Vector3>();

            bool extendsLeft = false;
            bool extendsRight = false;

            if (pointIndexBpStart > 0)
            {
                points.Add(model.Points[pointIndexBpStart - 1].Position * projScale);
                extendsLeft = true;
            }

            // Adds the points from the start segment's first point to the end segment's last
            // point. For segments 3 to 5 that is points 3 to 6. One neighbour is added on each
            // side when it exists, and the extends flags tell CreateMesh about it.
            for (int i = 0; i < ((pointIndexBpEnd - pointIndexBpStart) + 2); i++)
            {
                points.Add(model.Points[pointIndexBpStart + i].Position * projScale);
            }

            if (pointIndexBpEnd < model.Points.Count - 2)
            {
                points.Add(model.Points[pointIndexBpEnd + 2].Position * projScale);
                extendsRight = true;
            }

            int steps = 2;
            return sp.CreateMesh(points.ToArray(), steps, startCapT, endCapT, extendsLeft, extendsRight, scale);
        }


        /// <summary>
        /// Expects Bp_index to rise along the list. Returns the i with Bp_index[i] &lt;= position
        /// &lt; Bp_index[i+1]. For 0, 1000, 2000, 3000 and position 2500 it returns 2. A position
        /// at or past the last point falls back to the last middle examined (Count-2), and a
        /// position before the first point falls back to 0.
        /// </summary>
        public static int BinarySearchRenderedPoints(int position, GV_Model model)
        {
            List<GV_DataPoint> points = model.Points;
            int min = 0;
            int max = points.Count - 2;
            int result = 0;

            while (min <= max)
            {
                var middle = (max + min) / 2;
                var firstMid = points[middle];
                var secondMid = points[middle + 1];

                if (position < firstMid.Bp_index)
                {
                    max = middle - 1;
                }
                else if (position >= secondMid.Bp_index)
                {
                    min = middle + 1;
                }
                else
                {
                    return middle;
                }
                result = middle;
            }
            return result;
        }
        #endregion
    }

}
