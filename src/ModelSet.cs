/*
 * Holds a named list of chromosome models; AddChromosome skips a model whose chromosome is already
 * listed.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ModelSet
{
    public string name;
    public List<ModelItem> models;

    public ModelSet(string n, List<ModelItem> m)
    {
        name = n;
        models = m;
    }

    public bool ContainsChromosome(string chromosomeName)
    {
        foreach (ModelItem c in models)
        {
            if (c.chromosome.Equals(chromosomeName))
            {
                return true;
            }
        }

        return false;
    }

    public void AddChromosome(ModelItem model)
    {
        if (!ContainsChromosome(model.chromosome))
        {
            models.Add(model);
        }
    }

    public void RemoveChromosome(string chromosomeName)
    {
        foreach (ModelItem c in models)
        {
            if (c.chromosome.Equals(chromosomeName))
            {
                // Returns right after removing the first match, so the list is not enumerated
                // after it changed, which would throw.
                models.Remove(c);
                return;
            }
        }
    }
}
