using UnityEngine;

/// <summary>
/// Reads every model of the catalogue into the database ahead of use.
/// </summary>
public class CacheManager : MonoBehaviour
{
    public void CacheAll()
    {
        foreach (ModelItem model in GenomeManager.Instance.GB_ManageModelData.modelDatabase.GetModels())
        {
            GenomeManager.Instance.database.GetModel(model.file);
        }
    }
}
