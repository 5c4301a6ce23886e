/*
 * Loads annotation tracks from .bed files and draws them as highlighted mesh slices along the
 * current genome model, one set per file and model. A toggle reads the selected annotation item
 * and finds the chromosome .bed file for the enabled model in a folder named after the annotation.
 * It then starts a coroutine that reads and parses the file off the frame loop, builds one
 * container per "file+model" key and renders the entries as spline mesh pieces. Large sets merge
 * runs of touching entries into single pieces. The pieces are then switched on, 40 per frame, and
 * disabling switches them off the same way. StagedProps, asyncPropEnableValue and
 * asyncPropEnableCoroutines together record per key whether a set is built, still loading with a
 * pending on/off wish, or being switched, while colors are kept per key as indices into
 * annotationColors.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GenomeBrowser;

/// <summary>
/// Depends on GenomeManager.Instance being populated before Start, since every toggle, load and
/// color path reads the enabled model and the shared managers through it.
/// </summary>
public class GV_AnnotationVIsuals : MonoBehaviour {

    /// <summary>
    /// Must carry a GV_RenderSystem component; RenderMeshPartial takes its geneSpline and
    /// interpolateSteps to build every annotation mesh.
    /// </summary>
    public GameObject RenderSystem;

    /// <summary>
    /// Assigned in Start; the toggle, key and color methods read currentAnnotationItem or
    /// currentAnnotation from it, so they cannot run before Start.
    /// </summary>
    GB_ManageModelData systemData;
    /// <summary>
    /// Its disabled set gets the annotation name joined to the model name when a track is turned
    /// off, and loses that name when the track is turned on again.
    /// </summary>
    public GV_FileSystemAnnotation fileSystemAnnotation;

    [Header("Database")]
    public string currentAnnotationSourceFile;

    /// <summary>
    /// Parent directory of the current source file. loadAnno searches beneath it, so it must be set
    /// before loadAnno runs. ToggleOn, both ToggleOff overloads and UpdateAnnotationFolder set it
    /// first.
    /// </summary>
    public string currentAnnotationFolder;

    [Header("Loaded / Disabled Queue")]
    [SerializeField] private int annotationsBeingLoaded = 0, annotationsBeingDisabled = 0;

    [Tooltip("A dictionary showing what game objects contains what staged prop")]
    public Dictionary<string, GV_StageProp> StagedProps = new Dictionary<string, GV_StageProp>();

    /// <summary>
    /// Filled by RenderAnnotationSetAsync and read back by EnableAnnotationSet under the same key.
    /// Dictionary.Add throws on a duplicate key, so each key can be rendered once.
    /// </summary>
    public Dictionary<string, List<GameObject>> FinishedAnnotationRenders = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Holds the enable or disable coroutine currently running per key, so a new request can stop
    /// it before the opposite one starts.
    /// </summary>
    private Dictionary<string, System.Collections.IEnumerator> asyncPropEnableCoroutines = new Dictionary<string, IEnumerator>();

    /// <summary>
    /// Container object per key. RenderAnnotationHighlight uses it as the parent when a lookup by
    /// name fails, and UpdateAnnotationColor recolors its children.
    /// </summary>
    private Dictionary<string, GameObject> annotationObjects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Source files whose read and parse is in progress; GetAnnotationSet reports null for these
    /// even if data exists.
    /// </summary>
    public List<string> CurrentAnnotationProcesses = new List<string>();
    /// <summary>
    /// Full source paths of the toggled-on annotation files, in the order they were enabled.
    /// RenderMeshPartial turns the position of the current file in this list into a radial offset.
    /// </summary>
    public List<string> enabledAnnotations = new List<string>();

    /// <summary>
    /// Parsed sets keyed by chromosome .bed path. They are kept after a track is disabled, so
    /// enabling it again skips reading the file.
    /// </summary>
    public Dictionary<string, GV_AnnotationSet> annotationData = new Dictionary<string, GV_AnnotationSet> { };

    /// <summary>
    /// A key is present while a load is running or after a wish was recorded for an unbuilt key.
    /// The bool is the latest on/off wish, and EnableProp applies it once the load completes.
    /// </summary>
    private Dictionary<string, bool> asyncPropEnableValue = new Dictionary<string, bool>();

    [Header("Annotation Assigned Colors")]
    [SerializeField] public Dictionary<string, int> annoColors = new Dictionary<string, int>();
    /// <summary>
    /// Per model path, the last color index handed out; -1 is used before any color has been
    /// assigned.
    /// </summary>
    public Dictionary<string, int> modelColors = new Dictionary<string, int>();

    [Header("Annotation Design")]
    public GameObject AnnotationPrefab;

    public Material annotationMaterial;

    public List<Color> annotationColors;

    [Header("World Scale")]
    [Tooltip("Ratio of units in data to world space")]
    [Range(1f, 100f)]
    public float WorldScale = 1f;

    void Awake() {

    }

    void Start() {

        print("Directory Get Parent : " + Directory.GetParent("/Volumes/Workspace/PROJECT - 3DGV (Refactored)/3DGV - Refactored/Assets/Resources/Genome Database/Human/GRCh38/Cells/GM06990/Annotations/H1DNAMethylationENCODE.bed").FullName);

        // Both references come from the singleton, which must already exist when Start runs.
        systemData = GenomeManager.Instance.GB_ManageModelData;
        fileSystemAnnotation = GenomeManager.Instance.GV_FileSystemAnnotation;

    }


    /// <summary>
    /// Uses the full source path of the selected item; whether it is in enabledAnnotations decides
    /// the direction.
    /// </summary>
    public void Toggle() {
        var s = systemData.currentAnnotationItem.file;
        if (!enabledAnnotations.Contains(s))
        {
            ToggleOn();
            return;
        }
        ToggleOff();
    }

    /// <summary>
    /// The folder is set before enableAnnotation because loadAnno searches beneath
    /// currentAnnotationFolder.
    /// </summary>
    public void ToggleOn() {
        currentAnnotationSourceFile = systemData.currentAnnotationItem.file;
        currentAnnotationFolder = Directory.GetParent(currentAnnotationSourceFile).FullName;
        enableAnnotation(currentAnnotationSourceFile);
        // Annotation name plus model name, e.g. "genes" with model "model_1.txt" gives
        // "genesmodel_1". disableAnnotationFile adds the same string, so this removal undoes it.
        var chromFileName = Path.GetFileNameWithoutExtension(currentAnnotationSourceFile) + Path.GetFileNameWithoutExtension(GenomeManager.Instance.enabledModel);
        fileSystemAnnotation.disabled.Remove(chromFileName);
        // Added even when no chromosome file matched and nothing was started. The rendering
        // coroutine yields before drawing, so the path is in the list by the time
        // RenderMeshPartial reads its index.
        enabledAnnotations.Add(currentAnnotationSourceFile);
        // GenomeManager gets a new list of bare file names, e.g. "genes" for ".../genes.bed",
        // rebuilt after every change.
        GenomeManager.Instance.enabledAnnotations = enabledAnnotations.Select(Path.GetFileNameWithoutExtension).ToList();
    }

    public void ToggleOff() {
        var s = systemData.currentAnnotationItem.file;
        currentAnnotationSourceFile = s;
        currentAnnotationFolder = Directory.GetParent(s).FullName;
        disableAnnotationFile(s);
        enabledAnnotations.Remove(s);
        GenomeManager.Instance.enabledAnnotations = enabledAnnotations.Select(Path.GetFileNameWithoutExtension).ToList();
    }

    public void UpdateAnnotationFolder()
    {
        currentAnnotationSourceFile = systemData.currentAnnotationItem.file;
        currentAnnotationFolder = Directory.GetParent(currentAnnotationSourceFile).FullName;
    }


    /// <summary>
    /// Turns off a given source path rather than the selected item; disableAll calls it once per
    /// staged key. disableAnnotationFile sets currentAnnotationSourceFile to null as a side effect.
    /// </summary>
    public void ToggleOff(string annotationSourceFile) {
        if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText($"{name}.ToggleOff() : {annotationSourceFile}");
        currentAnnotationFolder = Directory.GetParent(annotationSourceFile).FullName;
        disableAnnotationFile(annotationSourceFile);
        enabledAnnotations.Remove(annotationSourceFile);
        GenomeManager.Instance.enabledAnnotations = enabledAnnotations.Select(Path.GetFileNameWithoutExtension).ToList();
    }

    /// <summary>
    /// When the enabled model has no matching chromosome file, loadAnno returns null and nothing is
    /// started or logged.
    /// </summary>
    private void enableAnnotation(string annotationSource) {
        var filePath = loadAnno(annotationSource, GenomeManager.Instance.enabledModel);

        if (filePath != null) {
            StartCoroutine(EnableAnnotationSet(filePath, GenomeManager.Instance.enabledModel));
        }
    }

    /// <summary>
    /// Directory.GetFiles throws DirectoryNotFoundException when the folder named after the
    /// annotation does not exist beside it.
    /// </summary>
    public string loadAnno(string anno, string model) {
        string pathForFolder = Path.GetFileNameWithoutExtension(anno);
        // E.g. a model file "model_1_2.txt" splits into "model", "1" and "2", so chr1.bed or
        // chr2.bed would match, whichever GetFiles lists first.
        string[] splitModels = Path.GetFileNameWithoutExtension(model).Split('_');

        // Looks in a folder named after the annotation file beside it and returns the first .bed
        // whose name, less its first three characters (chr1.bed for 1), equals one of the
        // underscore-separated parts of the model name, or null when none match.
        foreach (string f0 in Directory.GetFiles(currentAnnotationFolder + "/" + pathForFolder, "*.bed")) {
            foreach (string m in splitModels) {
                if (m.Equals(Path.GetFileNameWithoutExtension(f0).Substring(3))) {
                    return f0;
                }
            }
        }
        return null;
    }



    /// <summary>
    /// Reports true both for a built set and for a key that only has a load or wish pending in
    /// asyncPropEnableValue.
    /// </summary>
    public bool IsAnnotationEverCreated(string sourceFile, string modelFile) {
        var key = GetCombinedKey(sourceFile, modelFile);
        //prop is not created
        if (!StagedProps.ContainsKey(key)) {

            //coroutine isn't waiting however
            if (!asyncPropEnableValue.ContainsKey(key)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rebuilds the same key EnableAnnotationSet uses for the selected item; the first part is null
    /// when no chromosome file matches.
    /// </summary>
    public string GetCurrentKey() {
        var s = systemData.currentAnnotationItem.file;
        var f = loadAnno(s, GenomeManager.Instance.enabledModel);
        var m = GenomeManager.Instance.enabledModel;
        return GetCombinedKey(f, m);
    }

    //corroutine functions
    public IEnumerator EnableAnnotationSet(string sourceFile, string modelFile) {
        string combinedKey = GetCombinedKey(sourceFile, modelFile);

        if (!StagedProps.ContainsKey(combinedKey)) {

            // The entry written below marks the key as loading. A second call arriving meanwhile
            // skips this block, and its EnableProp only records the wish.
            if (!asyncPropEnableValue.ContainsKey(combinedKey)) {
                annotationsBeingLoaded++;
                asyncPropEnableValue[combinedKey] = true;

                var annoProp = new GV_StageProp();
                annoProp.SourceFile = sourceFile;
                annoProp.Enabled = false;

                // If another key is already reading the same file, the returned task is already
                // complete. The set is then still null, and this enable gives up at the check
                // below.
                if (GetAnnotationSet(sourceFile) == null) {
                    Task loadTask = LoadAnnotationAsync(sourceFile);
                    yield return new WaitUntil(() => loadTask.IsCompleted);
                    // A fault comes from opening, reading or parsing the file. Removing the file
                    // from the in-progress list lets a later enable try the read again.
                    if (loadTask.IsFaulted) {
                        CurrentAnnotationProcesses.Remove(sourceFile);
                        Debug.LogError($"Load task {sourceFile} failed during loading.");
                    }
                }

                GV_AnnotationSet annotationSet = GetAnnotationSet(sourceFile);
                // A set that could not be read is not drawn; the marks are cleared so a later
                // enable reads it again.
                if (annotationSet == null) {
                    annotationsBeingLoaded--;
                    asyncPropEnableValue.Remove(combinedKey);
                    yield break;
                }
                GV_Model model = GenomeManager.Instance.enabledModelClass;

                // If the model is not ready the load waits three seconds once and then gives up,
                // clearing its marks so a later enable loads it again.
                if (model == null) {
                    yield return new WaitForSecondsRealtime(3f);
                    model = GenomeManager.Instance.enabledModelClass;
                    if (model == null) {
                        Debug.LogError("Model not yet loaded for annotation " + sourceFile);
                        annotationsBeingLoaded--;
                        asyncPropEnableValue.Remove(combinedKey);
                        yield break;
                    }
                }

                // The container is named after the key. RenderAnnotationHighlight finds the parent
                // by that name, and EnablePropAsync/DisablePropAsync use it to clear their
                // tracking entry. A scene object called "AnnotationVisuals" must exist.
                annoProp.Container = new GameObject(combinedKey);
                annoProp.Container.transform.SetParent(GameObject.Find("AnnotationVisuals").transform);
                annoProp.Container.transform.localScale = new Vector3(1f, 1f, 1f);
                // Dictionary.Add throws if a container for this key was registered earlier.
                annotationObjects.Add(combinedKey, annoProp.Container);

                // Waits for every piece to be created (inactive) before the set is staged.
                yield return StartCoroutine(RenderAnnotationSetAsync(annotationSet, model, combinedKey));

                List<GameObject> newAnnotationRenders = FinishedAnnotationRenders[combinedKey];
                annoProp.Visuals = newAnnotationRenders;

                // Only from this point can EnableProp and DisableProp act on the visuals; before
                // this they could only record a wish.
                StagedProps.Add(combinedKey, annoProp);
                packageProp(annoProp);

                annotationsBeingLoaded--;
            }

        }
        // For a fresh load this consumes the recorded wish. If the track was disabled during
        // loading, the value is now false and the set stays hidden.
        EnableProp(combinedKey);
        Debug.Log("Annotation done");
    }

    /// <summary>
    /// Returns true when the key is staged. When it is not, it records an enable wish, which also
    /// makes IsAnnotationEverCreated return true for the key, and returns false.
    /// </summary>
    private bool EnableProp(string key) {
        Debug.Log("EnableProp");
        if (StagedProps.TryGetValue(key, out GV_StageProp p)) {
            // A pending false wish means a disable arrived while loading, so the set is left
            // inactive. Either way the entry is removed, so the key no longer counts as loading.
            if (asyncPropEnableValue.ContainsKey(key)) {
                if (asyncPropEnableValue[key] == false) {
                    asyncPropEnableValue.Remove(key);
                    return false;
                }
                asyncPropEnableValue.Remove(key);
            }

            if (!p.Enabled) {
                // Stops a disable that is still deactivating pieces, so the two coroutines do not
                // alternate SetActive calls on the same set.
                if (asyncPropEnableCoroutines.ContainsKey(key)) {
                    StopCoroutine(asyncPropEnableCoroutines[key]);
                }

                asyncPropEnableCoroutines[key] = EnablePropAsync(p, 40);
                StartCoroutine(asyncPropEnableCoroutines[key]);
            }
            return true;
        }
        else {
            asyncPropEnableValue[key] = true;
            Debug.Log("Source not yet loaded.");
            return false;
        }
    }

    /// <summary>
    /// Reparents every visual under the container so the set moves and can be found as one object.
    /// </summary>
    private void packageProp(GV_StageProp prop) {

        if (prop.Visuals != null) {
            foreach (GameObject visual in prop.Visuals) {
                visual.transform.SetParent(prop.Container.transform);
            }
        }
    }

    /// <summary>
    /// Enabled is set before any piece is activated, so a DisableProp arriving mid-way sees an
    /// enabled set and starts deactivating. With 100 visuals and 40 per frame, activation spans
    /// three frames: 40, 40, then 20.
    /// </summary>
    private IEnumerator EnablePropAsync(GV_StageProp prop, int activeSetsPerFrame = 40) {
        Debug.Log("EnablePropAsync");
        int counter = 0;

        prop.Enabled = true;

        if (prop.Visuals != null) {
            foreach (GameObject visual in prop.Visuals) {
                visual.SetActive(true);
                counter++;
                if (counter == activeSetsPerFrame) {
                    yield return null;
                    counter = 0;
                }
            }
        }
        // The tracking dictionary is keyed by combined key, which is also the container's name.
        if (asyncPropEnableCoroutines.ContainsKey(prop.Container.name)) {
            asyncPropEnableCoroutines.Remove(prop.Container.name);
        }
    }


    /// <summary>
    /// Each staged key starts with a chromosome file path that sits inside a folder named after its
    /// annotation. The annotation source file is rebuilt by adding ".bed" to that folder path, e.g.
    /// ".../genes/chr1.bed" becomes ".../genes.bed". The model part of the key is not used;
    /// ToggleOff rebuilds the key with the currently enabled model.
    /// </summary>
    public void disableAll() {

        // Iterates over a snapshot of the keys rather than the live dictionary.
        var keysTemp = StagedProps.Keys.ToList();
        foreach (var s in keysTemp)
        {
            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText($"{ name}.disableAll() key: {s}");
            // GetCombinedKey joins with '+', so splitKey[0] is the text before the first '+',
            // taken as the chromosome file path.
            var splitKey = s.Split('+');
            var filepath = Path.GetFileNameWithoutExtension(splitKey[0]);
            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText($"{name}.disableAll() fileSystemPath: {filepath}");
            string filepath2 = Path.GetDirectoryName(splitKey[0]);
            filepath2 = filepath2 + ".bed";
            print("filepath2:"+filepath2);
            filepath = Path.GetDirectoryName(filepath);
            filepath = filepath + ".bed";
            print("FILE SYSTEM PATH : " + filepath);
            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText($"{name}.disableAll() s: {s}");
            if (GenomeManager.Instance.DebugManager != null) GenomeManager.Instance.DebugManager.DebugText($"{name}.disableAll() filepath2: {filepath2}");
            ToggleOff(filepath2);
        }

    }

    /// <summary>
    /// Resolves the chromosome file for the current model to rebuild the staged key. If none
    /// matches, the key starts with "+" and DisableProp finds nothing. The counter is raised and
    /// lowered within the same call.
    /// </summary>
    public void disableAnnotationFile(string annotationFile) {
        var fn = loadAnno(annotationFile, GenomeManager.Instance.enabledModel);
        annotationsBeingDisabled++;
        var chromFileName = Path.GetFileNameWithoutExtension(annotationFile) + Path.GetFileNameWithoutExtension(GenomeManager.Instance.enabledModel);
        fileSystemAnnotation.disabled.Add(chromFileName);
        string key = GetCombinedKey(fn, GenomeManager.Instance.enabledModel);
        DisableProp(key);
        annotationsBeingDisabled--;
        currentAnnotationSourceFile = null;
    }

    /// <summary>
    /// Takes an already resolved chromosome .bed path as the first part of the key instead of
    /// looking it up through loadAnno.
    /// </summary>
    public void disableAnnotationFiles(string annotationFile) {
        var fn = annotationFile;
        annotationsBeingDisabled++;
        var chromFileName = Path.GetFileNameWithoutExtension(annotationFile) + Path.GetFileNameWithoutExtension(GenomeManager.Instance.enabledModel);
        fileSystemAnnotation.disabled.Add(chromFileName);
        print("disableAnnotationFiles " + chromFileName);
        string key = GetCombinedKey(fn, GenomeManager.Instance.enabledModel);
        DisableProp(key);
        print("key " + key);
        annotationsBeingDisabled--;
        currentAnnotationSourceFile = null;
    }

    /// <summary>
    /// Returns true when the key is staged and starts deactivation only if the set is currently
    /// enabled; otherwise it returns false.
    /// </summary>
    private bool DisableProp(string key) {
        if (StagedProps.TryGetValue(key, out GV_StageProp p)) {
            if (p.Enabled) {
                if (asyncPropEnableCoroutines.ContainsKey(key)) {
                    StopCoroutine(asyncPropEnableCoroutines[key]);
                }

                asyncPropEnableCoroutines[key] = DisablePropAsync(p, 40);
                StartCoroutine(asyncPropEnableCoroutines[key]);
            }
            return true;
        }
        else {
            // Recorded so a load still running for this key leaves the set disabled when it
            // finishes; with no load running nothing is kept, else the next enable would skip
            // loading.
            if (asyncPropEnableValue.ContainsKey(key)) {
                asyncPropEnableValue[key] = false;
            }
            Debug.LogWarning("Disable the object");
            return false;
        }
    }

    /// <summary>
    /// Mirrors EnablePropAsync: Enabled is cleared first, then pieces are deactivated 40 per frame
    /// and the key's tracking entry is removed at the end.
    /// </summary>
    private IEnumerator DisablePropAsync(GV_StageProp prop, int activeSetsPerFrame = 40) {
        int counter = 0;

        prop.Enabled = false;

        if (prop.Visuals != null) {
            foreach (GameObject visual in prop.Visuals) {
                visual.SetActive(false);
                counter++;
                if (counter == activeSetsPerFrame) {
                    yield return null;
                    counter = 0;
                }
            }
        }

        if (asyncPropEnableCoroutines.ContainsKey(prop.Container.name)) {
            asyncPropEnableCoroutines.Remove(prop.Container.name);
        }
    }

    /// <summary>
    /// Parse an annotation file from string to extract
    /// </summary>
    /// <param name="data">String containing annotation text</param>
    /// <returns>List of GV_Annotation</returns>
    private List<GV_Annotation> ParseAnnotation(string data) {
        //ready the structure for the annotation
        string[] annotationFile = data.Split('\n');
        List<GV_Annotation> listPositions = new List<GV_Annotation>();

        //iterate through each line
        foreach (var item in annotationFile) {
            var columns = item.Split('\t');
            if (columns.Length < 3) {
                Debug.LogWarning(
                    "annotation line misformated: " +
                    "incorrect number of parameters " +
                    "size was " +
                    $"({columns.Length})"
                    );
                continue;
            }

            GV_Annotation annotation = default(GV_Annotation);
            annotation.Chr = columns[0];
            annotation.Start = int.Parse(columns[1]);
            annotation.End = int.Parse(columns[2]);

            // A three-column line gets the name "---"; with four or more columns, column 3 becomes
            // the name.
            if (columns.Length == 3) {
                annotation.Name = "---";
            }
            //annotation line have at least three colums hence
            //row with 3 will have nothing in the 4th spot
            if (columns.Length >= 4) {
                annotation.Name = columns[3];
            }

            // Without a fifth column the score defaults to 1. Column 4 is parsed with the
            // invariant culture, so "0.5" reads the same under any system locale.
            if (columns.Length == 3 || columns.Length == 4) {
                annotation.Score = 1f;
            }

            if (columns.Length >= 5) {
                annotation.Score = float.Parse(columns[4], System.Globalization.CultureInfo.InvariantCulture);
            }
            listPositions.Add(annotation);
        }
        return listPositions;
    }

    /// <summary>
    /// Returns null while the file is in CurrentAnnotationProcesses even if data is stored, so a
    /// caller never sees a set that is still being built.
    /// </summary>
    public GenomeBrowser.GV_AnnotationSet GetAnnotationSet(string file) {
        if (!CurrentAnnotationProcesses.Contains(file) && annotationData.TryGetValue(file, out var a)) {
            return a;
        }
        else {
            return null;
        }

    }

    /// <summary>
    /// Find Annotations that can be merged into one Annotation visualization. This will lead to the result of fewer objects and 
    ///  faster rednering
    /// </summary>
    /// <param name="annotationSet"></param>
    /// <param name="currentAnnotationIndex"></param>
    /// <returns>Count of Annotations to merge</returns>
    private int GetMergedAnnotationsCount(GV_AnnotationSet annotationSet, int currentAnnotationIndex) {
        int mergeCount = 0;

        if (currentAnnotationIndex + 1 >= annotationSet.Annotations.Count) {
            return mergeCount;
        }

        int nextAnnotationIndex = currentAnnotationIndex + 1;
        GV_Annotation currentAnnotation = annotationSet.Annotations[currentAnnotationIndex];
        GV_Annotation nextAnnotation = annotationSet.Annotations[nextAnnotationIndex];

        while (MergeAnnotationsCheck(currentAnnotation, nextAnnotation)) {
            mergeCount++;
            nextAnnotationIndex = currentAnnotationIndex + (mergeCount + 1);
            if (nextAnnotationIndex >= annotationSet.Annotations.Count) break;
            currentAnnotation = nextAnnotation;
            nextAnnotation = annotationSet.Annotations[nextAnnotationIndex];
        }

        return mergeCount;
    }

    /// <summary>
    /// Check if two Annotations can be merged. If they are right next to each other, then they can be 
    /// </summary>
    /// <param name="anno1"></param>
    /// <param name="anno2"></param>
    /// <returns>if they can be merged or not</returns>
    private bool MergeAnnotationsCheck(GV_Annotation anno1, GV_Annotation anno2) {
        if (anno1.End == anno2.Start || anno1.End + 1 == anno2.Start) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// The merged range runs from the first start to the last end, takes Chr and Name from the
    /// first entry, and averages the scores, e.g. 1, 2 and 6 give 3. Callers pass at least one
    /// entry.
    /// </summary>
    private GV_Annotation MergeAnnotation(List<GV_Annotation> annotationList) {
        float scoreTotal = 0f;

        for (int i = 0; i < annotationList.Count; i++) {
            scoreTotal += annotationList[i].Score;
        }

        GV_Annotation a = new GV_Annotation {
            Start = annotationList[0].Start,
            End = annotationList[annotationList.Count - 1].End,
            Chr = annotationList[0].Chr,
            Name = annotationList[0].Name,
            Score = scoreTotal / annotationList.Count
        };

        return a;
    }



    public async Task LoadAnnotationAsync(string file) {
        // Repeated calls for a file already loading or loaded return immediately; a file that
        // throws while reading stays in CurrentAnnotationProcesses until EnableAnnotationSet sees
        // the failed task and removes it.
        if (CurrentAnnotationProcesses.Contains(file) || annotationData.ContainsKey(file)) {
            return;
        }

        // Marking the file before the first await is what makes concurrent calls return early at
        // the check above.
        CurrentAnnotationProcesses.Add(file);
        string data;
        using (StreamReader reader = File.OpenText(file)) {
            data = await reader.ReadToEndAsync();
        }

        if (data != null) {
            GV_AnnotationSet annotationSet = new GV_AnnotationSet();
            annotationSet.SourceFile = file;
            // Parsing runs on a thread-pool task, so a large file does not stall rendering frames.
            List<GV_Annotation> listPositions = await Task.Run(() => ParseAnnotation(data));

            annotationSet.Annotations = listPositions;

            annotationData.Add(file, annotationSet);
        }
        else {
            Debug.LogError($"File path {file} not found.");
        }

        CurrentAnnotationProcesses.Remove(file);
    }

    /// <summary>
    /// Function to create the render of the annotations
    /// </summary>
    /// <param name="annotationSet"></param>
    /// <param name="model"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    /// 
    public IEnumerator RenderAnnotationSetAsync(GV_AnnotationSet annotationSet, GV_Model model, string key) {
        int genesPerFrame = 40;

        print("KEY" + key);
        Color colorToBeUsed;
        // A key that already has a stored color keeps it. Otherwise the active swatch of the color
        // menu is used, and no index is stored for the key here.
        if (annoColors.ContainsKey(key))
        {
            colorToBeUsed = GetColor(key);
        } else
        {
            colorToBeUsed = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.activeColorSwatch.GetComponent<Image>().color;
        }
            
        var s = systemData.currentAnnotation;
        // Passes the chosen color to the file-system view for the currently selected annotation
        // entry.
        fileSystemAnnotation.changeEnabledAnnotationColor(s, colorToBeUsed);
        print("COLOR PASSED");

        print("LOADING PASSED 1");
        // Another set still rendering holds the loading bar; this one waits frame by frame until
        // it is released.
        while (GenomeManager.Instance.LoadingManager.IsLoading()) {
            print("LOADING PASSED 2");
            yield return null;
        }
        print("LOADING PASSED 3");

        // An empty set starts at 0/0, so the loading bar does not stay at 1/0 and hold up later
        // loads.
        GenomeManager.Instance.LoadingManager.SetupLoading("Loading Annotations", systemData.currentAnnotation, Mathf.Min(1, annotationSet.Annotations.Count), annotationSet.Annotations.Count);
        print("LOADING PASSED 4");
        // Requires a scene object named "Player" with a Player component; its camera becomes the
        // loading bar's target.
        GameObject playerCam = GameObject.Find("Player").GetComponent<Player>().playerCam;
        GenomeManager.Instance.LoadingManager.target = playerCam;
        GenomeManager.Instance.LoadingManager.SetupLocation();
        print("LOADING PASSED");

        List<GameObject> annotationVisuals = new List<GameObject>();
        int counter = 0;
        int mergedCount = 0;

        print("Annotations Count " + annotationSet.Annotations.Count);
        Vector2 minMaxScore = GetMaxMinScore(annotationSet);

        yield return new WaitForSeconds(1f);

        // Entries more than 10000 are merged. The counter counts created pieces, not source lines,
        // so the 40000 limit can cover more than 40000 annotations here.
        if (annotationSet.Annotations.Count > 10000) {
            print("RENDER ANNOTATION SET TYPE 1");
            for (int i = 0; i < annotationSet.Annotations.Count; i++) {

                if (counter >= 40000) {
                    break;
                }

                GenomeManager.Instance.LoadingManager.SetFraction(i + 1, annotationSet.Annotations.Count);
                GenomeManager.Instance.LoadingManager.SetMessageFractionFull();

                counter++;
                print("counter : " + i);

                List<GV_Annotation> mergedList = new List<GV_Annotation>();
                // E.g. at i = 5 with mergeCount 2, entries 5, 6 and 7 form one piece. i then
                // becomes 7 and the loop continues at 8, so merged entries are not drawn again.
                var mergeCount  = GetMergedAnnotationsCount(annotationSet, i);
                print("merge count : " + mergeCount);
                for (int n = 0; n <= mergeCount; n++) {
                    mergedList.Add(annotationSet.Annotations[i + n]);
                }
                // The list holds at least entry i, so this branch runs for every piece, and
                // mergedCount ends up as the number of pieces created.
                if (mergedList.Count > 0) {
                    print("merge length : " + mergedList.Count);
                    mergedCount++;
                }
                var annotationFusion = MergeAnnotation(mergedList);

                GameObject annotationElement = RenderAnnotationHighlight(annotationFusion, model, key, colorToBeUsed, minMaxScore);
                // Records how many source annotations this piece covers.
                annotationElement.GetComponent<GV_Annotation__Element>().MergeCount = mergedList.Count;
                mergedList.Clear();

                i += mergeCount;

                GenomeManager.Instance.LoadingManager.SetFraction(i + 1, annotationSet.Annotations.Count);
                GenomeManager.Instance.LoadingManager.SetMessageFractionFull();

                if (annotationElement != null) {
                    annotationVisuals.Add(annotationElement);
                }

                // Yields after every 40 pieces so creating a large set is spread across frames.
                if (counter % genesPerFrame == 0) {
                    yield return null;
                }
            }
            print("mergedCount" + mergedCount);
            // Must be stored before this coroutine ends, because EnableAnnotationSet reads the
            // entry right after waiting on it.
            FinishedAnnotationRenders.Add(key, annotationVisuals);

            yield return new WaitForSeconds(1f);
            GenomeManager.Instance.LoadingManager.EndLoading();
        }  else {
            print("RENDER ANNOTATION SET TYPE 1");
            foreach (var annotation in annotationSet.Annotations) {

                if (counter >= 40000) {
                    break;
                }

                // Without merging, the loading fraction advances one entry at a time, e.g. 41/1000
                // after the 41st piece.
                GenomeManager.Instance.LoadingManager.SetFraction(counter + 1, annotationSet.Annotations.Count);
                GenomeManager.Instance.LoadingManager.SetMessageFractionFull();
                counter++;

                GameObject obj = RenderAnnotationHighlight(annotation, model, key, colorToBeUsed, minMaxScore);

                if (obj != null) {
                    annotationVisuals.Add(obj);
                }

                if (counter % genesPerFrame == 0) {
                    yield return null;
                }
            }
            FinishedAnnotationRenders.Add(key, annotationVisuals);

            yield return new WaitForSeconds(1f);
            GenomeManager.Instance.LoadingManager.EndLoading();
        }
    }

    /// <summary>
    /// Creates one inactive piece under the key's container and returns it. GameObject.Find returns
    /// null when no active object has that name; reading .transform then throws
    /// NullReferenceException, and the catch parents the piece to the registered container instead.
    /// </summary>
    public GameObject RenderAnnotationHighlight(GV_Annotation annotation, GV_Model model, string key, Color colorToBeUsed, Vector2 minMaxScore) {
        GameObject annotationObject;
        try
        {
            // get the annotation visual 
            GameObject annotationVisual = GameObject.Find(key);

            // add the object to the list for the visuall
            annotationObject = Instantiate(AnnotationPrefab, annotationVisual.transform);

        } catch(Exception e)
        {
            // get the annotation visual 
            var annotationVisual = annotationObjects[key];
            // add the object to the list for the visuall
            annotationObject = Instantiate(AnnotationPrefab, annotationVisual.transform);
        }

        int posStart = annotation.Start;
        int posEnd = annotation.End;

        // Spans of 10000 bp or less are widened by half their length on each side, e.g. 1000..3000
        // (size 2000) becomes 0..4000. Longer spans are drawn as they are. The element still
        // reports the original range.
        int minSize = 10000;
        int currentSize = posEnd - posStart;
        int dif = (int)(currentSize / 2f);
        if (currentSize <= minSize)
        {
            posStart = posStart - dif;
            posEnd = posEnd + dif;
        }



        // Pieces are created inactive and shown later by EnablePropAsync.
        annotationObject.SetActive(false);
        annotationObject.GetComponent<MeshFilter>().sharedMesh = RenderMeshPartial(posStart, posEnd, GenomeManager.Instance.enabledModelClass, 1.2f);

        // For double-sided drawing each triangle is appended again with its last two indices
        // swapped, reversing its winding so back faces render too; e.g. (0,1,2) also adds (0,2,1).
        if (PlayerPrefs.HasKey("DoubleSidedAnnotation") && PlayerPrefs.GetString("DoubleSidedAnnotation") == "true")
        {
            List<int> newIndicies = new List<int>(annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles);
            for (int i = 0; i < annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles.Length / 3; i += 1)
            {
                newIndicies.Add(annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles[3 * i]);
                newIndicies.Add(annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles[3 * i + 2]);
                newIndicies.Add(annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles[3 * i + 1]);
            }

            annotationObject.GetComponent<MeshFilter>().sharedMesh.triangles = newIndicies.ToArray();
        }


        // Renderer.material hands each piece its own material instance, so the later color and
        // alpha changes affect only this piece.
        annotationObject.GetComponent<MeshRenderer>().material = annotationMaterial;
        annotationObject.name = "[" + annotation.Start + ", " + annotation.End + "] " + key;

        // ----   !!!!!!!
        // Start : Transparency Approach
        Color.RGBToHSV(colorToBeUsed, out float annoH, out float annoS, out float annoV);
        float max_score = minMaxScore[1];
        float min_score = minMaxScore[0];
        float formattedScore = formatScore(min_score, max_score, annotation.Score);
        float RangeTranspareny = 0.45f;
        float MinVertexTransparency = 0.5f;
        // Alpha grows with the normalised score: the 0.1 floor gives 0.5, the set maximum gives
        // 0.95, and a score midway gives 0.5*0.5+0.45 = 0.7.
        float transparency = formattedScore * MinVertexTransparency + RangeTranspareny;
        print("TRANSPARENCY " + transparency + " | " + formattedScore);
        colorToBeUsed.a = transparency;

        annotationObject.GetComponent<MeshRenderer>().material.color = colorToBeUsed;
        annotationObject.GetComponent<MeshRenderer>().material.SetColor("_OutlineColor", colorToBeUsed);

        // End : Transparency Approach
        // ----   !!!!!!!


        // The GV_Annotation__Element script is added in the Prefab itself
        annotationObject.GetComponent<GV_Annotation__Element>().Name = annotation.Name;
        annotationObject.GetComponent<GV_Annotation__Element>().FormatedScore = formattedScore;
        annotationObject.GetComponent<GV_Annotation__Element>().Score = annotation.Score;
        annotationObject.GetComponent<GV_Annotation__Element>().Chr = annotation.Chr;
        annotationObject.GetComponent<GV_Annotation__Element>().Start = annotation.Start;
        annotationObject.GetComponent<GV_Annotation__Element>().End = annotation.End;
        annotationObject.GetComponent<GV_Annotation__Element>().ScoreMin = minMaxScore[0];
        annotationObject.GetComponent<GV_Annotation__Element>().ScoreMax = minMaxScore[1];

        return annotationObject;
    }

    /// <summary>
    /// Maps a score into the set's range, e.g. min 0 and max 10 turn 5 into 0.5. Anything below 0.1
    /// is raised to 0.1, so the lowest score is never fully transparent. GetMaxMinScore ensures the
    /// range is never zero.
    /// </summary>
    private float formatScore(float scoreMin, float scoreMax, float score)
    {
        float divider = scoreMax - scoreMin;
        float normalizedScore = (score - scoreMin) / divider;
        if (normalizedScore < 0.1f)
        {
            normalizedScore = 0.1f;
        }
            
        return normalizedScore;
    }

    /// <summary>
    /// This function does a quick search for an for value, for an anntation called "findItem"
    /// </summary>
    /// <param name="position">the value to be searched for</param>
    /// <param name="model">the model contained the bp positions used to find idx</param>
    /// <returns>left or equal index</returns>
    private static int BinarySearchRenderedPoints(int position, GV_Model model) {
        var points = model.Points;

        var low = 0;
        var hi = points.Count - 2;
        var mid = 0;

        while (low <= hi) {
            mid = (hi + low) / 2;
            if (position < points[mid].Bp_index) {
                hi = mid - 1;
            }
            else if (position >= points[mid + 1].Bp_index) {
                low = mid + 1;
            }
            else {
                return mid;
            }
        }
        return mid;
    }
    //Render a section of the line model and create a mesh of the given dimensions
    private Mesh RenderMeshPartial(int bpStart, int bpEnd, GV_Model model, float scale) {

        float positionScale = 1f;

        int startIndex = BinarySearchRenderedPoints(bpStart, model);
        int endIndex = BinarySearchRenderedPoints(bpEnd, model);

        //start and end cannot be between a datapoint; which is necessary for mesh continuity
        var startPoint = model.Points[startIndex];
        var startPointNext = model.Points[startIndex + 1];

        var endPoint = model.Points[endIndex];
        var endPointNext = model.Points[endIndex + 1];

        // Fraction of the way through the surrounding segment, e.g. start 1500 between 1000 and
        // 2000 gives 0.5. Positions outside the model, such as a widened start below the first
        // point, give factors outside 0..1.
        var interpStartFactor = (float)(bpStart - startPoint.Bp_index) / (startPointNext.Bp_index - startPoint.Bp_index);
        var interpEndFactor = (float)(bpEnd - endPoint.Bp_index) / (endPointNext.Bp_index - endPoint.Bp_index);

        //Create list of points to be passed to gene spline mesh generator
        List<Vector3> spherePositions = new List<Vector3>();

        //Add previous point to the list to ensure spline smoothness
        bool includePrevPoint = false;
        bool includeNextPoint = false;

        if (startIndex > 0) {
            includePrevPoint = true;
            spherePositions.Add(model.Points[startIndex - 1].Position * positionScale);
        }

        //Add all points in the middle
        for (int i = 0; i < endIndex - startIndex + 2; i++) {
            spherePositions.Add(model.Points[startIndex + i].Position * positionScale);
        }

        //add next point to the list to ensure spline smoothness

        if (endIndex < model.Points.Count - 2) {
            includeNextPoint = true;
            spherePositions.Add(model.Points[endIndex + 2].Position * positionScale);
        }
        // Each enabled track is drawn 0.3 thicker than the one before it so tracks do not cover
        // each other: the first gets 1.2 and the second 1.5. A file not in the list has index -1
        // and gets 0.9.
        float multi = enabledAnnotations.IndexOf(currentAnnotationSourceFile) * 0.3f;
        print(currentAnnotationSourceFile);
        print(enabledAnnotations.FirstOrDefault());
        print("ANNOTATION OFFSET: " + multi);
        //Pass the sphere positions with interpolation values to gene spline mesh generator 
        return RenderSystem.GetComponent<GV_RenderSystem>().geneSpline.CreateMesh(spherePositions.ToArray(), RenderSystem.GetComponent<GV_RenderSystem>().interpolateSteps, interpStartFactor, interpEndFactor, includePrevPoint, includeNextPoint, scale + multi);
    }

    /// <summary>
    /// E.g. "a/genes/chr1.bed" and "m/model_1.txt" give "a/genes/chr1.bed+m/model_1.txt";
    /// disableAll splits this on '+'.
    /// </summary>
    private string GetCombinedKey(string filePath, string model) {
        return filePath + "+" + model;
    }


    public Vector2 GetMaxMinScore(GV_AnnotationSet annotationSet)
    {
        // An empty annotation set has no score to start from; it takes 0, widened below to 0..1.
        float maxScore = annotationSet.Annotations.Count > 0 ? annotationSet.Annotations[0].Score : 0f;
        float minScore = annotationSet.Annotations.Count > 0 ? annotationSet.Annotations[0].Score : 0f;
        for (int i = 0; i < annotationSet.Annotations.Count; i++)
        {
            minScore = Mathf.Min(minScore, annotationSet.Annotations[i].Score);
            maxScore = Mathf.Max(maxScore, annotationSet.Annotations[i].Score);
        }

        // When all scores are equal, e.g. every entry scores 1, the range becomes 1..2.
        // formatScore then avoids dividing by zero, and every piece gets the 0.1 floor.
        if (minScore == maxScore)
        {
            maxScore = minScore + 1f;
        }

        return new Vector2(minScore, maxScore);
    }

    /// <summary>
    /// Returns the color one past the model's last assigned index, i.e. annotationColors[0] for a
    /// model with none, without recording it. annotationColors[index] is also read, so index must
    /// be in range.
    /// </summary>
    public Color GetNextAnnotationColor(int index) {
        Color colorTmp = annotationColors[index];


        if (!modelColors.ContainsKey(GenomeManager.Instance.enabledModel)) {
            modelColors.Add(GenomeManager.Instance.enabledModel, -1);
        }
        
        int colorIndex = modelColors[GenomeManager.Instance.enabledModel];

        colorIndex++;

        return annotationColors[colorIndex];
    }

    /// <summary>
    /// A key with a stored index keeps its color. Otherwise the model's next color is returned,
    /// again without being recorded.
    /// </summary>
    public Color GetNextAnnotationColor_original(string key) {
        Color colorFinal;

        if (annoColors.ContainsKey(key)) {
            colorFinal = annotationColors[annoColors[key]];
        }
        else {
            if (!modelColors.ContainsKey(GenomeManager.Instance.enabledModel)) {
                modelColors.Add(GenomeManager.Instance.enabledModel, -1);
            }



            int colorIndex = modelColors[GenomeManager.Instance.enabledModel];
            colorIndex++;
            colorFinal = annotationColors[colorIndex];
        }
        return colorFinal;
    }

    private void GetRandomColorNotUsed()
    {
        // do not have any procedure for now, to call the color, since all have been used already
    }

    /// <summary>
    /// Throws KeyNotFoundException for a key that has no stored color.
    /// </summary>
    public Color GetColorByKey(string key) {
        print("GetColorByKey A: " +key);
        print("GetColorByKey B: " + annoColors[key]);
        print("GetColorByKey C: " + annotationColors[annoColors[key]]);
        return annotationColors[annoColors[key]];
    }

    public Color GetColorByID(int id)
    {
        return annotationColors[id];
    }

    /// <summary>
    /// A new key takes the color currently selected in the menu and stores its index. That index
    /// also becomes the model's last used one. From then on the key returns the stored palette
    /// entry whatever the menu shows.
    /// </summary>
    public Color GetColor(string key) {
        Color colorFinal;
        Color col = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.selectedColor;

        if (annoColors.ContainsKey(key)) {
            colorFinal = annotationColors[annoColors[key]];
        }
        else {
            if (!modelColors.ContainsKey(GenomeManager.Instance.enabledModel)) {
                modelColors.Add(GenomeManager.Instance.enabledModel, -1);
            }
            colorFinal = col;
            int id = GetIdByColor(col);
            annoColors.Add(key, id);
            modelColors[GenomeManager.Instance.enabledModel] = id;
        }
        return colorFinal;
    }

    /// <summary>
    /// Returns the last index whose color is exactly equal. A color not in annotationColors maps to
    /// 0, so it is stored as the first palette entry.
    /// </summary>
    private int GetIdByColor(Color c)
    {
        int res = 0;
        for (int i = 0; i < annotationColors.Count; i++)
        {
            if (annotationColors[i] == c)
            {
                res = i;
            }
        }
        return res;
    }

    /// <summary>
    /// This function updates the activation colors of annotation, and also update the annotation material color
    /// </summary>
    public void UpdateAnnotationColor()
    {
        // update color annotation
        Color col = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.selectedColor;
        var currentKey = GenomeManager.Instance.GV_FileSystemAnnotation.GetCurrentAnnotationKeyModelCombo();
        GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors[currentKey] = col;
        print("K2 : " + currentKey);
        var f = loadAnno(systemData.currentAnnotationItem.file, GenomeManager.Instance.enabledModel);
        string key = GetCombinedKey(f, GenomeManager.Instance.enabledModel);
        UpdateAnnotationColor(key, col);
        GenomeManager.Instance.GV_FileSystemAnnotation.ClearScrollContent();
        GenomeManager.Instance.GV_FileSystemAnnotation.InitializeScrollContent();
        

    }

    // this function is being called in the function above, it is like a private function
    public void UpdateAnnotationColor(string annotationKey, Color color)
    {
        print("ANNOTATION KEY " + annotationKey);
        for (int i = 0; i < annotationObjects[annotationKey].transform.childCount; i++)
        {
            var annotationElement = annotationObjects[annotationKey].transform.GetChild(i).gameObject;
            Color newColor = color;
            newColor.a = annotationElement.GetComponent<MeshRenderer>().material.color.a;

            annotationElement.GetComponent<MeshRenderer>().material.color = newColor;
            annotationElement.GetComponent<MeshRenderer>().material.SetColor("_OutlineColor", newColor);
        }
    }

    /// <summary>
    /// Indexes modelColors directly, so it throws for a model that has never had a color assigned.
    /// </summary>
    private int GetNextAvailableColorIndex()
    {

        int res = modelColors[GenomeManager.Instance.enabledModel] + 1;
        return res;
    }

    public void UpdateColorMenuPallet()
    {
        Color col = GenomeManager.Instance.GV_FileSystemAnnotation.GV_AnnotationColorMenu.selectedColor;
    }

    /// <summary>
    /// Hands out palette entries in order per model and records them: the first new key for a model
    /// gets index 0, the next 1. Going past annotationColors.Count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public Color GetColor_original(string key) {
        Color colorFinal;

        if (annoColors.ContainsKey(key)) {
            colorFinal = annotationColors[annoColors[key]];
        }
        else {
            if (!modelColors.ContainsKey(GenomeManager.Instance.enabledModel)) {
                modelColors.Add(GenomeManager.Instance.enabledModel, -1);
            }
            int colorIndex = modelColors[GenomeManager.Instance.enabledModel];
            colorIndex++;
            colorFinal = annotationColors[colorIndex];
            annoColors.Add(key, colorIndex);
            modelColors[GenomeManager.Instance.enabledModel] = colorIndex;
        }
        return colorFinal;
    }

}
