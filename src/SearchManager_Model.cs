/*
 * Lets the user pick a base-pair range on the enabled genome model and jump to it.
 * EnableSubmitBtnCheck gates the submit button on the start and end fields, and ActivateNumpad
 * shows one number pad at a time. RunSearch reads the form and builds a tube mesh along the model
 * points covering the range, shown through a prefab. It flies the player close to the mesh with
 * the controller hidden, and after two seconds asks the player pointer to build a data panel for
 * it. BinarySearchRenderedPoints finds the model segment holding a base-pair position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GV_SettingsManager;
using GenomeBrowser;
using System;

public class SearchManager_Model : MonoBehaviour
{
    private string _Species = "Human";
    private string _GenomeSet = "GRCh37hg19";
    private string _ModelSet = "Models1";
    private string _Chromosome = "1";
    private string _StartPos = "400000";    
    private string _EndPos = "600000";

    [Range(1, 100)]
    [Tooltip("Ratio of units in data to world space")]
    public float WorldScale = 1;

    public InputField Species;
    public InputField GenomeSet;
    public InputField ModelSet;
    public InputField Chromosome;
    public InputField StartPos;
    public InputField EndPos;
    GB_ManageModelData data;

    /* HIGHLIGHTING RECTANGLE */
    public GameObject HoverMesh_prefab;

    public Material searchMaterial;

    public InputField startInputField;
    public InputField endInputField;
    public Button submitBtn;
    public GameObject start_numPad;
    public GameObject end_numPad;


    /// <summary>
    /// Submit is allowed only for 0 &lt;= start &lt; end &lt;= the last point's Bp_index. An empty
    /// or unreadable field counts as -1, which blocks submit.
    /// </summary>
    public void EnableSubmitBtnCheck()
    {
        /*
          enable submit button check
          start pos >= int.min && start pos <= end pos
          end pos <= int.max && end pos >= start pos
          differense between end and start <= maxrange
        */
        
        int minRange = 0;
        int maxRange = GenomeManager.Instance.enabledModelClass.Points[GenomeManager.Instance.enabledModelClass.Points.Count - 1].Bp_index;
        // -1 marks an empty field, because TryParse is skipped when the text is "".
        int start = -1, end = -1;

        // Non-numeric or overflowing text stays at -1.
        if (startInputField.text != "" && !int.TryParse(startInputField.text, out start)) { start = -1; }
        if (endInputField.text != "" && !int.TryParse(endInputField.text, out end)) { end = -1; }

        // With a maximum of 1000000, start 400000 and end 600000 enable the button; equal values,
        // or an end of 1000001, disable it.
        if (start >= minRange && end <= maxRange && start < end && (end - start) > 0)
        {
            submitBtn.interactable = true;
        }
        else { submitBtn.interactable = false; }

    }
    public void Start()
    {
        // Replaces the inspector value with the renderer's scale, which RenderMeshPartial uses to
        // place points in world space.
        WorldScale = GenomeManager.Instance.render.WorldScale;
    }
    void Update()
    {

    }


    private void OnEnable()
    {
        // Fills the fields that InitializeValuesDebug then writes into the input fields.
        GetActiveSection1();
        InitializeValuesDebug();
    }

    public void ActivateNumpad(int type) {
        print("Activate Numpad");
        // Type 1 shows the start pad and type 2 the end pad; other values leave both as they are.
        if (type == 1)
        {
            start_numPad.SetActive(true);
            end_numPad.SetActive(false);
        }
        else if (type == 2) {
            start_numPad.SetActive(false);
            end_numPad.SetActive(true);
        }
    }

    void GetActiveSection1()
    {
        data = GenomeManager.Instance.modelDataManager;
        _Species = data.currentSpecies;
        _GenomeSet = data.currentGenomeSet;
        _ModelSet = data.currentModelSet;
        _Chromosome = data.currentChromosome;
        int minRange = 0;
        // This range is only printed here; EnableSubmitBtnCheck computes it again.
        int maxRange = GenomeManager.Instance.enabledModelClass.Points[GenomeManager.Instance.enabledModelClass.Points.Count - 1].Bp_index;
        print("MIN " + minRange);
        print("MAX " + maxRange);
    }

    public void RunSearch() {
        /*
         * Draw the mesh
         * Generate the text
         * 
         * */
        StartCoroutine("RunSearch_enum");

    }

    IEnumerator RunSearch_enum()
    {
        // Form text is taken as is; start and end go through int.Parse below, which throws for
        // text that is not a whole number and ends the coroutine before any mesh exists.
        _Species = Species.text;
        _GenomeSet = GenomeSet.text;
        _ModelSet = ModelSet.text;
        _Chromosome = Chromosome.text;
        _StartPos = StartPos.text;    
        _EndPos = EndPos.text;

        /* GENERATE HOVERING RECT */
        Mesh cubeMesh = CreateGeneMesh(int.Parse(_StartPos), int.Parse(_EndPos));

            /* Create mesh hover */
            //Instantiate Mesh and set proper values
            GameObject mesh_obj = Instantiate(HoverMesh_prefab);
            // The prefab needs MeshFilter and MeshRenderer components for these calls.
            mesh_obj.GetComponent<MeshFilter>().mesh = cubeMesh;
            mesh_obj.GetComponent<MeshRenderer>().material = searchMaterial;

            /* move player going to disabled mesh */
            
            Vector3 objSize = new Vector3(0.2f,0.2f,0.2f);
            // Looks up the object named "Player", so the scene must hold one with that name and a
            // Player component.
            Vector3 player_pos = GameObject.Find("Player").transform.position;
            // The mesh's world-space bounds centre is the point the player flies toward.
            Vector3 objPos = mesh_obj.GetComponent<Renderer>().bounds.center;
            Vector3 newPos = objPos;
            float amountCloser = 0.97f;
            GameObject currentController;

            // The active mode's child named "Controller" is hidden during the move and shown again
            // after the wait.
            currentController = GameObject.Find("Player").GetComponent<Player>().GetActiveModeObj();
            currentController = currentController.transform.Find("Controller").gameObject;
            currentController.SetActive(false);
            // Stops 3% short of the offset point: with the player at the origin and the centre at
            // (10,0,0), 0.97*(9.8,-0.2,-0.2) gives (9.506,-0.194,-0.194).
            newPos = player_pos + amountCloser * (objPos -  player_pos - objSize);
            StartCoroutine(MoveToPosition(GameObject.Find("Player").gameObject, newPos,1.5f));

        // Two seconds outlasts the 1.5 second move, so the move is finished before the controller
        // returns and the panel is built.
        yield return new WaitForSeconds(2);



        /* GENERATE TEXT */
        currentController.SetActive(true);
        // Start and end are parsed again from the same strings for the panel.
        GenomeManager.Instance.Player.interaction.GetComponent<GV_PlayerPointer>().generateDataPanelAndHover(mesh_obj, int.Parse(_StartPos), int.Parse(_EndPos));
    }

    /// <summary>
    /// ±size/2 is applied around the midpoint, so the range is unchanged. For example,
    /// 400000-600000 gives centre 500000 and span 200000.
    /// </summary>
    private Mesh CreateGeneMesh(int start, int end)
    {
        int size = end - start;
        int center = Mathf.RoundToInt(Mathf.Lerp(start, end, 0.5f));        

        // Mathf.Max keeps the start at 0 or above.
        return RenderMeshPartial(Mathf.Max(0, center - size / 2), center + size / 2, GenomeManager.Instance.enabledModelClass, 1.8f);
    }

    private Mesh RenderMeshPartial(int bpStart, int bpEnd, GV_Model model, float scale)
    {
        // A found index i satisfies Points[i].Bp_index <= bp < Points[i+1].Bp_index, and the
        // search never returns the last point, so i+1 always exists.
        int startIndex = BinarySearchRenderedPoints(bpStart, model);
        int endIndex = BinarySearchRenderedPoints(bpEnd, model);

        // Find a position in between points
        var rs = model.Points[startIndex];
        var rs1 = model.Points[startIndex + 1];
        var re = model.Points[endIndex];
        var re1 = model.Points[endIndex + 1];
        // Fraction along the segment: with rs at 1000, rs1 at 2000 and bpStart 1250, the value is
        // 0.25.
        float startInterpolation = (bpStart - rs.Bp_index) / (float)(rs1.Bp_index - rs.Bp_index);
        float endInterpolation = (bpEnd - re.Bp_index) / (float)(re1.Bp_index - re.Bp_index);

        List<Vector3> points = new();
        bool addedPrevPoint = false;
        bool addedNextPoint = false;
        // addedPrevPoint tells CreateMesh whether this extra leading point is present.
        if (startIndex > 0)
        {
            addedPrevPoint = true;
            points.Add(model.Points[startIndex - 1].Position * WorldScale);
        }

        // Adds points startIndex through endIndex+1; startIndex 3 and endIndex 5 give points 3, 4,
        // 5 and 6.
        for (int i = 0; i < (endIndex - startIndex + 2); i++)
        {
            points.Add(model.Points[startIndex + i].Position * WorldScale);
        }
        // endIndex+2 is read only when it is a valid index, that is, when endIndex <= Count-3;
        // addedNextPoint reports it.
        if (endIndex < model.Points.Count - 2)
        {
            addedNextPoint = true;
            points.Add(model.Points[endIndex + 2].Position * WorldScale);
        }

        // Every position has already been multiplied by WorldScale before CreateMesh.
        return GenomeManager.Instance.render.geneSpline.CreateMesh(points.ToArray(),
            GenomeManager.Instance.render.interpolateSteps, startInterpolation, endInterpolation, addedPrevPoint, addedNextPoint, scale);
    }

    /// <summary>
    /// Needs Points sorted by ascending Bp_index. right starts at Count-2, so points[mid+1] is
    /// always valid. For example, Bp values 0, 100, 200, 300 and position 150 return 1, since 100
    /// &lt;= 150 &lt; 200. If no segment matches, the last mid tried is returned.
    /// </summary>
    private static int BinarySearchRenderedPoints(int position, GV_Model model)
    {
        var points = model.Points;

        int left = 0;
        int right = points.Count - 2;
        int mid = 0;
        while (left <= right)
        {
            mid = (right + left) / 2;
            if (position < points[mid].Bp_index) // Target in left side
            {
                right = mid - 1;
                continue;
            }
            if (position >= points[mid + 1].Bp_index) // Target in right-side
            {
                left = mid + 1;
                continue;
            }
            return mid; // Found target
        }

        return mid;
    }
    void InitializeValuesDebug()
    {
        // StartPos and EndPos keep their defaults or the last searched values, because
        // GetActiveSection1 does not set them.
        Species.text = _Species;
        GenomeSet.text = _GenomeSet;
        ModelSet.text = _ModelSet;
        Chromosome.text = _Chromosome;
        StartPos.text = _StartPos;
        EndPos.text = _EndPos;
    }

    /// <summary>
    /// Moves obj in a straight line over timeToMove seconds while turning it each frame by a
    /// Time.deltaTime*2 fraction toward the direction of travel.
    /// </summary>
    public IEnumerator LookAtPosition_enum(GameObject obj, Vector3 position, float timeToMove)
    {
        float RotationSpeed = 2f;
        var currentPos = obj.transform.position;

        float t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            obj.transform.position = Vector3.Lerp(currentPos, position, t);
            Vector3 direction = (position - obj.transform.position).normalized;
            var rot = Quaternion.LookRotation(direction);
            obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, rot, Time.deltaTime * RotationSpeed);
            yield return null;
        }

        

        yield return null;
    }

    /// <summary>
    /// Same linear move without rotation, logging the position each frame.
    /// </summary>
    public IEnumerator MoveToPosition(GameObject obj, Vector3 position, float timeToMove)
    {
        var currentPos = obj.transform.position;
        float t = 0f;
        while (t < 1)
        {
            // Vector3.Lerp clamps t, so the last step lands exactly on position; at 60 fps, 1.5
            // seconds takes about 90 frames.
            t += Time.deltaTime / timeToMove;
            obj.transform.position = Vector3.Lerp(currentPos, position, t);
            print("update pos " + obj.transform.position);
            yield return null;
        }

    }


}
