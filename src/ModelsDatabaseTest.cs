/*
 * Fills modelDatabase with six fixed sample items at start and prints it. The first two share
 * label "label1.2" and file "file1.2" but differ in model set and chromosome, and all six share
 * celltype1, so the printout shows how the database treats repeated values.
 */
using UnityEngine;

public class ModelsDatabaseTest : MonoBehaviour
{
    public GB_ModelDatabase modelDatabase;

    void Start()
    {
        modelDatabase.AddModel(new ModelItem("label1.2","file1.2","species1","genomeSet1","celltype1","modelSet1","chromosome2"));
        modelDatabase.AddModel(new ModelItem("label1.2","file1.2","species1","genomeSet1","celltype1","modelSet2","chromosome1.2"));
        modelDatabase.AddModel(new ModelItem("label5","file5","species5","genomeSet5","celltype1","modelSet5","chromosome5"));
        modelDatabase.AddModel(new ModelItem("label2","file2","species2","genomeSet2","celltype1","modelSet2","chromosome2"));
        modelDatabase.AddModel(new ModelItem("label3","file3","species3","genomeSet3","celltype1","modelSet3","chromosome3"));
        modelDatabase.AddModel(new ModelItem("label4","file4","species4","genomeSet4","celltype1","modelSet4","chromosome4"));
        modelDatabase.PrintDatabase();
    }

    void Update()
    {
        
    }
}
