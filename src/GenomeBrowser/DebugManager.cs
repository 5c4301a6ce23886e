/*
 * Provides an in-app debug panel whose Text field collects output from public methods that read or
 * set state on the GenomeManager singleton and its helpers (GB_ManageModelData, AnnotationVisuals,
 * GV_FileSystemAnnotation, modelDataManager, database). The canvas starts hidden in Awake, and
 * Update polls F1 every frame to toggle it. DebugText appends at the bottom with an optional
 * timestamp. The other reporting methods prepend line by line, so the newest block sits at the top
 * and each block reads upward from its first dash line. Methods ending in _test write to the Unity
 * console through print instead of the panel.
 */
using System;
using System.Collections.Generic;
using GenomeBrowser;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


namespace GenomeBrowser
{
	public class DebugManager : MonoBehaviour
	{
		/// <summary>
		/// Both fields must be assigned in the inspector, because Awake, Update and every reporting
		/// method dereference them without a null check.
		/// </summary>
		public Text debugTxt;
		public GameObject DebugCanvas;

		private void Awake()
		{
			// Hidden before the first frame, so the panel appears only after the first F1 press.
			DebugCanvas.SetActive(false);
		}

		private void Update()
		{
			// Polled every frame because Input.GetKeyDown is true only in the single frame in
			// which the key goes down.
			EnableDebugKeyCheck();
		}

		public void DebugText(string txt, bool enableTimestamp = true)
		{
			// DateTime.Now.ToString() formats with the current culture. With enableTimestamp false
			// the prefix is empty, and the line starts with a single space.
			string timestamp = enableTimestamp ? " [ " + DateTime.Now.ToString() + " ] " : "";
			// This is the only method that appends rather than prepends, so its line lands below
			// all older output and starts on a new line.
			debugTxt.text += "\n" + timestamp + " " + txt;
		}

		public void CearText()
		{
			debugTxt.text = "";
		}

