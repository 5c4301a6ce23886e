/*
 * RenderModel starts a coroutine that reads the current ModelItem's points from the database,
 * feeds them through the shared spline ten segments a frame, and appends each part's vertices and
 * offset triangles to one list. Only after the last part does it destroy the previous model
 * object, parent the new one under the models transform, and update enabledModel,
 * enabledModelClass and currentModelObj together. The loading panel shows finished segments out of
 * the total and is closed at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GenomeBrowser
{
    /// <summary>
    /// Shows the current model as one tube mesh with a collider under GenomeManager's models,
    /// replacing the model shown before. The mesh is built over several frames behind the loading
    /// panel.
    /// </summary>
    public class GV_ModelVisuals : MonoBehaviour
    {
        public Material modelMaterial;

        public void RenderModel()
        {
            StartCoroutine(RenderModel_enum());
        }

        IEnumerator RenderModel_enum()
        {
            GenomeManager manager = GenomeManager.Instance;
            ModelItem item = manager.GB_ManageModelData.currentModel;
            GV_Model model = manager.database.GetModel(item.file);
            GV_Spline spline = manager.render.geneSpline;
            // n points give n - 1 segments; with fewer than two points the loop never runs and the
            // object gets an empty mesh.
            int segments = model.Points.Count - 1;
            int segmentsPerFrame = 10;

            manager.LoadingManager.SetupLoading("Loading Model", item.label, 0, segments);
            manager.LoadingManager.target = manager.Player.playerCam;
            manager.LoadingManager.SetupLocation();

            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            for (int start = 0; start < segments; start += segmentsPerFrame)
            {
                int end = Mathf.Min(start + segmentsPerFrame, segments);
                // Each part takes the point before and after it as guides, so the parts join
                // smoothly.
                int from = Mathf.Max(start - 1, 0);
                // With 25 segments the parts cover 0-10, 10-20 and 20-25; the middle part takes
                // points 9 to 21, and with both guide flags set CreateMesh draws only segments 10
                // to 19.
                int to = Mathf.Min(end + 1, segments);
                Vector3[] points = new Vector3[to - from + 1];
                for (int i = from; i <= to; i++)
                {
                    points[i - from] = model.Points[i].Position;
                }

                Mesh part = spline.CreateMesh(points, manager.render.interpolateSteps, 0f, 1f, start > 0, end < segments, 1f);
                foreach (int t in part.triangles)
                {
                    // Each part numbers its vertices from zero, so its indices are shifted by the
                    // count gathered so far, which is why the AddRange comes after this loop.
                    triangles.Add(t + vertices.Count);
                }
                vertices.AddRange(part.vertices);

                manager.LoadingManager.SetFraction(end, segments);
                manager.LoadingManager.SetMessageFractionFull();
                if (end < segments)
                {
                    yield return null;
                }
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();

            if (manager.currentModelObj != null)
            {
                Destroy(manager.currentModelObj);
            }

            GameObject modelObj = new GameObject(item.label);
            modelObj.transform.SetParent(manager.models, false);
            modelObj.AddComponent<MeshFilter>().sharedMesh = mesh;
            modelObj.AddComponent<MeshRenderer>().material = modelMaterial;
            modelObj.AddComponent<MeshCollider>().sharedMesh = mesh;

            manager.enabledModel = item.file;
            manager.enabledModelClass = model;
            manager.currentModelObj = modelObj;

            manager.LoadingManager.SetFraction(0, 0);
            manager.LoadingManager.SetMessageFractionFull();
            manager.LoadingManager.EndLoading();
        }
    }
}