        private void EnableDebugKeyCheck()
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
				// Flips the canvas's own active flag on each press: hidden becomes shown and shown
				// becomes hidden.
				if (DebugCanvas.activeSelf == false)
				{
					DebugCanvas.SetActive(true);
				}
				else DebugCanvas.SetActive(false);
            }
        }


		public void LoadLevel(string lvl)
		{
			// Loads by scene name in single mode, which replaces the scenes that are currently
			// loaded.
			SceneManager.LoadScene(lvl);
		}

		public void CopyToClipboard()
		{
			// TextEditor is Unity's IMGUI editing helper. Selecting all of its text and calling
			// Copy puts the whole log on the system clipboard, including the rich-text <b> tags.
			TextEditor te = new TextEditor();
			te.text = debugTxt.text;
			te.SelectAll();
			te.Copy();

		}


		// ~~~~~~~~~~~~~~~~~~~~~~~~~~~~
		// Manage Model Data
		// ~~~~~~~~~~~~~~~~~~~~~~~~~~~~

		public void SetCurrentSpecies(string species)
		{
			// Each line is prepended, so the last write appears first. The finished block reads:
			// dash line, "current species set : X", the bold header, dash line, then the older
			// log. Every reporting method below builds its block the same way.
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET SPECIES</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.SetSpecies(species);
			// The value is read back after the setter, so the panel shows what the model data now
			// holds rather than the argument that was passed in.
			string sp = GenomeManager.Instance.GB_ManageModelData.currentSpecies;
			debugTxt.text = "current species set : " + sp + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void SetCurrentGenomeSet(string genomeSet)
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET GENOME SET</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.SetGenomeSet(genomeSet);
			string gs = GenomeManager.Instance.GB_ManageModelData.currentGenomeSet;
			debugTxt.text = "current genome set set : " + gs + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}


		public void SetCurrentCellType(string cellType)
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET CELL TYPE</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.SetCellType(cellType);
			string ct = GenomeManager.Instance.GB_ManageModelData.currentCellType;
			debugTxt.text = "current cell type : " + ct + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void SetCurrentModelSet(string modelSet)
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET MODEL SET</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.SetModelSet(modelSet);
			string ms = GenomeManager.Instance.GB_ManageModelData.currentModelSet;
			debugTxt.text = "current model set : " + ms + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void SetCurrentChromosome(string chromosome)
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET CHROMOSOME</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.SetChromosome(chromosome);
			// Of these setters, only this one also calls SetCurrentModel, and it does so after the
			// chromosome has been set.
			GenomeManager.Instance.GB_ManageModelData.SetCurrentModel();
			string chrom = GenomeManager.Instance.GB_ManageModelData.currentChromosome;
			debugTxt.text = "current chromosome : " + chrom + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void RenderModel()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>RENDER MODEL (WITH SELECTED SETTINGS)</b>\n" + debugTxt.text;
			GenomeManager.Instance.GB_ManageModelData.AskForRendering();
			// Prepended without a newline, so it shares a line with the header:
			// "rendering...<b>RENDER MODEL (WITH SELECTED SETTINGS)</b>".
			debugTxt.text = "rendering..." + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentSpecies()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT SPECIES</b>\n" + debugTxt.text;
			string species = GenomeManager.Instance.GB_ManageModelData.currentSpecies;
			debugTxt.text = species + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentGenomeSet()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT GENOME SET</b>\n" + debugTxt.text;
			string genomeSet = GenomeManager.Instance.GB_ManageModelData.currentGenomeSet;
			debugTxt.text = genomeSet + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentCellType()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT CELL TYPE</b>\n" + debugTxt.text;
			string cellType = GenomeManager.Instance.GB_ManageModelData.currentCellType;
			debugTxt.text = cellType + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentModelSet()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT MODEL SET</b>\n" + debugTxt.text;
			string modelSet = GenomeManager.Instance.GB_ManageModelData.currentModelSet;
			debugTxt.text = modelSet + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentChromosome()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT CHROMOSOME</b>\n" + debugTxt.text;
			string chromosome = GenomeManager.Instance.GB_ManageModelData.currentChromosome;
			debugTxt.text = chromosome + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentGeneActiveStatus()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT GENE ACTIVE STATUS</b>\n" + debugTxt.text;
			// Reports the genesEnabled flag of GeneVisuals as the literal text true or false.
			if (GenomeManager.Instance.GeneVisuals.genesEnabled)
			{
				debugTxt.text = "true\n" + debugTxt.text;
			}
			else debugTxt.text = "false\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentCompatibleAnnotations()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT COMPATIBLE ANNOTATIONS</b>\n" + debugTxt.text;
			// Compatible annotations come from GB_ManageModelData.GetAnnotations.
			// GetCurrentActiveAnnotations reads GenomeManager.enabledAnnotations instead.
			List<string> annos = GenomeManager.Instance.GB_ManageModelData.GetAnnotations();
			// Items are prepended in index order, so the panel lists them last-first: for [a, b,
			// c] it shows c, b, a. The other list loops here behave the same way.
			for (int i = 0; i < annos.Count; i++)
			{
				debugTxt.text = annos[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentActiveAnnotations()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ACTIVE ANNOTATIONS</b>\n" + debugTxt.text;
			List<string> annos = GenomeManager.Instance.enabledAnnotations;
			for (int i = 0; i < annos.Count; i++)
			{
				debugTxt.text = annos[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetNumberOfGenomeSets()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>GET NUMBER OF GENOME SETS</b>\n" + debugTxt.text;
			string currentSpecies = GenomeManager.Instance.GB_ManageModelData.currentSpecies;
			// The count is asked for the species that is currently selected, not for a species
			// passed in.
			int count = GenomeManager.Instance.GB_ManageModelData.GetNumberOfGenomeSets(currentSpecies);
			debugTxt.text = count + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentModelFile()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>SET CHROMOSOME</b>\n" + debugTxt.text;
			// The file name comes from modelDataManager.currentModel, not from GB_ManageModelData.
			string modelFile = GenomeManager.Instance.modelDataManager.currentModel.file;
			debugTxt.text = "current model file : " + modelFile + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetAllSpecies()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ALL SPECIES</b>\n" + debugTxt.text;
			List<string> species = GenomeManager.Instance.GB_ManageModelData.GetSpecies();
			for (int i = 0; i < species.Count; i++)
			{
				debugTxt.text = species[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetAllGenomeSets()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ALL GENOME SETS</b>\n" + debugTxt.text;
			List<string> gs = GenomeManager.Instance.GB_ManageModelData.GetGenomeSets();
			for (int i = 0; i < gs.Count; i++)
			{
				debugTxt.text = gs[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentKey_test()
		{
			// print writes to the Unity console, not to the panel.
			print("KEY :: " + GenomeManager.Instance.AnnotationVisuals.GetCurrentKey());
		}

		public void GetColorByKey_test()
		{
			string s = GenomeManager.Instance.AnnotationVisuals.GetCurrentKey();
			// Looks up, in GV_FileSystemAnnotation's colour table, the key that AnnotationVisuals
			// currently reports.
			Color c = GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors[s];
			print("COLOR :: " + c);
		}

		public void GetAllColorKeys_test()
		{
			foreach (string key in GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors.Keys)
			{
				print("KEY ::: " + key);
				print("COLOR ::: " + GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors[key]);
			}
		}

		public void GetAllColorKeysInAV_test()
		{
			// Reads the annoColors table held by AnnotationVisuals, which is separate from
			// GV_FileSystemAnnotation.annotationColors that GetAllColorKeys_test dumps.
			foreach (string key in GenomeManager.Instance.AnnotationVisuals.annoColors.Keys)
			{
				print("KEY ::: " + key);
				print("COLOR ::: " + GenomeManager.Instance.AnnotationVisuals.annoColors[key]);
			}
		}

		public void GetAnnotationInfo()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>GET ANNOTATION PATH</b>\n" + debugTxt.text;
			// Shows the annotation source file, then the enabled annotations and the StagedProps
			// keys of AnnotationVisuals.
			debugTxt.text = "currentAnnotationSourceFile : " + GenomeManager.Instance.AnnotationVisuals.currentAnnotationSourceFile + "\n" + debugTxt.text;
			debugTxt.text = "-----\n" + debugTxt.text;
			for (int i = 0; i < GenomeManager.Instance.AnnotationVisuals.enabledAnnotations.Count; i++)
			{
				debugTxt.text = "enabledAnnotations : " + GenomeManager.Instance.AnnotationVisuals.enabledAnnotations[i] + "\n" + debugTxt.text;
			}
			foreach (string key in GenomeManager.Instance.AnnotationVisuals.StagedProps.Keys)
			{
				debugTxt.text = "key : " + key + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetAnnotationsOfModels()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ANNOTATIONS OF MODEL</b>\n" + debugTxt.text;
			List<string> annos = GenomeManager.Instance.GetAnnotationsOfModel();
			for (int i = 0; i < annos.Count; i++)
			{
				debugTxt.text = annos[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetActiveAnnotationsOfModels()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ANNOTATIONS ACTIVE</b>\n" + debugTxt.text;


			// GenomeManager's list is written first, so it ends up below the "-----" line.
			// AnnotationVisuals' list is prepended after it and therefore appears above.
			List<string> annos = GenomeManager.Instance.enabledAnnotations;
			for (int i = 0; i < annos.Count; i++)
			{
				debugTxt.text = annos[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "-----\n" + debugTxt.text;

			annos = GenomeManager.Instance.AnnotationVisuals.enabledAnnotations;
			for (int i = 0; i < annos.Count; i++)
			{
				debugTxt.text = annos[i] + "\n" + debugTxt.text;
			}
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		/// <summary>
		/// Writes only the bold header between two dash lines. The next two methods, GetStagedProps
		/// and SetCurrentAnnotation do the same.
		/// </summary>
		public void GetCurrentAnnotationDataPath()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ANNOTATION DATA PATH</b>\n" + debugTxt.text;

			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentAnnotationMainFile()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ANNOTATION MAIN FILE</b>\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentAnnotationSubFile()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ANNOTATION SUB FILE</b>\n" + debugTxt.text;

			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetCurrentAnnotation2()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ANNOTATION 2</b>\n" + debugTxt.text;

			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetStagedProps()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>STAGED PROPS</b>\n" + debugTxt.text;
			
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetAnnotationsKeyColor()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ANNOTATIONS COLOR</b>\n" + debugTxt.text;
			var modelFile = GenomeManager.Instance.modelDataManager.currentModel.file;
			var currentModel = GenomeManager.Instance.database.GetModel(modelFile);
			
			// Writes one "key: ... | color: ..." line for each entry in GV_FileSystemAnnotation's
			// colour table, so the panel shows them in reverse enumeration order.
			foreach (var key in GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors.Keys)
			{
				debugTxt.text = "key: " + key + " | color: " + GenomeManager.Instance.GV_FileSystemAnnotation.annotationColors[key]+"\n" + debugTxt.text;
			}

			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetActiveAnnotations()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>ACTIVE ANNOTATIONS</b>\n" + debugTxt.text;

			debugTxt.text = "<b>fileSystemAnnotation:</b>\n"+ debugTxt.text;
			// The disabled list comes from the GV_FileSystemAnnotation component on
			// AnnotationVisuals.fileSystemAnnotation, fetched with GetComponent on every pass.
			// Because lines are prepended, the "fileSystemAnnotation:" subheading ends up below
			// its entries, and "enabledAnnotations:" likewise.
			for (int i = 0; i < GenomeManager.Instance.AnnotationVisuals.fileSystemAnnotation.GetComponent<GV_FileSystemAnnotation>().disabled.Count; i++)
			{
				var dis = GenomeManager.Instance.AnnotationVisuals.fileSystemAnnotation.GetComponent<GV_FileSystemAnnotation>().disabled[i];
				debugTxt.text = "--| " + dis + "\n" + debugTxt.text;
			}
			debugTxt.text = "----------\n" + debugTxt.text;
           
            debugTxt.text = "<b>enabledAnnotations:</b>\n"+ debugTxt.text;

			for (int i = 0; i < GenomeManager.Instance.AnnotationVisuals.enabledAnnotations.Count; i++)
			{
				string a = GenomeManager.Instance.AnnotationVisuals.enabledAnnotations[i];
				debugTxt.text = "--| " + a + "\n" + debugTxt.text;
			}

            debugTxt.text = "----------\n" + debugTxt.text;

            debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void SetCurrentAnnotation()
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CURRENT ANNOTATION SUB FILE</b>\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetChromosomePointsDistanceAverage()
		{
			// The current model's file name is used as the key to fetch the full model, with its
			// Points, from the database.
			var modelFile = GenomeManager.Instance.modelDataManager.currentModel.file;
			var currentModel = GenomeManager.Instance.database.GetModel(modelFile);
            float distanceCombined = 0;

            // Sums the distances between consecutive points, so n points give n-1 gaps. With
            // points (0,0,0), (2,0,0) and (2,4,0) the gaps are 2 and 4, and the sum is 6. With no
            // points the loop is skipped and 0 is divided by -1.
            for (int i = 0; i < currentModel.Points.Count-1; i++)
			{
				var a = currentModel.Points[i].Position;
				var b = currentModel.Points[i + 1].Position;
				var dis = Vector3.Distance(a, b);
				distanceCombined += dis;
			}

            // The sum is divided by the gap count. The example above gives 6 / 2 = 3. A model of
            // one point gives 0 / 0, which is NaN for float.
            var disAvg = distanceCombined / (currentModel.Points.Count - 1);


            debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			debugTxt.text = "<b>CHROMOSOME AVERAGE POINTS DISTANCE</b>\n" + disAvg + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetChromosomePointsCount()
		{
			var modelFile = GenomeManager.Instance.modelDataManager.currentModel.file;
			var currentModel = GenomeManager.Instance.database.GetModel(modelFile);
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			// Reports the raw number of data points in the current model.
			debugTxt.text = "<b>CHROMOSOME POINTS COUNT</b>\n" + currentModel.Points.Count + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}

		public void GetChildObjectCount(GameObject obj)
		{
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
			// Counts the children of obj's first child, not of obj itself. Transform.GetChild(0)
			// throws when obj has no children.
			debugTxt.text = "<b>CHILDREN COUNT</b>\n" + obj.transform.GetChild(0).transform.childCount + "\n" + debugTxt.text;
			debugTxt.text = "--------------------------------------------------\n" + debugTxt.text;
		}
	}
}
